/*
 * Immutable message with an MPR key view state. The camera values are the old and current
 * orientation, slab thickness, per-orientation dictionaries for pan, rotation, zoom and viewpoint,
 * the patient orientation matrix and the point of interest. The appearance values are projection
 * mode and lookup table. The dictionaries hold one entry per Orientation key, while the two
 * orientation properties name single orientations alongside them.
 */
using System;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
   public class SetKeyViewStateMprMessage : IMainMessage
   {
      #region camera properties
      public MessageSource Source { get; private set; }
      /// <summary>
      /// The type is nullable, but the constructor rejects null, so every constructed message has a
      /// value here.
      /// </summary>
      public Orientation? OldOrientation { get; private set; }
      public Orientation MprOrientation { get; private set; }
      public double SlabThicknessMm { get; private set; }

      public ImmutableDictionary<Orientation, Vector3> ImagePan { get; private set; }
      public ImmutableDictionary<Orientation, double> ImageRotation { get; private set; }
      public ImmutableDictionary<Orientation, Zoom> Zoom { get; private set; }

      public Matrix44 PatientOrientation { get; private set; }
      public Vector3 PointOfInterest { get; private set; }
      public ImmutableDictionary<Orientation, Vector3> Viewpoint { get; private set; }
      #endregion

      #region appearance properties

      public ProjectionMode ProjectionMode { get; private set; }

      public Lut Lut { get; private set; }
      #endregion

      public SetKeyViewStateMprMessage(MessageSource source, Orientation? oldOrientation, Orientation mprOrientation, double slabThicknessMm,
          ImmutableDictionary<Orientation, Vector3> imagePan, ImmutableDictionary<Orientation, double> imageRotation, ImmutableDictionary<Orientation, Zoom> zoom,
            Matrix44 patientOrientation, Vector3 pointOfInterest, ImmutableDictionary<Orientation, Vector3> viewpoint, ProjectionMode projectionMode,
               Lut lut)
      {
         if (source == null) { throw new ArgumentNullException("source"); }
         if (oldOrientation == null) { throw new ArgumentNullException("oldOrientation"); }
         // The dictionaries must be non-null but may be empty or lack keys. Nothing checks that
         // mprOrientation or oldOrientation has an entry in them.
         if (imagePan == null) { throw new ArgumentNullException("imagePan"); }
         if (imageRotation == null) { throw new ArgumentException("imageRotation is null or empty"); }
         if (zoom == null) { throw new ArgumentNullException("zoom"); }
         if (viewpoint == null) { throw new ArgumentNullException("viewpoint"); }

         Source = source;
         OldOrientation = oldOrientation;
         MprOrientation = mprOrientation;
         // Slab thickness, the matrix and the point of interest are stored as given, with no range
         // or shape checks.
         SlabThicknessMm = slabThicknessMm;

         ImagePan = imagePan;
         ImageRotation = imageRotation;
         Zoom = zoom;
         PatientOrientation = patientOrientation;
         PointOfInterest = pointOfInterest;
         Viewpoint = viewpoint;
         ProjectionMode = projectionMode;

         // The lookup table is stored without a null check, unlike in SetWindowLevelMessage and
         // CopyMprToGroupPolicyExtension, so receivers may see null.
         Lut = lut;
      }
   }
}
