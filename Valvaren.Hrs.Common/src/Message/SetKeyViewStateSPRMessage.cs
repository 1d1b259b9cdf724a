/*
 * Immutable SPR key view state message. It holds slab thickness, a single pan, rotation, zoom and
 * viewpoint, the patient orientation, the point of interest, the projection mode and the lookup
 * table. It mirrors SetKeyViewStateMprMessage, but stores single values instead of per-orientation
 * dictionaries and has no orientation fields.
 */
using System;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
   public class SetKeyViewStateSprMessage : IMainMessage
   {
      #region properties

      public MessageSource Source { get; private set; }
      public double SlabThicknessMm { get; private set; }

      public Vector3 ImagePan { get; private set; }
      public double ImageRotation { get; private set; }
      public Zoom Zoom { get; private set; }

      public Matrix44 PatientOrientation { get; private set; }
      public Vector3 PointOfInterest { get; private set; }
      public Vector3 Viewpoint { get; private set; }

      public ProjectionMode ProjectionMode { get; private set; }

      public Lut Lut { get; private set; }

      #endregion

      public SetKeyViewStateSprMessage(MessageSource source, double slabThicknessMm,
              Vector3 imagePan, double imageRotation, Zoom zoom, Matrix44 patientOrientation, Vector3 pointOfInterest, Vector3 viewpoint, ProjectionMode projectionMode, 
                Lut lut)
      {
         // Only the source is checked. All other arguments, including the lookup table, are stored
         // as given, so a null Lut reaches receivers and no numeric range is enforced.
         if (source == null){throw new ArgumentNullException("source");}

         Source = source;
         SlabThicknessMm = slabThicknessMm;
         ImagePan = imagePan;
         ImageRotation = imageRotation;
         Zoom = zoom;
         PatientOrientation = patientOrientation;
         PointOfInterest = pointOfInterest;
         Viewpoint = viewpoint;

         ProjectionMode = projectionMode;
         Lut = lut;
      }
   }
}
