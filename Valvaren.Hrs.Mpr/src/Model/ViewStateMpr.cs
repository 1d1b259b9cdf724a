/*
 * Holds one MPR viewing state and defines value equality over it. The state is made of
 * orientation, slab thickness, per-orientation pan, rotation, zoom and viewpoint maps, patient
 * orientation, point of interest, projection mode and LUT. Only the constructor assigns the
 * properties, since their setters are private. The dictionaries can still change through any other
 * reference to them. Equals, the two operators and GetHashCode form one equality contract, so a
 * field added to or dropped from one of them should be handled in the others as well.
 */
using System.Collections.Generic;
using Valvaren.Hrs.Common;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.States;
using Valvaren.Hrs.Mpr.Tools;
using Valvaren.Hrs.PresentationModel.Common;
using Valvaren.Hrs.PresentationModel3d.Events;

namespace Valvaren.Hrs.Mpr.Model
{
    /// <summary>
    /// A value type. Its dictionaries are shared references, so copying the struct does not copy
    /// them.
    /// </summary>
    public struct ViewStateMpr : IViewStateMpr, IViewStateViewport, IViewState3d, IViewStateIp
    {
        /// <summary>
        /// The chained this() call zeroes every auto-property backing field first, which a struct
        /// constructor needs before it may assign through the property setters.
        /// </summary>
        public ViewStateMpr(
            Orientation mprOrientation,
            double slabThicknessMm,
            Dictionary<Orientation, Vector3> imagePan,
            Dictionary<Orientation, double> imageRotation,
            Dictionary<Orientation, Zoom> zoom,
            Matrix44 patientOrientation,
            Vector3 pointOfInterest,
            Dictionary<Orientation, Vector3> viewpoint,
            ProjectionMode projectionMode,
            Lut lut)
            : this()
        {
            MprOrientation = mprOrientation;
            SlabThicknessMm = slabThicknessMm;
            // The caller's dictionary reference is stored as given, so later edits made through
            // that reference show up in this state and in its Equals result.
            ImagePan = imagePan;
            ImageRotation = imageRotation;
            Zoom = zoom;
            PatientOrientation = patientOrientation;
            PointOfInterest = pointOfInterest;
            Viewpoint = viewpoint;
            ProjectionMode = projectionMode;
            Lut = lut;
        }

        public Orientation MprOrientation { get; private set; }

        public double SlabThicknessMm { get; private set; }

        public Dictionary<Orientation, Vector3> ImagePan { get; private set; }

        public Dictionary<Orientation, double> ImageRotation { get; private set; }

        public Dictionary<Orientation, Zoom> Zoom { get; private set; }

        public Matrix44 PatientOrientation { get; private set; }

        public Vector3 PointOfInterest { get; private set; }

        public Dictionary<Orientation, Vector3> Viewpoint { get; private set; }

        public ProjectionMode ProjectionMode { get; private set; }

        public Lut Lut { get; private set; }

        #region Equals

        /// <summary>
        /// Dictionaries are compared by count and then value by value for each key. Every field
        /// must match exactly, with no tolerance, unlike KeyViewStateMpr.CanReuse.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Null and any object that is not a boxed ViewStateMpr give false.
            if (!(obj is ViewStateMpr))
                return false;

            // Unboxing copies the struct, but the copy still refers to the other state's
            // dictionaries, so nothing in it is duplicated.
            ViewStateMpr rectangleB = (ViewStateMpr)obj;
            var equalPanDimensions = true;
            // When the counts are equal, checking each key of this map against the other is enough
            // to show that both maps hold the same pairs.
            if (ImagePan.Count != rectangleB.ImagePan.Count)
            {
                equalPanDimensions = false;
            }
            else
            {
                foreach (var orientation in ImagePan.Keys)
                {
                    // Keys are looked up in the other state, so both states are expected to hold
                    // the same set of orientations.
                    if (ImagePan[orientation] != rectangleB.ImagePan[orientation])
                    {
                        equalPanDimensions = false;
                        break;
                    }
                }
            }

            var equalRotDimensions = true;
            if (ImageRotation.Count != rectangleB.ImageRotation.Count)
            {
                equalRotDimensions = false;
            }
            else
            {
                foreach (var orientation in ImageRotation.Keys)
                {
                    // These are doubles compared with !=, so a NaN rotation never equals itself,
                    // and a state holding one is unequal even to itself.
                    if (ImageRotation[orientation] != rectangleB.ImageRotation[orientation])
                    {
                        equalRotDimensions = false;
                        break;
                    }
                }
            }

            var equalZoomDimensions = true;
            if (Zoom.Count != rectangleB.Zoom.Count)
            {
                equalZoomDimensions = false;
            }
            else
            {
                foreach (var orientation in Zoom.Keys)
                {
                    if (Zoom[orientation] != rectangleB.Zoom[orientation])
                    {
                        equalZoomDimensions = false;
                        break;
                    }
                }
            }

            var equalViewpointDim = true;
            if (Viewpoint.Count != rectangleB.Viewpoint.Count)
            {
                equalViewpointDim = false;
            }
            else
            {
                foreach (var orientation in Viewpoint.Keys)
                {
                    if (Viewpoint[orientation] != rectangleB.Viewpoint[orientation])
                    {
                        equalViewpointDim = false;
                        break;
                    }
                }
            }

            // Evaluation stops at the first false term. The dictionary flags are already fully
            // computed by this point, so only the scalar and matrix comparisons are skipped.
            return MprOrientation == rectangleB.MprOrientation
                && SlabThicknessMm == rectangleB.SlabThicknessMm
                && equalPanDimensions
                && equalRotDimensions
                && equalZoomDimensions
                && PatientOrientation == rectangleB.PatientOrientation
                && PointOfInterest == rectangleB.PointOfInterest 
                && equalViewpointDim
                && ProjectionMode == rectangleB.ProjectionMode
                && Lut.Equals(rectangleB.Lut);  
        }

        /// <summary>
        /// Both operators delegate to Equals, so they follow the same exact per-key comparison.
        /// </summary>
        public static bool operator ==(ViewStateMpr rectangleA, ViewStateMpr rectangleB)
        {
            return rectangleA.Equals(rectangleB);
        }

        public static bool operator !=(ViewStateMpr rectangleA, ViewStateMpr rectangleB)
        {
            // Defined as the exact negation, so == and != can never both be true for the same
            // pair.
            return !rectangleA.Equals(rectangleB);
        }

        /// <summary>
        /// Dictionaries add only their counts, never their entries. States that differ only in a
        /// pan, rotation, zoom or viewpoint value therefore get the same hash and are told apart by
        /// Equals alone.
        /// </summary>
        public override int GetHashCode()
        {
            // The terms are summed, and overflow wraps in the default unchecked context. The first
            // six terms multiply by a prime, while the last four add it, so those fields enter
            // unweighted. For example, Viewpoint.Count 3 adds 43 + 3 = 46.
            int hash = 13;
            hash += 17 * MprOrientation.GetHashCode();
            hash += 19 * SlabThicknessMm.GetHashCode();
            hash += 23 * ImagePan.Count;
            hash += 29 * ImageRotation.Count;
            hash += 31 * Zoom.Count;
            hash += 37 * PatientOrientation.GetHashCode();
            hash += 41 + PointOfInterest.GetHashCode();
            hash += 43 + Viewpoint.Count;
            hash += 47 + ProjectionMode.GetHashCode();
            hash += 53 + Lut.GetHashCode();
            return hash;
        }


        #endregion
    }
}
