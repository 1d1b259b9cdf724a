using System;
using Valvaren.Hrs;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;

namespace Valvaren.Hrs.DomainObjects;

/// <summary>Module level helpers for plane geometry and for passing service notifications to domain objects.</summary>
internal static partial class Module1
{
    #region notification ids

    /// <summary>Size in bytes of one plugboard notification entry.</summary>
    private const int NotificationSize = 32;

    /// <summary>Size in bytes of one study event entry.</summary>
    private const int StudyEventInfoSize = 40;

    /// <summary>
    /// Ids are compared with ==, not tested as bits, so an entry whose id combines several values
    /// matches no handler. Image and patient ids share the value 1; they never meet because each
    /// sink reads only its own constants.
    /// </summary>
    private const long ImageDeletedEvent = 256L;
    private const long ImageLoadedEvent = 1L;
    private const long ImageLoadFailedEvent = 4L;
    private const long ImageLoadedFromCacheEvent = 8L;
    private const long PatientInformationChangedEvent = 1L;

    /// <summary>
    /// Every study id used as a case label must be distinct, or the switch will not compile. Ids
    /// not listed here are ignored.
    /// </summary>
    private const long StudyStatusChangedEvent = 1L;
    private const long StudySequencesClearedEvent = 4L;
    private const long StudyWorkingSetChangedEvent = 8L;
    private const long StudySequenceAddedEvent = 16L;
    private const long StudySequenceRemovedEvent = 32L;
    private const long StudySequenceChangedEvent = 64L;
    private const long StudyAllImagesSequenceChangedEvent = 512L;
    private const long StudySequencesReorderedEvent = 1024L;
    private const long StudyPatientChangedEvent = 4096L;

    #endregion

    #region plane geometry

    /// <summary>Find a point of intersection by using the other DCM coordinate system.</summary>
    /// <param name="vect3D">Is the 3D-point which is normed. A triplet of X,Y,Z which needs to be transformed in ImagePlaneSpace.</param>
    /// <param name="plane">The reference plane.</param>
    /// <param name="norm">if set to <c>true</c> we norm else we don't.</param>
    /// <returns>The point of the plane where the vector is crossing, divided by the image size if <paramref name="norm"/> is set.</returns>
    internal static Vector2 ToPlaneCoordinates(Vector3 vect3D, AnnotationPlane plane, bool norm)
    {
        double imageWidth, imageHeight;
        var absOrigin = plane.Origin;
        // Subtracting the origin first makes the result relative to the plane origin, not to
        // patient space.
        var rel3D = vect3D.Subtract(absOrigin); // Getting the relativeCoord

        var vectYAxis = plane.YAxis;

        if (norm)
        {
            var imageSize = plane.ImageSize;
            imageHeight = imageSize.Height;
        }
        else
        {
            // A divisor of 1.0 leaves the projected lengths in plane units.
            imageHeight = 1.0;
        }

        var vectXAxis = plane.XAxis;
        if (norm)
        {
            var imageSize = plane.ImageSize;
            imageWidth = imageSize.Width;
        }
        else
        {
            imageWidth = 1.0;
        }

        // Each coordinate is the offset from the origin projected onto an axis, then divided by
        // the image size. For example, with a relative offset of (10,20,0), a unit X axis along x,
        // a unit Y axis along y and a size of 200x100, the result is (0.05,0.2). A zero width or
        // height gives an infinite or NaN component in double division.
        return new Vector2((rel3D.DotProduct(vectXAxis)) / imageWidth, (rel3D.DotProduct(vectYAxis)) / imageHeight);
    }

    /// <summary>3D-Vect To 2D NormVect for planeview.</summary>
    /// <param name="vect3D">Is the 3D-point which is transformed by the matrix.</param>
    /// <param name="mat">The transformation matrix.</param>
    /// <returns>Returns 2D Normvector.</returns>
    internal static Vector2 ProjectPoint(Vector3 vect3D, Matrix44 mat)
    {
        var mappedInPlanespaceVect = mat.Transform(vect3D);
        // Both components are divided by a fixed 512, whatever the size of the plane.
        return new Vector2(mappedInPlanespaceVect.X / 512, mappedInPlanespaceVect.Y / 512);
    }

    /// <summary>Maps3D-Point to ImagePlaneSpace.</summary>
    /// <param name="vect3D">Is the 3D-point. A triplet of X,Y,Z which needs to be transformed in ImagePlaneSpace.</param>
    /// <param name="plane">Is the plane whose axes build the new coordinate system for the image.</param>
    /// <returns>Returns the X and Y components of the point rotated into the axes of the plane.</returns>
    internal static Vector2 BuildPlaneTransform(Vector3 vect3D, AnnotationPlane plane)
    {
        Matrix44 tempMatrix;

        var planeX = plane.XAxis;
        var planeY = plane.YAxis;
        var planeZ = plane.ZAxis;

        var newVect = new double[16];

        // Each row holds one plane axis, so multiplying the 3x3 part by a point gives its dot
        // product with each axis in turn.
        newVect[0] = planeX.X;
        newVect[1] = planeX.Y;
        newVect[2] = planeX.Z;
        newVect[3] = 0.0;

        newVect[4] = planeY.X;
        newVect[5] = planeY.Y;
        newVect[6] = planeY.Z;
        newVect[7] = 0.0;

        newVect[8] = planeZ.X;
        newVect[9] = planeZ.Y;
        newVect[10] = planeZ.Z;
        newVect[11] = 0.0;

        // The bottom row and the zero fourth column add no translation, so the origin is not
        // subtracted and the result depends only on direction.
        newVect[12] = 0.0;
        newVect[13] = 0.0;
        newVect[14] = 0.0;
        newVect[15] = 1.0;

        tempMatrix = new Matrix44(newVect);

        var mapped3DVectInPlaneSpace = tempMatrix.Transform33(vect3D);
        // The Z component, the distance along the plane normal, is dropped.
        var vect = new Vector2(mapped3DVectInPlaneSpace.X, mapped3DVectInPlaneSpace.Y);

        return vect;
    }

    /// <summary>Rotates the specified across and up offsets around the center.</summary>
    /// <param name="rotationAngle">The rotation angle in degrees.</param>
    /// <param name="center">The center.</param>
    /// <param name="acrossAxis">The across axis.</param>
    /// <param name="upAxis">up axis.</param>
    /// <returns>Returns the specified Vector2 structure.</returns>
    internal static Vector2 RotatePoint(double rotationAngle, Vector2 center, double acrossAxis, double upAxis)
    {
        // The across offset is negated before rotating. With angle 0, center (100,100), across 10
        // and up 5, the result is (90,95). With angle 90, the same inputs give (95,110).
        var newAcrossAxis = -acrossAxis;
        // Math.Sin and Math.Cos take radians, so the angle is converted from degrees first.
        var transAngle = rotationAngle / 180.0d * Math.PI;
        var sinAngle = Math.Sin(transAngle);
        var cosAngle = Math.Cos(transAngle);
        return new Vector2(
            center.X + (((newAcrossAxis) * cosAngle) - (sinAngle * upAxis)),
            center.Y - (((newAcrossAxis) * sinAngle) + (cosAngle * upAxis)));
    }

    #endregion

    #region event sinks

    /// <summary>Passes delete notifications to the image.</summary>
    internal static unsafe void OnImageDeleteEvents(CDOImageEventsSink3* sink, Image client, uint count, _SRenterixPBNotification* args, IUnknown* trigger)
    {
        var notification = args;
        for (uint i = 0; i < count; i++)
        {
            if (*(long*)notification == ImageDeletedEvent)
            {
                client.ImageDeleteChanged();
            }

            // Entries lie back to back, NotificationSize bytes apart, and the first eight bytes of
            // each are read as the event id. The pointer must advance even when the id is not
            // handled, or later entries would be read at the wrong offset. A count of zero reads
            // nothing.
            notification = (_SRenterixPBNotification*)((byte*)notification + NotificationSize);
        }
    }

    /// <summary>Passes load notifications to the image loader.</summary>
    internal static unsafe void OnImageLoaderEvents(CDOImageEventsSink2* sink, ImageLoader client, uint count, _SRenterixPBNotification* args, IUnknown* trigger)
    {
        var notification = args;
        for (uint i = 0; i < count; i++)
        {
            var eventId = *(long*)notification;
            // A load from the cache is reported the same way as a normal load.
            if (eventId == ImageLoadedEvent || eventId == ImageLoadedFromCacheEvent)
            {
                client.ImageLoadOk();
            }
            else if (eventId == ImageLoadFailedEvent)
            {
                // Any id other than loaded, loaded from cache or load failed causes no call.
                client.ImageLoadError();
            }

            notification = (_SRenterixPBNotification*)((byte*)notification + NotificationSize);
        }
    }

    /// <summary>Passes load notifications to the thumbnail provider.</summary>
    internal static unsafe void OnThumbnailImageEvents(CDOImageEventsSink* sink, ImageThumbnailProvider client, uint count, _SRenterixPBNotification* args, IUnknown* trigger)
    {
        var notification = args;
        for (uint i = 0; i < count; i++)
        {
            var eventId = *(long*)notification;
            if (eventId == ImageLoadedEvent || eventId == ImageLoadedFromCacheEvent)
            {
                client.ImageLoaded();
            }

            notification = (_SRenterixPBNotification*)((byte*)notification + NotificationSize);
        }
    }

    /// <summary>Passes information notifications to the patient.</summary>
    internal static unsafe void OnPatientInformationEvents(CDOPatientEventsSink* sink, Patient client, uint count, _SRenterixPBNotification* args, IUnknown* trigger)
    {
        var notification = args;
        for (uint i = 0; i < count; i++)
        {
            if (*(long*)notification == PatientInformationChangedEvent)
            {
                client.InformationChanged();
            }

            notification = (_SRenterixPBNotification*)((byte*)notification + NotificationSize);
        }
    }

    /// <summary>Tells the patient that its sink was advised.</summary>
    internal static unsafe void OnPatientAdvised(CDOPatientEventsSink* sink, Patient client, msclr.com.PatientComPtr source)
    {
        client.Advised();
    }

    /// <summary>Passes study notifications to the study.</summary>
    internal static unsafe void OnStudyEvents(CDOStudyEventsSink* sink, Study client, uint count, _SMcKDOStudyEventInfo* args, IUnknown* trigger)
    {
        var eventInfo = args;
        for (uint i = 0; i < count; i++)
        {
            switch (*(long*)eventInfo)
            {
                case StudyStatusChangedEvent:
                    client.StatusChanged();
                    break;
                case StudySequencesClearedEvent:
                    client.SequencesCleared();
                    // SequencesCleared runs before OnStudyClose, so the study sees the clear
                    // before the close.
                    client.OnStudyClose();
                    break;
                case StudyWorkingSetChangedEvent:
                    client.WorkingSetChanged();
                    break;
                case StudySequenceAddedEvent:
                case StudySequenceRemovedEvent:
                case StudySequenceChangedEvent:
                case StudySequencesReorderedEvent:
                    client.SequencesChanged();
                    break;
                case StudyAllImagesSequenceChangedEvent:
                    client.AllImagesSequenceChanged();
                    break;
                case StudyPatientChangedEvent:
                    client.PatientChanged();
                    break;
            }

            // Study entries are StudyEventInfoSize bytes apart, which differs from the plugboard
            // stride. Using NotificationSize here would misread every entry after the first.
            eventInfo = (_SMcKDOStudyEventInfo*)((byte*)eventInfo + StudyEventInfoSize);
        }
    }

    /// <summary>Tells the study that its sink was advised.</summary>
    internal static unsafe void OnStudyAdvised(CDOStudyEventsSink* sink, Study client, msclr.com.StudyComPtr source)
    {
        client.Advised();
    }

    /// <summary>Passes sequence notifications to the sequence.</summary>
    internal static unsafe void OnSequenceEvents(CDOSequenceEventsSink* sink, Sequence client, uint count, _SMcKDOSequenceEventInfo* args, IUnknown* trigger)
    {
        // The whole array and its count go to the sequence unparsed, so args must stay valid for
        // the duration of this call.
        client.ProcessEvents(count, args);
    }

    /// <summary>Tells the sequence that its sink was advised.</summary>
    internal static unsafe void OnSequenceAdvised(CDOSequenceEventsSink* sink, Sequence client, msclr.com.SequenceComPtr source)
    {
        client.Advised();
    }

    /// <summary>Tells the frame of reference that its registration changed.</summary>
    internal static unsafe void OnRegistrationChanged(CDOFrameOfReferenceEventsSink* sink, FrameOfReference client, uint count, _SRenterixPBNotification* args, IUnknown* trigger)
    {
        // RegistrationChanged is called once per batch, whatever the count and the ids in args,
        // even when count is zero.
        client.RegistrationChanged();
    }

    /// <summary>Tells the frame of reference that its sink was advised.</summary>
    internal static unsafe void OnFrameOfReferenceAdvised(CDOFrameOfReferenceEventsSink* sink, FrameOfReference client, msclr.com.FrameOfReferenceComPtr source)
    {
        client.Advised();
    }

    #endregion
}
