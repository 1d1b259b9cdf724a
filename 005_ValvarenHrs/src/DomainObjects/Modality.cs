/*
 * Represents an imaging modality, identified by a code and serialized as a data contract.
 * FromString turns a code into the matching predefined instance kept as a static field on
 * Modalities, or builds a new one. Equals, the operators and the hash look only at Code, so a
 * built instance equals a predefined one with the same code.
 */
using System;
using System.Runtime.Serialization;

namespace Valvaren.Hrs.DomainObjects
{
    [DataContract(Name = "Modality", Namespace = "http://www.mig.synolin.com/Valvaren.Hrs/2009/08")]
    public class Modality
    {
        public static Modality FromString(string dicomCode)
        {
            if (dicomCode == null)
            {
                throw new ArgumentNullException("dicomCode");
            }
            // Upper-casing with the invariant culture makes the lookup ignore case whatever the
            // thread culture is; "ct" and "Ct" both become "CT".
            string upperCode = dicomCode.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
            // The upper-cased code is used as a field name on Modalities; GetField finds only
            // public fields, and GetValue(null) reads the field as a static one.
            if (typeof(Modalities).GetField(upperCode) != null)
            {
                return (Modality)typeof(Modalities).GetField(upperCode).GetValue(null);
            }
            else
            {
                // An unknown code yields a new instance whose Name is the code itself.
                return new Modality(upperCode, upperCode);
            }
        }

        [DataMember(Name = "Name")]
        public string Name { get; internal set; }

        [DataMember(Name = "Code")]
        public string Code { get; internal set; }

        public override bool Equals(object other)
        {
            return Equals(other as Modality);
        }

        public bool Equals(Modality other)
        {
            if (other == null)
            {
                return false;
            }
            return Code == other.Code;
        }

        public static bool operator ==(Modality modality1, Modality modality2)
        {
            if (ReferenceEquals(modality1, modality2))
            {
                return true;
            }

            // Casting to object stops this check from calling the operator again.
            if ((object)modality1 == null || (object)modality2 == null)
            {
                return false;
            }

            return modality1.Code == modality2.Code;
        }
        public static bool operator !=(Modality modality1, Modality modality2)
        {
            return !(modality1 == modality2);
        }

        public override int GetHashCode()
        {
            return 13 * Code.GetHashCode();
        }

        internal Modality(string name, string dicomCode)
        {
            this.Name = name;
            this.Code = dicomCode;
        }
    }
}
