/*
 * Binds the single ZoomToFitAnatomy tool to an injected action. The base overlay receives the
 * one-tool array, and the event override runs the action only for that tool but returns true for
 * any tool.
 */
using System;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Mpr.Control
{
    public class SprZoomToFitAnatomyOverlay : Overlay
    {
        private readonly Action _zoomToFitAnatomyAction;

        public SprZoomToFitAnatomyOverlay(Action zoomToFitAnatomyAction)
            : base(_Tools)
        {
            _zoomToFitAnatomyAction = PreconditionHelper.CheckNotNull(zoomToFitAnatomyAction, "zoomToFitAnatomyAction");
        }

        /// <summary>
        /// Static, so it is initialised before the constructor's base(_Tools) call reads it.
        /// </summary>
        private static readonly Tool[] _Tools = new[] { SprTools.ZoomToFitAnatomy };

        protected override bool OnImperativeEventInternal(Tool tool)
        {
            if (tool == SprTools.ZoomToFitAnatomy)
                _zoomToFitAnatomyAction();

            return true;
        }
    }
}
