/*
 * Holds the state shared across the ViewPresentation class: the canvas shown as content, the view
 * size, the frame-rate counter, and the overlay bookkeeping. DrawOverlay appends each overlay id
 * once to the order list. It then stores that overlay's draw lists in the cached or uncached
 * dictionary by mode, and Reset clears all three.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using log4net;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Presentation
{
    public abstract partial class ViewPresentation
    {
        protected ViewPresentation()
        {
            // The canvas becomes the control's content here, so subclasses can add visuals to
            // Canvas as soon as they are built.
            Content = _canvas;
            SnapsToDevicePixels = true;
        }

        ~ViewPresentation()
        {
            Dispose(false);
        }

        protected Canvas Canvas => _canvas;

        protected double MonitorPixelsPerMM { get; private set; }
        protected IList<Guid> OverlayOrder => _overlayOrder;

        protected Dictionary<Guid, ImmutableCollection<IDrawList>> CachedOverlayDrawLists => _cachedOverlayDrawLists;

        protected Dictionary<Guid, ImmutableCollection<IDrawList>> UncachedOverlayDrawLists => _uncachedOverlayDrawLists;

        #region Private Data

        // Private data
        private static readonly ILog _Log = LogManager.GetLogger(typeof(ViewPresentation));

        private Boolean _disposed;

        private Canvas _canvas = new Canvas();
        /// <summary>
        /// Wrapped in a cached state, read through ViewSize and written by SetViewSize.
        /// </summary>
        private readonly IPrimaryState<IntegerSize2> _viewSize = new CachedPrimaryState<IntegerSize2>(new PrimaryState<IntegerSize2>());
        private FrequencyCounter _fpsCounter = new FrequencyCounter();

        /// <summary>
        /// Keeps the order in which overlays were first drawn; an overlay drawn again keeps its
        /// first place.
        /// </summary>
        private List<Guid> _overlayOrder = new List<Guid>();
        private Dictionary<Guid, ImmutableCollection<IDrawList>> _cachedOverlayDrawLists = new Dictionary<Guid, ImmutableCollection<IDrawList>>();
        private Dictionary<Guid, ImmutableCollection<IDrawList>> _uncachedOverlayDrawLists = new Dictionary<Guid, ImmutableCollection<IDrawList>>();

        #endregion
    }
}
