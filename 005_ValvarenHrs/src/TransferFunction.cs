/*
 * Base for transfer functions that map a data value to a color, carrying visibility and a dimming
 * factor as serialized data members. Because both setters are private, variants are made through
 * the With methods.
 */
using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
	/// <summary>
	/// These KnownType entries let the serializer accept PiecewiseLinear and TransparentFunction
	/// wherever a TransferFunction is declared.
	/// </summary>
	[DataContract(Name = "TransferFunction", Namespace = "http://www.mig.synolin.com/Valvaren.Hrs/2009/08")]
	[KnownType(typeof(PiecewiseLinear))]
	[KnownType(typeof(TransparentFunction))]
	public abstract class TransferFunction
	{
		protected TransferFunction(bool visible, double dimmingFactor)
		{
			Visible = visible;
			DimmingFactor = dimmingFactor;
		}

		[DataMember(Name = "Visible")]
		public bool Visible { get; private set; }

		[DataMember(Name = "DimmingFactor")]
		public double DimmingFactor { get; private set; }

		public abstract TransferFunction WithDimmingFactor(double dimmingFactor);
		public abstract TransferFunction WithVisibility(bool visible);

		public abstract FloatColor ColorForData(double data);

		/// <summary>
		/// Hashes the same two fields that Equals compares, so instances that are equal at this
		/// level get equal hashes.
		/// </summary>
		public override int GetHashCode()
		{
			return 13 + 17*Visible.GetHashCode() + 19*DimmingFactor.GetHashCode();
		}

		/// <summary>
		/// Compares only Visible and DimmingFactor, not the runtime type, so two different
		/// subclasses with matching values are equal unless a subclass overrides this.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as TransferFunction;

            if (other == null)
				return false;

			return Visible == other.Visible &&
				DimmingFactor == other.DimmingFactor;
		}

		/// <summary>
		/// Fully transparent color shared by subclasses.
		/// </summary>
		protected static readonly FloatColor _Transparent = new FloatColor(0.0f, 0.0f, 0.0f, 0.0f);
	}
}
