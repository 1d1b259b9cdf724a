using System;
using System.Collections.Generic;
using System.ServiceModel;
using log4net;
using Valvaren.Hrs.Services.Implementation;
using ImageSetDefinition = Valvaren.Hrs.Services.Client.ImageSetDefinition;

namespace Valvaren.Hrs.Services.ImageProvider
{
    /// <summary>
    /// This side's view of the image provider contract (023's Valvaren.Hrs.Services.Client.IImageProvider):
    /// the same names and actions, with the server's Image sent back through the callback.
    /// </summary>
    [ServiceContract(Name = "IImageProvider", Namespace = "http://www.imaging.example/Valvaren.Hrs/2007/01", CallbackContract = typeof(IImageProviderCallback), SessionMode = SessionMode.Required)]
    public interface IImageProvider
    {
        [OperationContract(IsOneWay = true, Action = "LoadImageSet")]
        void LoadImageSet(ImageSetDefinition request);

        [OperationContract(IsTerminating = false, IsInitiating = false, Action = "http://www.imaging.example/Valvaren.Hrs/2007/01/IImageProvider/Bye", ReplyAction = "http://www.imaging.example/Valvaren.Hrs/2007/01/IImageProvider/ByeResponse")]
        void Bye();
    }

    public interface IImageProviderCallback
    {
        [OperationContract(IsOneWay = true, Action = "ImageLoaded")]
        void ImageLoaded(Image image);
    }

    /// <summary>
    /// The image provider service: one instance per client session; each volume the client asks for
    /// is loaded by its own AsynchronousRequestProcessor, which calls the client back per image.
    /// Bye, or the end of the session, stops them.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public sealed class ImageProviderService : IImageProvider, IDisposable
    {
        private static readonly ILog _Log = LogManager.GetLogger(typeof(ImageProviderService));

        private readonly Dictionary<Guid, AsynchronousRequestProcessor> _processors = new Dictionary<Guid, AsynchronousRequestProcessor>();

        public void LoadImageSet(ImageSetDefinition request)
        {
            IImageProviderCallback callback = OperationContext.Current.GetCallbackChannel<IImageProviderCallback>();
            LoadImageSet(request, callback);
        }

        internal void LoadImageSet(ImageSetDefinition request, IImageProviderCallback callback)
        {
            lock (_processors)
            {
                AsynchronousRequestProcessor processor;
                if (!_processors.TryGetValue(request.SequenceId, out processor))
                {
                    _Log.InfoFormat("ImageProvider: loading volume {0} of study {1}", request.SequenceId, request.StudyId);
                    processor = new AsynchronousRequestProcessor(callback, request.StudyId, request.SequenceId);
                    _processors.Add(request.SequenceId, processor);
                }
                processor.Load(request);
            }
        }

        public void Bye()
        {
            lock (_processors)
            {
                foreach (AsynchronousRequestProcessor processor in _processors.Values)
                {
                    processor.Stop();
                    processor.Dispose();
                }
                _processors.Clear();
            }
        }

        public void Dispose()
        {
            Bye();
        }
    }
}
