using System;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Defines data provider used by VisualizationService to compute WindowLevel presets.
    /// (RAD74256 - WindowLevel should be recalculated for each volume.)
    /// </summary>
    [CLSCompliant(false)]
    public interface IWindowLevelDataProvider
    {
        /// <summary>
        /// Computes intensity histogram using given interval of integers. 
        /// </summary>
        /// <param name="interval">
        /// An interval that will be used to group voxels into bins.
        /// Bin containing value N contains all voxels with value from N to (N + interval - 1).
        /// </param>
        /// <param name="useWholeRange">
        /// If set to true, whole range of volumeData.WindowLevel.WholeRange.Lower to .Upper 
        /// will be used; otherwise volumeData.WindowLevel.UsedRange.Lower to .Upper range will be used.
        /// </param>
        /// <returns>Histogram that contains interval count.</returns>
        uint[] ComputeVolumeHistogram(int interval, bool useWholeRange);

        /// <summary>
        /// Returns window and level approximation based on calculated volume histogram or based on reasonable Hru based value ranges.
        /// </summary>
        /// <exception cref="InvalidOperationException">If WindowLevelEstimateAvailable is false</exception>
        WindowLevel EstimateWindowLevel();

        /// <summary>
        /// (RAD87655, POI-1474) volume is only marked as not loaded when we recieve a callback stating the 
        /// algorithm aborted.
        /// </summary>
        bool IsVolumeLoaded();

        /// <summary>
        /// Indicates whether window level estimate is available. 
        /// </summary>
        bool WindowLevelEstimateAvailable { get; }

        /// <summary>
        /// <see cref="IVolume3d.RescaleSlope"/>
        /// <see cref="IVolume3d.RescaleIntercept"/>
        /// This range contains valid hounsfield unit values.
        /// </summary>
        Pair<int> UsedRange { get; }

        /// <summary>
        /// This is the entire range of possible values for the volume's data type, regardless of whether
        /// rescaling has the actual data much less than this range or not:
        /// (-1024,1023)->(-2048,2047)
        /// or
        /// (0,2000)->(0,4095), & rescale = -1024
        /// </summary>
        Pair<int> WholeRange { get; }
    }
}
