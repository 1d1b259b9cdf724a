/*
 * Reports whether the current modality belongs to a set supplied at construction, and gives false
 * when no modality is set. Two static properties offer ready-made sets: CT and MR, or MG alone.
 * Only the modality is a cache input; the supported set is read at each computation but is not
 * watched.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;

using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;

#endregion

namespace Valvaren.Hrs.Common.Cache
{
	public class ModalityValidator : SimpleDerivedStateCache<Boolean>
	{
		#region Definitions

		private IReadOnlyState<Modality> _modality;
		/// <summary>
		/// Enumerated anew on each computation; since it is not a cache input, changing its
		/// contents does not by itself trigger recomputation.
		/// </summary>
		private IEnumerable<Modality> _supportedModalities;

		#endregion

		public ModalityValidator( IReadOnlyState<Modality> modality, IEnumerable<Modality> supportedModalities )
		{
			if ( modality == null )
				throw new ArgumentNullException( "modality", "Modality parameter cannot be null" );

			if ( supportedModalities == null )
				throw new ArgumentNullException( "supportedModalities", "supportedModalities parameter cannot be null" );

			this._modality = modality;
			this._supportedModalities = supportedModalities;

			this.AcceptInput( "Modality", this._modality );
		}

		/// <summary>
		/// Each access creates a new array.
		/// </summary>
		public static IEnumerable<Modality> SupportedMprVrModalities => new Modality[] { Modalities.CT, Modalities.MR };

		public static IEnumerable<Modality> SupportedSprModalities => new Modality[] { Modalities.MG };

		protected override Boolean DoComputation()
		{
			Modality modality = this._modality.Value;

			// A null modality counts as unsupported instead of being passed to Contains.
			if ( modality == null )
				return false;
			else
				return this._supportedModalities.Contains( modality );
		}
	}
}
