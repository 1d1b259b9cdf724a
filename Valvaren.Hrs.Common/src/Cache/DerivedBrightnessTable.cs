using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;
using System;
using System.ComponentModel;
using System.Linq;

namespace Valvaren.Hrs.Common.Cache
{
    /// <summary>
    /// Brightness Table that only updates when the Lut and the Reference Image change.
    /// </summary>
    public class DerivedBrightnessTable : EagerDerivedState<byte[]>
    {
        /// <summary>
        /// Declaration of DerivedBrightnessTable implementation class.
        /// </summary>
        private class DerivedBrightnessTableInternal : SimpleDerivedStateCache<byte[]>
        {
            private readonly IReadOnlyState<Lut> _lut;
            private readonly IVolume3d _volume;
            private readonly IState _refImageImageDataChanged;

            /// <summary>
            /// Class constructor.
            /// </summary>
            /// <param name="lut">The window level information</param>
            /// <param name="volume">The volume</param>
            public DerivedBrightnessTableInternal(IReadOnlyState<Lut> lut, IVolume3d volume)
            {
                PreconditionHelper.CheckNotNull(lut, "lut");
                PreconditionHelper.CheckNotNull(volume, "volume");

                // RefImage is required because its ImageData change notifications drive
                // recomputation of the table.
                if (volume.RefImage == null)
                {
                    throw new ArgumentException("volume must contain a non-null RefImage parameter.", "volume");
                }

                _lut = lut;
                _volume = volume;

                // RefImage must implement INotifyPropertyChanged, otherwise this cast throws
                // InvalidCastException at construction.
                _refImageImageDataChanged = new PropertyChangedNotifier((INotifyPropertyChanged) _volume.RefImage,
                                                                        "ImageData");

                AcceptInput("Lut", _lut);
                // The table is recomputed when the LUT or the reference image data change; other
                // volume changes do not trigger it.
                AcceptInput("RefImageImageDataChanged", _refImageImageDataChanged);
            }

            /// <summary>
            /// Attempts to compute the brightness table.
            /// </summary>
            /// <param name="value">The new value.</param>
            /// <returns>True if the computation succeeded, false if it failed.</returns>
            protected override bool TryDoComputation(out byte[] value)
            {
                // ToArray gives this state its own array, so later changes to the LUT result do
                // not reach this value.
                value = _lut.Value.GetBrightnessTable(_volume).ToArray();
                return true;
            }
        }

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="lut">Lut state containing contrast, brightness and/or gamma parameters</param>
        /// <param name="volume">Volume containing Lut functions</param>
        public DerivedBrightnessTable(IReadOnlyState<Lut> lut, IVolume3d volume)
            : base(new DerivedBrightnessTableInternal(lut, volume))
        {
        }
    }
}
