// Stands in for GuildCS, an outside C# helper library (collection extensions and a "Prelude" of
// functional helpers). Its callers here only import the namespaces and call nothing from them.
namespace GuildCS.Extensions.System.Collections.Generic
{
}

namespace GuildCS.Prelude
{
}
