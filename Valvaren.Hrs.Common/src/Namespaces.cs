// Namespaces that 019's files import and that no part declares (the types the files use from
// them are declared where the callers need them); declared here, empty, so the importing files
// compile.
namespace Valvaren.Hrs.Core { }
namespace Valvaren.Hrs.Platform { }
namespace Valvaren.Hrs.Platform.Controls.Helpers { }
namespace Valvaren.Hrs.DataConnector { }
namespace Valvaren.HrsObjects { }
namespace Valvaren.Hrs.DomainObjects.Artifacts { }
namespace Valvaren.Hrs.DomainObjects.Artifacts.Generators { }
namespace Valvaren.Hrs.DomainObjects.Primitives { }
namespace Valvaren.Hrs.DomainObjects.Messages { }
namespace Valvaren.Hrs.DomainObjects.Protocol { }
namespace Valvaren.Hrs.PresentationModel.Tools { }
namespace Valvaren.Hrs.PresentationModel.Services { }
namespace Valvaren.Hrs.PresentationModel.WindowInfrastructure { }
namespace Valvaren.Hrs.Framework.Core { }
namespace Valvaren.Hrs.Framework.Resource.Primitives { }
namespace Valvaren.Hrs.Framework.Workspace { }
namespace Valvaren.Hrs.Framework.Diagnostics { }
namespace Valvaren.Hrs.Framework.Log { }
namespace Valvaren.Hrs.Framework.Platform { }
namespace Valvaren.Hrs.Framework.Annotations { }
namespace Valvaren.Hrs.Framework.MathUtils { }
namespace Valvaren.Hrs.Framework.DomainObjectFramework { }
namespace Valvaren.Hrs.Framework.Reference { }
namespace Valvaren.Hrs.Framework.Primitives.GraphicPrimitives { }
namespace Valvaren.Hrs.Framework.Primitives.Rendering { }
namespace Valvaren.Hrs.Common.UICommon.Helpers { }
namespace Valvaren.Hrs.Common.Control.Gestures { }
namespace Valvaren.Hrs.Common.Mathematics { }
namespace Valvaren.Hrs.Common.Project { }
namespace Valvaren.Hrs.Common.Annotations.Control { }
namespace Valvaren.Hrs.Common.Annotations.Control.Tools { }
namespace CollectionExtensions { }
