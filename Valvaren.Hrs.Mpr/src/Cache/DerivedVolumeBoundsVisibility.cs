/*
 * Derives one flag for whether clipped volume bounds are shown, computed from four input states
 * registered with the base cache. A value requested by the mode, when present, overrides the
 * others. Otherwise the bounds show only when they are available, the show setting is on and a VR
 * view in the group is active.
 */
namespace Valvaren.Hrs.Mpr.Cache
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using Framework.Cache;
    using Framework.Primitives;
    using Framework.Tools;

    using Common.Model;

    public class DerivedVolumeBoundsVisibility : SimpleDerivedStateCache<bool>
    {
        private readonly IReadOnlyState<bool> _clippedVolumeBoundsAvailable;
        private readonly IReadOnlyState<bool> _showClippedVolumeBounds;
        private readonly IReadOnlyState<bool> _vrViewInGroupIsActive;
        /// <summary>
        /// Nullable: null means the mode makes no request, which leaves the decision to the other
        /// three inputs.
        /// </summary>
        private readonly IReadOnlyState<bool?> _modeRequestedShowClippedVolumeBounds;

        public DerivedVolumeBoundsVisibility(IReadOnlyState<bool> clippedVolumeBoundsAvailable,
                                             IReadOnlyState<bool> vrViewInGroupIsActive,
                                             IReadOnlyState<bool> showClippedVolumeBounds,
                                             IReadOnlyState<bool?> modeRequestedShowClippedVolumeBounds)
        {
            if (clippedVolumeBoundsAvailable == null)
            {
                throw new ArgumentNullException("clippedVolumeBoundsAvailable");
            }

            if (vrViewInGroupIsActive == null)
            {
                throw new ArgumentNullException("vrViewInGroupIsActive");
            }

            if (showClippedVolumeBounds == null)
            {
                throw new ArgumentNullException("showClippedVolumeBounds");
            }

            if (modeRequestedShowClippedVolumeBounds == null)
            {
                throw new ArgumentNullException("modeRequestedShowClippedVolumeBounds");
            }

            _clippedVolumeBoundsAvailable = clippedVolumeBoundsAvailable;
            _vrViewInGroupIsActive = vrViewInGroupIsActive;
            _showClippedVolumeBounds = showClippedVolumeBounds;
            _modeRequestedShowClippedVolumeBounds = modeRequestedShowClippedVolumeBounds;

            // All four states are registered as named inputs of the base cache, which ties
            // TryDoComputation's reads to them.
            AcceptInput("ClippedVolumeBoundsAvailable", _clippedVolumeBoundsAvailable);
            AcceptInput("VrViewInGroupIsActive", _vrViewInGroupIsActive);
            AcceptInput("ShowClippedVolumeBounds", _showClippedVolumeBounds);
            AcceptInput("ModeRequestedShowClippedVolumeBounds", _modeRequestedShowClippedVolumeBounds);
        }

        protected override bool TryDoComputation(out bool value)
        {
            // A non-null request wins over every other input; for example, a request of true gives
            // true even while ClippedVolumeBoundsAvailable is false.
            if (_modeRequestedShowClippedVolumeBounds.Value != null)
            {
                value = _modeRequestedShowClippedVolumeBounds.Value.Value;
                return true;
            }

            // With no request, all three flags must be true; for example, available and active but
            // ShowClippedVolumeBounds false gives false. Both branches return true, so this
            // computation never reports failure.
            value = _clippedVolumeBoundsAvailable.Value &&
                    _showClippedVolumeBounds.Value &&
                    _vrViewInGroupIsActive.Value;
            return true;
        }
    }
}
