using Valvaren.Hrs.DataAccess;
using Valvaren.Hrs.DomainObjects;

namespace Valvaren.Hrs.Services.ImageProvider
{
    /// <summary>Study: opening the study and creating its images.</summary>
    public sealed partial class Study
    {
        internal Study(long id)
        {
            // An unknown study throws SEHException with E_FAIL, which FromId reports as not found.
            _study = new UnmanagedStudyObject(id);
            _id = id;
            _syncRoot = new object();
            _imagesById = new ImageCache(CreateImage, 10);
        }

        private Image CreateImage(ImageId key, object[] @params)
        {
            return new Image(_study.GetImage(key), new DataAuditorContext(_dataAuditor, _id));
        }
    }
}
