using System.ServiceModel;
using Valvaren.Hrs.Services.Client;

namespace Valvaren.Hrs.Framework.Services
{
    /// <summary>
    /// A client channel to the derived image service: its operations and its communication state.
    /// </summary>
    public interface IDerivedImageChannel : IDerivedImage, ICommunicationObject
    {
    }
}
