/*
 * Builds 65536-entry byte lookup tables by mapping every data index to a 0..1 calibrated value and
 * sampling a transfer function there. The color variant fills red, green, blue and alpha tables.
 * Alpha may be scaled inside a dimming index interval and, for the one-eighth downsize level,
 * remapped through a 256-entry contrast curve. The static constructor fills that curve once,
 * before any table is built. The grayscale variant fills alpha only. Every table returned has its
 * last index set to zero.
 */
using System;

using Valvaren.Hrs.Framework.Primitives;
using Ok.Rendering;

namespace Valvaren.Hrs.Framework.Services.Cache
{
    public static class ComputeColorTable
    {
        #region static constructor

        static ComputeColorTable()
        {
            GenerateDownsizedCorrectionTable();
        }

        #endregion

        #region constants

        private const int _MaxIndex = 65535;
        private const int _TableSize = 65536;

        #endregion

        #region private fields

        /// <summary>
        /// Indexed by an 8-bit alpha value. It is filled only by GenerateDownsizedCorrectionTable,
        /// which the static constructor runs, so it is complete before any public method runs.
        /// </summary>
        private static byte[] _OneEighthCorrectionTable = new byte[256];

        #endregion

        #region API

        public static ColorOpacityCurve ComputeLinearColorTableCurve(TransferFunction transferFunction, Range dataRange, DownsizeLevel downsizeLevel, double opacityLevel, Range dimmingInterval)
        {
            byte[] redTable;
            byte[] greenTable;
            byte[] blueTable;
            byte[] alphaTable;

            ComputeLinearColorTable(transferFunction, dataRange, downsizeLevel, opacityLevel, dimmingInterval, out redTable, out greenTable, out blueTable, out alphaTable);
            return new ColorOpacityCurve(redTable, greenTable, blueTable, alphaTable);
        }

        public static void ComputeLinearColorTable(TransferFunction transferFunction, Range dataRange, DownsizeLevel downsizeLevel, double opacityLevel, Range dimmingInterval, 
                                                   out byte[] redTable, out byte[] greenTable, out byte[] blueTable, out byte[] alphaTable)
        {
            redTable = new byte[_TableSize];
            greenTable = new byte[_TableSize];
            blueTable = new byte[_TableSize];
            alphaTable = new byte[_TableSize];

            // Dimming applies only when opacityLevel is below 1 by more than single epsilon. The
            // factor is opacityLevel to the fourth power. For example, 0.5 gives 0.0625, so an
            // alpha of 0.8 inside the interval becomes 0.05 and is stored as byte 13.
            bool dimming = opacityLevel < (1.0 - Helpers.SingleEpsilon);
            float opacityFactor = (float)Math.Pow(opacityLevel, 4.0);
            int dimmingMinIndex = dimmingInterval.Minimum;
            int dimmingMaxIndex = dimmingInterval.Maximum;

            for (int i = 0; i < _TableSize; i++)
            {
                FloatColor col = transferFunction.ColorForData(IndexToCalibrated(i, dataRange));
                float opacity = col.Alpha;
                // The interval bounds are inclusive and are compared with the raw table index i,
                // not with the calibrated value.
                if (dimming && i >= dimmingMinIndex && i <= dimmingMaxIndex)
                {
                    opacity *= opacityFactor;
                }

                redTable[i] = ClampAndRoundColorComponent(col.Red);
                greenTable[i] = ClampAndRoundColorComponent(col.Green);
                blueTable[i] = ClampAndRoundColorComponent(col.Blue);
                alphaTable[i] = ClampAndRoundColorComponent(opacity);
            }

            switch (downsizeLevel)
            {
                // Correction rewrites the alpha bytes first, then the goto falls into the
                // full-volume case so the last entry is zeroed too.
                case DownsizeLevel.OneEighthVolume: // Enhance contrast of downsized rendering
                    ApplyCorrectionTable(alphaTable, _OneEighthCorrectionTable);
                    goto case DownsizeLevel.FullVolume;
                case DownsizeLevel.FullVolume:
                    redTable[_MaxIndex] = 0;
                    greenTable[_MaxIndex] = 0;
                    blueTable[_MaxIndex] = 0;
                    alphaTable[_MaxIndex] = 0;
                    break;
                // Any other level throws, even though all four tables were already filled.
                default:
                    throw new InvalidOperationException("Unknown Downsize Level");
            }
        }

        public static byte[] ComputeLinearGrayscaleTable(TransferFunction transferFunction, Range dataRange)
        {
            byte[] alphaTable = new byte[_TableSize];

            for (int i = 0; i < _TableSize; i++)
            {
                FloatColor col = transferFunction.ColorForData(IndexToCalibrated(i, dataRange));
                alphaTable[i] = ClampAndRoundColorComponent(col.Alpha);
            }
            alphaTable[_MaxIndex] = 0;
            return alphaTable;
        }

        /// <summary>
        /// Maps an index into the data range. For example, with minimum 1000 and length 1001, index
        /// 1500 gives 500/1000 = 0.5, and index 500 gives a negative value that is clamped to 0.
        /// </summary>
        internal static double IndexToCalibrated(int index, Range dataRange)
        {
            double calibratedValue = (double)(index - dataRange.Minimum) / (dataRange.Length - 1);

            return Helpers.Clamp(calibratedValue, 0.0, 1.0);
        }

        /// <summary>
        /// Adding 0.5 before the truncating cast rounds to the nearest value, so 0.5 becomes 128.
        /// Inputs must already lie in 0..1 to stay within a byte.
        /// </summary>
        private static byte RoundColorComponent(double component)
        {
            return (byte)(component * 255.0 + 0.5);
        }

        private static byte ClampAndRoundColorComponent(double component)
        {
            // Clamping first keeps every result within 0..255. For example, 1.2 becomes 255 and
            // -0.1 becomes 0.
            var clampedComponent = component < 0.0 ? 0.0 : component > 1.0 ? 1.0 : component;
            return RoundColorComponent(clampedComponent);
        }

        /// <summary>
        /// Replaces each byte in place with its entry in the correction table.
        /// </summary>
        private static void ApplyCorrectionTable(byte[] data, byte[] correctionTable)
        {
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = correctionTable[(int)data[i]];
            }
        }

        // x -> closest to 1 = clearest
        // correction is inverted for our purposes
        private static void GenerateDownsizedCorrectionTable()
        {
            // Each entry is 255 times (1 - x²), truncated, with x = (255 - d) / 255. This maps 0
            // to 0 and 255 to 255, while 128 gives x ≈ 0.498, x² ≈ 0.248 and entry 191, which
            // lifts mid-range alphas.
            for (int dataIndex = 0; dataIndex <= 255; dataIndex++)
            {
                double x = (255.0 - dataIndex) / 255.0;
                double xSquared = x * x;
                _OneEighthCorrectionTable[dataIndex] = (byte)(255.0 * (1.0 - xSquared));
            }
        }

        #endregion
    }
}
