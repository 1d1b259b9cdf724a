namespace Valvaren.Hrs.Common.Transform
{
    /// <summary>
    /// What a transform manager factory builds together: the manager, its zoom scale factors and
    /// the zoom mutator, which can only be made once the manager's transforms exist.
    /// </summary>
    public class TransformManagerFactoryResult<TTransformManager> where TTransformManager : TransformManager
    {
        public TransformManagerFactoryResult(TTransformManager transformManager, ZoomAndImageToViewScaleFactors zoomAndImageToViewScaleFactors, ZoomMutator zoomMutator)
        {
            TransformManager = transformManager;
            ZoomAndImageToViewScaleFactors = zoomAndImageToViewScaleFactors;
            ZoomMutator = zoomMutator;
        }

        public TTransformManager TransformManager { get; private set; }

        public ZoomAndImageToViewScaleFactors ZoomAndImageToViewScaleFactors { get; private set; }

        public ZoomMutator ZoomMutator { get; private set; }
    }

    public static class TransformManagerFactoryResult
    {
        public static TransformManagerFactoryResult<TTransformManager> Create<TTransformManager>(TTransformManager transformManager, ZoomAndImageToViewScaleFactors zoomAndImageToViewScaleFactors, ZoomMutator zoomMutator)
            where TTransformManager : TransformManager
        {
            return new TransformManagerFactoryResult<TTransformManager>(transformManager, zoomAndImageToViewScaleFactors, zoomMutator);
        }
    }
}
