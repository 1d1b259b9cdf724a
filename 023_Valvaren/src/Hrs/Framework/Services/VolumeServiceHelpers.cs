using System;
using System.Globalization;
using System.ServiceModel;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Channels;

namespace Valvaren.Hrs.Framework.Services {
	/// <summary>
	///   Helper functions and properties for the volume services API.
	/// </summary>
	public static class VolumeServiceHelpers {
		/// <summary>
		///   True when running on Mono, whose WCF, WindowsBase and platform services differ from
		///   .NET's: the one test that every Mono-only fallback takes, so that none runs on Windows.
		/// </summary>
		internal static readonly bool IsMono = Type.GetType("Mono.Runtime") != null;

		/// <summary>
		///   True for single-channel 16-bit greyscale pixel data, signed or unsigned: the only kind
		///   a volume is built from.
		/// </summary>
		public static bool Is16BitSignedOrUnsignedGrayscaleData(this Valvaren.Hrs.Services.Client.Image image) {
			if (image == null) {
				throw new ArgumentNullException("image");
			}
			var pixelBuffer = image.PixelBuffer;
			return pixelBuffer != null && !pixelBuffer.IsColour && pixelBuffer.NumberOfChannels == 1 && pixelBuffer.BytesPerChannel == 2;
		}

		/// <summary>
		///   Binding for inter-process messaging via net.pipe.
		/// </summary>
		public static NetNamedPipeBinding LocalBinding {
			get {
				// Each read builds a new binding, so a caller that changes it affects no other
				// host.
				var binding = new NetNamedPipeBinding();
				binding.Security.Mode = NetNamedPipeSecurityMode.None;
				// WCF requires both limits to match in buffered mode.
				binding.MaxBufferSize = Int32.MaxValue;
				binding.MaxReceivedMessageSize = Int32.MaxValue;

				return binding;
			}
		}

		/// <summary>
		///   Binding for the URI: <see cref="LocalBinding"/>; only under Mono, which has no named
		///   pipes, an unsecured net.tcp binding with the same limits for a net.tcp URI.
		/// </summary>
		internal static System.ServiceModel.Channels.Binding CreateBinding(Uri uri) {
			if (!IsMono || uri.Scheme == Uri.UriSchemeNetPipe)
				return LocalBinding;
			if (uri.Scheme == Uri.UriSchemeNetTcp) {
				var binding = new NetTcpBinding(SecurityMode.None);
				binding.MaxBufferSize = Int32.MaxValue;
				binding.MaxReceivedMessageSize = Int32.MaxValue;
				return binding;
			}
			throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "No binding for the scheme of {0}", uri), "uri");
		}

		/// <summary>
		///   Bytes per channel of the grey values the volume services render and hold (16 bit).
		/// </summary>
		public const int SupportedBytesPerChannel = 2;

		/// <summary>
		///   Throws unless the buffer is a mask the measurements can read: one channel of one byte.
		/// </summary>
		public static void ThrowIfNonSupportedMaskBufferFormat(ISimplePixelBuffer buffer) {
			if (buffer.NumberOfChannels != 1 || buffer.BytesPerChannel != 1) {
				throw new ArgumentException("Unsupported mask buffer format: one channel of one byte expected");
			}
		}

		/// <summary>
		///   Throws unless the buffer is rendered grey data the measurements can read: one channel of
		///   SupportedBytesPerChannel bytes.
		/// </summary>
		public static void ThrowIfNonSupportedRenderingBufferFormat(ISimplePixelBuffer buffer) {
			if (buffer.NumberOfChannels != 1 || buffer.BytesPerChannel != SupportedBytesPerChannel) {
				throw new ArgumentException("Unsupported rendering buffer format: one channel of two bytes expected");
			}
		}
	}
}
