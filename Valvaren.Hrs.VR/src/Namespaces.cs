// Namespaces that 030's files import and that no part declares (the types the files use from
// them are declared elsewhere); declared here, empty, so the importing files compile.
namespace Valvaren.Hrs.Common.Windowing { }
namespace Valvaren.Hrs.Common.Dictionary.DomainObjects { }
namespace Valvaren.Hrs.Common.Dictionary.Message { }
namespace Valvaren.Hrs.Common.VolumeManagement.Messages { }
namespace Valvaren.Hrs.Common.State { }
namespace Valvaren.Hrs.Common.View { }
namespace Valvaren.Hrs.DomainObjects.WindowView { }
namespace Valvaren.Hrs.Framework.Geometry { }
namespace Valvaren.Hrs.Framework.Component { }
namespace Valvaren.Hrs.Framework.State { }
namespace Valvaren.Hrs.Framework.Events { }
namespace Valvaren.Hrs.Framework.ImageProcessing { }
namespace Valvaren.Hrs.Core.SculptTool { }
namespace Valvaren.Hrs.VR.Data { }
namespace Valvaren.Hrs.VR.Exceptions { }
