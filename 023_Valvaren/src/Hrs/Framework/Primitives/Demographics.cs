/*
 * Holds the five text blocks shown around a view (top left and right, bottom left, centre and
 * right) and returns them by position or as line counts. Each count comes from splitting a block
 * on Environment.NewLine. Each row takes the count of its tallest block, and TotalLineCount adds
 * the top row to the bottom row.
 */
using System;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Framework.Primitives
{
    public class Demographics
    {
        #region Private Members

        /// <summary>
        /// Defaults to empty, so with the parameterless constructor each region counts as one line.
        /// </summary>
        private string _topLeft = string.Empty;
        private string _topRight = string.Empty;
        private string _bottomLeft = string.Empty;
        private string _bottomCenter = string.Empty;
        private string _bottomRight = string.Empty;

        #endregion

        public Demographics()
        {
        }

        public Demographics(string topLeft, string topRight, string bottomLeft, string bottomCenter, string bottomRight)
        {
            // Arguments are stored as given, and the line-count properties call Split on them, so
            // each one must be a non-null string.
            _topLeft = topLeft;
            _topRight = topRight;
            _bottomLeft = bottomLeft;
            _bottomCenter = bottomCenter;
            _bottomRight = bottomRight;
        }

        public string GetText(TextOverlaysPosition position)
        {
            switch (position)
            {
                case TextOverlaysPosition.Top_Left:
                    return TopLeft;
                case TextOverlaysPosition.Top_Right:
                    return TopRight;
                case TextOverlaysPosition.Bottom_Left:
                    return BottomLeft;
                case TextOverlaysPosition.Bottom_Center:
                    return BottomCenter;
                case TextOverlaysPosition.Bottom_Right:
                    return BottomRight;
                // Any other position returns an empty string.
                default:
                    return string.Empty;
            }
        }

        public string TopLeft
        {
            get { return _topLeft; }
        }
        public int TopLeftLineCount
        {
            get { return ComputeLineCount(_topLeft); }
        }

        public string TopRight
        {
            get { return _topRight; }
        }
        public int TopRightLineCount
        {
            get { return ComputeLineCount(_topRight); }
        }

        public int TopLineCount
        {
            // The taller of the two top blocks sets the row height; e.g. 3 lines on the left and 1
            // on the right give 3.
            get { return Math.Max(TopLeftLineCount, TopRightLineCount); }
        }

        public string BottomLeft
        {
            get { return _bottomLeft; }
        }
        public int BottomLeftLineCount
        {
            get { return ComputeLineCount(_bottomLeft); }
        }

        public string BottomCenter
        {
            get { return _bottomCenter; }
        }
        public int BottomCenterLineCount
        {
            get { return ComputeLineCount(_bottomCenter); }
        }

        public string BottomRight
        {
            get { return _bottomRight; }
        }
        public int BottomRightLineCount
        {
            get { return ComputeLineCount(_bottomRight); }
        }

        public int BottomLineCount
        {
            get { return Math.Max(BottomCenterLineCount, Math.Max(BottomLeftLineCount, BottomRightLineCount)); }
        }

        public int TotalLineCount
        {
            // Each row counts at least one line, so the total is never below 2; e.g. a top row of
            // 3 with empty bottom blocks gives 3 + 1 = 4.
            get { return TopLineCount + BottomLineCount; }
        }

        private static int ComputeLineCount(string demographicsRegionText)
        {
            // Only the full Environment.NewLine sequence splits, and StringSplitOptions.None keeps
            // empty pieces, so an empty string counts 1 and "a" + NewLine + "b" + NewLine counts
            // 3.
            string[] lines = demographicsRegionText.Split(new[] {Environment.NewLine}, StringSplitOptions.None);
            return lines.Length;
        }
    }
}
