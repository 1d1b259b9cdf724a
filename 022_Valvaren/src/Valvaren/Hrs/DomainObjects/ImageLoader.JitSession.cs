using System;
using Valvaren.Hrs.CliUtils;
using msclr.com;

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    /// ImageLoader: it listens to the load events of its image and loads it through a
    /// just-in-time session of the SAL on an MTA thread.
    /// </summary>
    public sealed partial class ImageLoader
    {
        internal ImageLoader(Image image)
        {
            _image = new WeakReference(image);
            _jitLoader = new JitSessionComPtr();
            unsafe
            {
                _GUID clsid = default(_GUID);
                _jitLoader.CreateInstance(&clsid);
            }
            _eventListener = new ImageEventsListener();
            _eventListener.StartListening(this, image.ComImage);
        }

        /// <summary>Loads the image; the outcome comes back through the image's load events.</summary>
        private unsafe void InitiateJitImageLoading(object state)
        {
            Image image = _image.Target as Image;
            if (image == null)
            {
                return;
            }
            DO.IMcKDOImage* native = image.ComImage.GetInterface();
            msclr._detail.JitSessionHandle session = null;
            _jitLoader.op_MemberSelection(ref session);
            try
            {
                session.op_MemberSelection()->LoadImage(native);
            }
            finally
            {
                session.Dispose();
                SAL.ComObject.Release(native);
            }
        }
    }
}
