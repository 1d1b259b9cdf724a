// Namespaces that 025's files import and that no part declares (the types the files use from
// them are declared elsewhere); declared here, empty, so the importing files compile.
namespace Valvaren.Hrs.Mpr.Tools.CollectionTools { }
namespace Valvaren.Hrs.Mpr.Tools.Linq { }
namespace Valvaren.Hrs.Mpr.Properties { }
namespace Valvaren.Hrs.Mpr.Attributes { }
namespace Valvaren.Hrs.Mpr.Dictionary.Message { }
namespace Valvaren.Hrs.Mpr.Dictionary.Transform { }
namespace Valvaren.Hrs.PresentationModel.Messages { }
namespace Valvaren.Hrs.PresentationModel.Common { }
namespace Valvaren.Hrs.PresentationModel3d.Events { }
namespace Valvaren.Hrs.DomainObjects.States { }
namespace Valvaren.Hrs.Framework.Types { }
namespace Valvaren.Hrs.Framework.Common { }
namespace Valvaren.Hrs.Framework.CollectionUtils { }
namespace Valvaren.Hrs.Framework.Tools.ProcessingPools { }
namespace Valvaren.Hrs.Framework.Input.KeyboardPressed { }
namespace Valvaren.Hrs.Framework.Primitives.Progress { }
namespace Valvaren.Hrs.Common.PointOfInterest { }
namespace Valvaren.Hrs.Common.SeriesCapture { }
namespace Valvaren.Hrs.Common.Computing { }
namespace Valvaren.Hrs.Common.Dictionary.Model { }
namespace Valvaren.Hrs.Common.Dictionary.ReadWriteStateId { }
namespace OpenGL { }
