/*
 * Decides whether two MPR key view states, two SPR key view states, an MPR key view state and an
 * MPR context, or two MPR contexts show the same plane. Each public overload collects three values
 * for each side: a plane orientation, a patient orientation and a point of interest. For MPR
 * values, the plane orientation comes from PlaneOrientation.GetPlaneOrientation; for SPR values it
 * is the identity. The private overload turns each side into a view-to-patient transform and a
 * look direction, then defers to Helpers.AreCoplanar with the annotation distance and angle
 * tolerances.
 */
using System;

using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.Mpr.Model;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Mpr.Tools {
    public static class ExtensionMethods {
        public static bool IsCoplanarWith(this KeyViewStateMpr thisView, KeyViewStateMpr otherView) {
            // Only the other argument is checked for null here.
            if (otherView == null) {
                throw new ArgumentNullException("otherView");
            }

            return IsCoplanarWith(
                PlaneOrientation.GetPlaneOrientation(thisView.MprOrientation),
                thisView.PatientOrientation,
                thisView.PointOfInterest,
                PlaneOrientation.GetPlaneOrientation(otherView.MprOrientation),
                otherView.PatientOrientation,
                otherView.PointOfInterest);
        }

        public static bool IsCoplanarWith(this KeyViewStateSpr thisView, KeyViewStateSpr otherView) {
            if (otherView == null) {
                throw new ArgumentNullException("otherView");
            }

            // SPR views use the identity as their plane orientation, so only the patient
            // orientation and the point of interest set their plane.
            return IsCoplanarWith(
                Matrix44.Identity,
                thisView.PatientOrientation,
                thisView.PointOfInterest,
                Matrix44.Identity,
                otherView.PatientOrientation,
                otherView.PointOfInterest);
        }

        public static bool IsCoplanarWith(this KeyViewStateMpr thisView, IContextMpr otherContext) {
            if (otherContext == null) {
                throw new ArgumentNullException("otherContext");
            }

            // The context's states are read through Value at call time, so the result reflects
            // their current values.
            return IsCoplanarWith(
                PlaneOrientation.GetPlaneOrientation(thisView.MprOrientation),
                thisView.PatientOrientation,
                thisView.PointOfInterest,
                PlaneOrientation.GetPlaneOrientation(otherContext.PrimaryOrientation.Value),
                otherContext.Orientation.Value,
                otherContext.PointOfInterest.Value);
        }

        public static bool IsCoplanarWith(this IContextMpr thisContext, IContextMpr otherContext) {
            if (otherContext == null) {
                throw new ArgumentNullException("otherContext");
            }

            return IsCoplanarWith(
                PlaneOrientation.GetPlaneOrientation(thisContext.PrimaryOrientation.Value),
                thisContext.Orientation.Value,
                thisContext.PointOfInterest.Value,
                PlaneOrientation.GetPlaneOrientation(otherContext.PrimaryOrientation.Value),
                otherContext.Orientation.Value,
                otherContext.PointOfInterest.Value);
        }

        private static bool IsCoplanarWith(
            Matrix44 thisPlaneOrientation,
            Matrix44 thisPatientOrientation,
            Vector3 thisPointOfInterest,
            Matrix44 otherPlaneOrientation,
            Matrix44 otherPatientOrientation,
            Vector3 otherPointOfInterest) {
            // Only the rotation elements of the patient orientation are combined with the plane
            // orientation. The inverted result maps view space to patient space and is used only
            // to obtain the look direction.
            Matrix44 thisViewToPatient =
                Matrix44
                    .ConnectSpaces(
                        thisPatientOrientation.RotationElements(),
                        thisPlaneOrientation)
                    .Invert();
            Matrix44 otherViewToPatient =
                Matrix44
                    .ConnectSpaces(
                        otherPatientOrientation.RotationElements(),
                        otherPlaneOrientation)
                    .Invert();

            Vector3 thisPoi = thisPointOfInterest;
            Vector3 thisViewLook = TransformSpaceHelpers.GetViewLook(thisViewToPatient);

            Vector3 otherPoi = otherPointOfInterest;
            Vector3 otherViewLook = TransformSpaceHelpers.GetViewLook(otherViewToPatient);

            // Each plane is given to AreCoplanar as a point plus a look direction in patient
            // space, and is compared within fixed annotation tolerances in millimetres and
            // radians.
            return
                Helpers.AreCoplanar(
                    thisPoi,
                    thisViewLook,
                    otherPoi,
                    otherViewLook,
                    AnnotationTolerances.DistanceInMM,
                    AnnotationTolerances.AngleInRadians);
        }
    }
}
