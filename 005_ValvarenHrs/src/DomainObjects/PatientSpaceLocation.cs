/*
 * Pairs a point in patient space with the frame of reference it is given in. Objects are read-only
 * from outside, and WithLocation returns a new object that keeps the same frame. Only Location is
 * in the data contract, so FrameOfReference is not serialized. Equality and the hash compare the
 * frame's ID and the location, and the extension data carries unknown members through a
 * serialization round trip.
 */
using System;
using System.Runtime.Serialization;

namespace Valvaren.Hrs.DomainObjects
{
    [DataContract(Name = "PatientSpaceLocation", Namespace = "http://www.mig.synolin.com/Valvaren.Hrs/2009/08")]
    public class PatientSpaceLocation : IExtensibleDataObject, IEquatable<PatientSpaceLocation>
    {
        public PatientSpaceLocation(IFrameOfReference frameOfReference, Vector3 location)
        {
            FrameOfReference = frameOfReference;
            Location = location;
        }

        public PatientSpaceLocation WithLocation(Vector3 location)
        {
            return new PatientSpaceLocation(FrameOfReference, location);
        }

        public IFrameOfReference FrameOfReference { get; private set; }

        [DataMember(Name = "Location")]
        public Vector3 Location { get; private set; }

        public override bool Equals(object obj)
        {
            return Equals(obj as PatientSpaceLocation);
        }

        public bool Equals(PatientSpaceLocation other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            // Frames match by ID, not by reference; a missing frame and a missing ID both give
            // null, and two nulls compare equal, so then Location alone decides.
            if (string.Equals(FrameOfReference?.ID, other.FrameOfReference?.ID))
            {
                return Location.Equals(other.Location);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Built from the same two inputs that Equals compares, with a missing frame or ID
            // counted as 0, so equal objects get equal hashes.
            return 13 + 17 * (FrameOfReference?.ID?.GetHashCode() ?? 0) + 19 * Location.GetHashCode();
        }

        public static bool operator ==(PatientSpaceLocation first, PatientSpaceLocation second)
        {
            // ReferenceEquals is used so the null checks do not call this operator again; two
            // nulls are equal, and exactly one null is unequal.
            if (ReferenceEquals(first, null) && ReferenceEquals(second, null))
            {
                return true;
            }
            if (ReferenceEquals(first, null) || ReferenceEquals(second, null))
            {
                return false;
            }
            return first.Equals(second);
        }
        public static bool operator !=(PatientSpaceLocation first, PatientSpaceLocation second)
        {
            return !(first == second);
        }

        private ExtensionDataObject _extensionDataObject;

        /// <summary>
        /// Holds members the deserializer did not recognize, so that they are written out again on
        /// the next serialization.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }
    }
}
