using System.ServiceModel;

namespace Valvaren.Hrs.Framework.Services
{
    /// <summary>ResourceManager service host.</summary>
    internal class ResourceManagerService : ThreadedServiceHost
    {
        #region Construction

        /// <summary>Constructor.</summary>
        public ResourceManagerService()
        :   base(typeof(ResourceManager), ServiceUris.ResourceManagerUri, typeof(Valvaren.Hrs.Framework.Services.IResourceManager).FullName)
        {
        }

        #endregion
    }
}
