using IntegerSize2 = Ok.Primitives.IntegerSize2;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Cache
{
    /// <summary>
    /// A rendered image that a volume service renders: each update hands the abortable service
    /// client and the update's aborter to the subclass, which renders and stores the result in the
    /// object pool. With invalid inputs the image is cleared and the update fails.
    /// </summary>
    /// <typeparam name="T">The pixel type of the rendered image.</typeparam>
    /// <typeparam name="TAbortableClient">The abortable service client the subclass renders with.</typeparam>
    /// <typeparam name="TClient">The plain render client the abortable one extends.</typeparam>
    public abstract class VolumeServiceRenderedImage<T, TAbortableClient, TClient> : RenderedImage<T>
        where T : struct
        where TAbortableClient : class, TClient
    {
        private readonly TAbortableClient _volumeServices;

        protected VolumeServiceRenderedImage(TAbortableClient volumeServices, IReadOnlyState<IntegerSize2> dimensionsInPixels, UpdateType updateType, Resolution defaultResolution, params Resolution[] otherValidResolutions)
            : base(dimensionsInPixels, updateType, defaultResolution, otherValidResolutions)
        {
            _volumeServices = PreconditionHelper.CheckNotNull(volumeServices, "volumeServices");
        }

        protected abstract StatusCode RenderImageAndStoreInObjectPool(TAbortableClient volumeServices, IAborter aborter, Resolution resolution);

        protected sealed override StatusCode DoUpdate(IAborter aborter, Resolution resolution, bool freshStart, bool inputsValid)
        {
            if (aborter.HasAborted)
            {
                return StatusCode.Aborted;
            }
            if (!inputsValid)
            {
                UpdateObjectPool(null, resolution);
                return StatusCode.Failed;
            }
            return RenderImageAndStoreInObjectPool(_volumeServices, aborter, resolution);
        }

        /// <summary>
        /// Fills the buffer with zeros.
        /// </summary>
        protected override unsafe void ClearBuffer(IBuffer<T> buffer)
        {
            byte* bytes = buffer.Bytes;
            for (int i = 0; i < buffer.SizeInBytes; i++)
            {
                bytes[i] = 0;
            }
        }
    }
}
