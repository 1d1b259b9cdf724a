/*
 * Wraps a source licence record together with a licence type. EntityName is read from that record
 * each time it is asked for.
 */
using System;

namespace Valvaren.Hrs
{
#pragma warning disable 1591

	public class Licence : ILicence
	{
		public Licence(License.HrsLicense source, LicenceType type)
	    {
			_hrsLicence = source;
			_type = type;
	    }

        public LicenceType Type
		{
			get { return _type; }
		}

		public string EntityName
		{
			get { return _hrsLicence.EntityName; }
		}

		/// <summary>
		/// Kept as given and never replaced after construction.
		/// </summary>
		private License.HrsLicense _hrsLicence;
		private LicenceType _type;
    }
#pragma warning restore 1591
}
