/*
 * Caches an overlay's draw lists per resolution, taking update type, default resolution and the
 * remaining resolutions, lowest first, from the overlay itself. A value is computed by asking the
 * overlay for that resolution. Each entry also carries an id and an Enabled flag that starts true.
 */
using System;
using System.Linq;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;

namespace Valvaren.Hrs.Framework.ViewControl
{
	public class OverlayEntry : DerivedStateCache<ImmutableCollection<IDrawList>>
	{
		public OverlayEntry(Guid id, IOverlay overlay) :
			base(overlay.UpdateType, overlay.DefaultResolution, overlay.GetResolutionEnumerator(true).Except(new[] { overlay.DefaultResolution }).ToArray())
		{
			if (overlay == null)
			{
				throw new ArgumentNullException("overlay");
			}

			_overlay = overlay;
			_id = id;
			Enabled = true;

			AcceptInput("Overlay", _overlay);
		}

		public IOverlay Overlay
		{
			get { return _overlay; }
		}

		public Guid Id
		{
			get { return _id; }
		}

		public bool Enabled { get; set; }

		/// <summary>
		/// The aborter and freshStart are not used; success and the value come straight from the
		/// overlay's try-get for the resolution.
		/// </summary>
		protected override bool TryDoComputation(IAborter aborter, Resolution resolution, bool freshStart, out ImmutableCollection<IDrawList> value)
		{
			return _overlay.TryGetValueForResolution(resolution, out value);
		}

		private readonly IOverlay _overlay;
		private readonly Guid _id;
	}
}
