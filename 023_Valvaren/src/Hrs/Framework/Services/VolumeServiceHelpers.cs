using System;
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
	}
}
