namespace Valvaren.Hrs.WpfViewControls
{
    /// <summary>
    /// The rest of the window/level data the VR view gives the window/level dialog: asked of its
    /// view control as WindowLevel and ChangeWindowAndLevel are; nothing while there is none.
    /// </summary>
    public partial class WpfVRViewControl
    {
        public bool WindowLevelEstimateAvailable
        {
            get { return ViewControl != null && ((IWindowLevelDataProviderVR)ViewControl).WindowLevelEstimateAvailable; }
        }

        public Pair<int> UsedRange
        {
            get { return ViewControl == null ? default(Pair<int>) : ((IWindowLevelDataProviderVR)ViewControl).UsedRange; }
        }

        public Pair<int> WholeRange
        {
            get { return ViewControl == null ? default(Pair<int>) : ((IWindowLevelDataProviderVR)ViewControl).WholeRange; }
        }

        public uint[] ComputeVolumeHistogram(int interval, bool useWholeRange)
        {
            return ViewControl == null ? null : ((IWindowLevelDataProviderVR)ViewControl).ComputeVolumeHistogram(interval, useWholeRange);
        }

        public WindowLevel EstimateWindowLevel()
        {
            return ViewControl == null ? default(WindowLevel) : ((IWindowLevelDataProviderVR)ViewControl).EstimateWindowLevel();
        }

        public bool IsVolumeLoaded()
        {
            return ViewControl != null && ((IWindowLevelDataProviderVR)ViewControl).IsVolumeLoaded();
        }
    }
}
