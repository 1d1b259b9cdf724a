using System;
using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
    /// <summary>
    /// One cut the user drew on a VR view: the closed outline in patient space, the direction the
    /// view looked along and its up direction when it was drawn, and whether the volume inside the
    /// outline (or outside it) is cut away.
    /// </summary>
    [DataContract(Name = "UserSculptAction", Namespace = MetaData.HrsNamespace)]
    public sealed class UserSculptAction : IEquatable<UserSculptAction>
    {
        public UserSculptAction(ImmutableCollection<Vector3> shapeInPatient, Vector3 lookDirectionInPatient, Vector3 upDirectionInPatient, bool sculptInside)
        {
            if (shapeInPatient == null)
            {
                throw new ArgumentNullException("shapeInPatient");
            }
            ShapeInPatient = shapeInPatient;
            LookDirectionInPatient = lookDirectionInPatient;
            UpDirectionInPatient = upDirectionInPatient;
            SculptInside = sculptInside;
        }

        [DataMember(Name = "ShapeInPatient")]
        public ImmutableCollection<Vector3> ShapeInPatient { get; private set; }

        [DataMember(Name = "LookDirectionInPatient")]
        public Vector3 LookDirectionInPatient { get; private set; }

        [DataMember(Name = "UpDirectionInPatient")]
        public Vector3 UpDirectionInPatient { get; private set; }

        [DataMember(Name = "SculptInside")]
        public bool SculptInside { get; private set; }

        public bool Equals(UserSculptAction other)
        {
            return other != null && ShapeInPatient.Equals(other.ShapeInPatient) && LookDirectionInPatient == other.LookDirectionInPatient &&
                   UpDirectionInPatient == other.UpDirectionInPatient && SculptInside == other.SculptInside;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as UserSculptAction);
        }

        public override int GetHashCode()
        {
            return ShapeInPatient.GetHashCode() ^ LookDirectionInPatient.GetHashCode() ^ (SculptInside ? 1 : 0);
        }
    }
}
