/*
 * Lets callers push shared 3D/4D cross-reference state into an `IDisplayProtocolContext`, and
 * reset it. The constructor fixes a scroll-location source, a cross-reference-planes source and
 * the target context. Each Set method reads its source's current value once and assigns it to the
 * matching context state. If a source changes later, the context keeps the old value until Set is
 * called again.
 */
using System;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Common.Control
{
    /// <summary>
  /// Supports the ability to mutate the state of a <see cref="IDisplayProtocolContext"/> supporting the
  /// 3d/4d CrossReference shared state interfaces.
    /// </summary>
    public class DisplayProtocolContextMutator : ILinkedScrollLocationMutator, IScrollToPointLocationMutator, ICrossReferencePlanesMutator 
    {
        /// <summary>
        /// Throws `ArgumentNullException` for any null argument. The three references are kept for
        /// the life of the mutator.
        /// </summary>
        public DisplayProtocolContextMutator(IReadOnlyState<PatientSpacePlane> scrollLocation, IReadOnlyState<ImmutableCollection<PatientSpacePlane>> crossReferencePlanes, IDisplayProtocolContext context)
        {
            if (scrollLocation == null)
            {
                throw new ArgumentNullException("scrollLocation");
            }
            if (crossReferencePlanes == null)
            {
                throw new ArgumentNullException("crossReferencePlanes");
            }
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            _scrollLocation = scrollLocation;
            _crossReferencePlanes = crossReferencePlanes;
            _context = context;
        }

        public void SetLinkedScrollLocation()
        {
            // The scroll location is read at call time, so this is a one-time copy of the current
            // value into the context.
            _context.LinkedScrollLocation.Value = _scrollLocation.Value;
        }

        public void ClearLinkedScrollLocation()
        {
            // Null is the cleared state for the linked scroll location.
            _context.LinkedScrollLocation.Value = null;
        }

        public void SetScrollToPointLocation(PatientSpaceLocation location)
        {
            // The caller's location is assigned as given; this method does not read either source
            // state.
            _context.ScrollToPointLocation.Value = location;
        }

        public void ClearScrollToPointLocation()
        {
            _context.ScrollToPointLocation.Value = null;
        }

        public void SetCrossReferencePlanes()
        {
            // Reads the planes source once and assigns that collection to the context.
            _context.CrossReferencePlanes.Value = _crossReferencePlanes.Value;
        }

        public void ClearCrossReferencePlanes()
        {
            // Clearing does not produce an empty collection. It stores three default
            // `PatientSpacePlane` entries, so readers of the context still see a collection with
            // three slots.
            _context.CrossReferencePlanes.Value = new ImmutableCollection<PatientSpacePlane>(new PatientSpacePlane[3]);
        }

        private readonly IDisplayProtocolContext _context;
        private readonly IReadOnlyState<PatientSpacePlane> _scrollLocation;
        private readonly IReadOnlyState<ImmutableCollection<PatientSpacePlane>> _crossReferencePlanes;
  }
}
