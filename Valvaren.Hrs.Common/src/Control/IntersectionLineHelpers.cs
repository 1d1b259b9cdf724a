/*
 * Shortens a full-length crosshair line in view space according to the CrosshairLength setting,
 * turning millimetre lengths into view distances with pixelsPerMM. The End point never moves.
 */
using System;

namespace Valvaren.Hrs.Common.Control
{
    public static class IntersectionLineHelpers
    {
        private const double _ShortCrosshairLength = 10;
        private const double _LongCrosshairGap = 10;
        private const double _VeryLongCrosshairGap = 4;

        public static Line2 AdjustLineLengthForCrosshairLength(Line2 fullLengthLine, CrosshairLength crosshairLength, double pixelsPerMM)
        {
            // A zero-length line has no direction to measure along, so it is returned unchanged.
            if (!fullLengthLine.Direction.CanNormalize())
            {
                return fullLengthLine;
            }
            else
            {
                Vector2 normalizedDirection = fullLengthLine.Direction.Normalize();

                Vector2 outputLineStart = fullLengthLine.Start;
                Vector2 outputLineEnd = fullLengthLine.End;

                switch (crosshairLength)
                {
                    case CrosshairLength.Normal:
                        break;
                    // VeryLong and Long move the start toward the end by 4 and 10 mm. With
                    // pixelsPerMM 3, Long moves it 30. A gap longer than the line pushes the start
                    // past the end.
                    case CrosshairLength.VeryLong:
                        double gapInViewSpace = _VeryLongCrosshairGap * pixelsPerMM;
                        outputLineStart += normalizedDirection.ScalarMultiply(gapInViewSpace);
                        break;
                    case CrosshairLength.Long:
                        double shortenByLength = _LongCrosshairGap * pixelsPerMM;
                        outputLineStart += normalizedDirection.ScalarMultiply(shortenByLength);
                        break;
                    // Invisible collapses the line to a zero-length line at End.
                    case CrosshairLength.Invisible:
                        outputLineStart = outputLineEnd;
                        break;
                    // Short keeps only the last 10 mm before End. If the line is shorter, the
                    // start lands beyond the original start.
                    case CrosshairLength.Short:
                        double shortLengthInView = _ShortCrosshairLength * pixelsPerMM;
                        outputLineStart = outputLineEnd - normalizedDirection.ScalarMultiply(shortLengthInView);
                        break;
                }

                return new Line2(outputLineStart, outputLineEnd);
            }
        }

    }
}
