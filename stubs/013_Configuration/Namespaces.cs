// Stand-in for the namespaces of the original native DLL that part 013's IOManagement code names in its
// using directives; none of their types is used by the recovered code.
namespace Configuration.RenterixStartupManager
{
}

namespace Valvaren.Hrs.Core
{
}
