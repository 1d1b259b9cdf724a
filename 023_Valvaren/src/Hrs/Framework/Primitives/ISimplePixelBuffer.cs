using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System.Linq;

namespace Valvaren.Hrs.Framework.Primitives
{
	/// <summary>
	/// Represents a generic data buffer representing a row major 2D arrangement of primitive type instances 
	/// with no special structure other than the dimensions, data size and signedness.
	/// </summary>
	public interface ISimplePixelBuffer
	{
		/// <summary>
		/// The number of channels of actual pixel data.
		/// </summary>
		/// <value>
		/// The number of channels.
		/// </value>
		int NumberOfChannels { get;  }

		/// <summary>
		/// The number of bytes per channel: either 1,2 or 4.
		/// </summary>
		/// <value>
		/// The number of bytes per channel.
		/// </value>
		int BytesPerChannel { get;  }

		/// <summary>
		/// Whether the data in the channels is signed or unsigned.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is signed; otherwise, <c>false</c>.
		/// </value>
		bool IsSigned { get;  }

		/// <summary>
		/// Horizontal and vertical dimensions
		/// </summary>
		IntegerSize2 Dimensions { get; }

		/// <summary>
		/// Copies the underlying data from the unmanaged DLL and returns a new array.
		/// </summary>
		byte[] CopyPixels();
	}
}
