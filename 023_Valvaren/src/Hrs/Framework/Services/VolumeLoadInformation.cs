using System;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Framework.Services {	
	/// <summary>
	///   Imiplementation type for returning volume load information.
	/// </summary>
	internal struct VolumeLoadInformation: IEquatable<VolumeLoadInformation> {
		/// <summary>
		///   Initializes a new instance of the <see cref="VolumeLoadInformation" /> structure.
		/// </summary>
		/// <param name="volumeInformation">The volume information.</param> 
		/// <param name="images">The image IDs loaded with the volume.</param>
		public VolumeLoadInformation( VolumeInformation volumeInformation, ImmutableCollection<ImageId> images ) {
			// Because null is rejected here, only default(VolumeLoadInformation) carries null
			// images.
			if( images == null ) { throw new ArgumentNullException( "images" ); }

			_volumeInformation = volumeInformation;
			_images            = images;
		}

		#region IEquatable<VolumeLoadInformation> Members
		/// <inheritdoc />
		public override Boolean Equals( Object obj ) {
			return obj is VolumeLoadInformation && this.Equals( (VolumeLoadInformation)obj );
		}

		/// <inheritdoc />
		public Boolean Equals( VolumeLoadInformation other ) {
			// Two default values compare by VolumeInformation alone. A default value never equals
			// a constructed one.
			if( ( this._images == null ) && ( other._images == null ) ) {
				return this.VolumeInformation.Equals( other.VolumeInformation );
			} else if( ( this._images != null ) && ( other._images != null ) ) {
				return ( this._images.Equals( other._images ) ) && ( this._volumeInformation.Equals( other._volumeInformation ) );
			}
			
			return false;
		}

		/// <inheritdoc />
		public static Boolean operator==( VolumeLoadInformation right, VolumeLoadInformation left ) {
			return right.Equals( left );
		}

		/// <inheritdoc />
		public static Boolean operator!=( VolumeLoadInformation right, VolumeLoadInformation left ) {
			return ! right.Equals( left );
		}

		/// <inheritdoc />
		public override Int32 GetHashCode() {
			if( this._images == null ) {
				// A constant hash for default values stays consistent with Equals whatever their
				// VolumeInformation.
				return 2027;
			} else {
				// The arithmetic is unchecked and may wrap. Hashes 1 and 2 give 13 + 17 + 46 = 76.
				return 13 + 17 * this._images.GetHashCode() + 23 * this._volumeInformation.GetHashCode();
			}
		}
		#endregion


		/// <summary>
		///   Information describing the current volume characteristics.
		/// </summary>
		public VolumeInformation VolumeInformation {
			get {
				return _volumeInformation;
			}
		}

		/// <summary>
		///   Frame ids loaded onto the volume.
		/// </summary>
		public ImmutableCollection<ImageId> Images {
			get {
				return _images;
			}
		}


		private VolumeInformation _volumeInformation;
		private ImmutableCollection<ImageId> _images;
	}
}
