using System;
using System.Collections.Generic;
using Valvaren.Hrs.DomainObjects.Dicom;

namespace Valvaren.Hrs.Framework.Tools
{
    /// <summary>
    /// Orders worst quality last: any lossy history ranks above none, then a higher compression
    /// ratio ranks higher.
    /// </summary>
    public class CompressionInfoComparer : IComparer<CompressionInfo>
    {
        public int Compare(CompressionInfo x, CompressionInfo y)
        {
            // If one has lossy history and the other one does not,
            // the one with lossy history is the worse quality and compares greater
            int compareResult = !x._hasLossyHistory && y._hasLossyHistory
                ? -1
                : x._hasLossyHistory && !y._hasLossyHistory ? 1 : 0;

            // Math.Sign of the difference gives -1, 0 or 1, so close ratios are never lost by
            // casting a fraction to int.
            return compareResult == 0 ? Math.Sign(x._compressionRatio - y._compressionRatio) : compareResult;
        }
    }
}
