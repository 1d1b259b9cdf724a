// Namespaces that 023's files import but whose types they do not use (the libraries that declared
// them are not part of this product's sources); declared here, empty, so the imports compile.
namespace Ok.Control
{
}

namespace Ok.Optimization
{
}

namespace Ok.Primitives.Contracts
{
}

namespace Ok.Primitives.Errors
{
}

namespace Ok.Rendering.Diagnostics
{
}

namespace Ok.Rendering.Runtime
{
}

namespace Ok.Tools
{
}

namespace Shapes.Core
{
}

namespace Valvaren.Framework.Presentation
{
}

namespace Valvaren.Hrs.ConsoleContracts
{
}

namespace Valvaren.Hrs.Core
{
}

namespace Valvaren.Hrs.Core.Data
{
}

namespace Valvaren.Hrs.Core.EventHandlers
{
}

namespace Valvaren.Hrs.Core.Services
{
}

namespace Valvaren.Hrs.Core.Utility
{
}

namespace Valvaren.Hrs.DataAccess
{
}

namespace Valvaren.Hrs.DataAccess.NHibernateImpl
{
}

namespace Valvaren.Hrs.DomainCommands.CacheImpl.GetAnObjectData
{
}

namespace Valvaren.Hrs.Framework.Core
{
}

namespace Valvaren.Hrs.Framework.Detail
{
}

namespace Valvaren.Hrs.Framework.E
{
}

namespace Valvaren.Hrs.Framework.Extensions
{
}

namespace Valvaren.Hrs.Framework.Primitives.Channels
{
}

namespace Valvaren.Hrs.Framework.Primitives.Elements
{
}

namespace Valvaren.Hrs.Framework.Services.UIResponsivenessLogging
{
}

namespace Valvaren.Hrs.Framework.Util
{
}

namespace Valvaren.Hrs.Interfaces
{
}

namespace Valvaren.Hrs.Shared
{
}

namespace Valvaren.Hrs.Shared.Extensions
{
}

namespace Valvaren.Text
{
}

namespace Valvaren.Hrs.DomainObjects.Dicom.KeyImages
{
}

namespace Valvaren.Hrs.ConsoleContracts.DataContracts
{
}
