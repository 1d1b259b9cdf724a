/*
 * Maps cursor names to WPF cursors and shows the chosen cursor on one attached FrameworkElement.
 * The base class decides which cursor is current and resolves names through the two TryGet
 * overrides, then calls ApplyCursor with the result. Resource lookups always fail here, so only
 * names in the fixed table resolve. Attaching an element forces its cursor and applies the current
 * one at once, and detaching clears the cursor of the previous element.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Valvaren.Hrs.Framework.Services
{
    public class WpfCursorManager : CursorManagerBase<Cursor>
    {
        /// <summary>
        /// The only element cursors are written to; while it is null, ApplyCursor does nothing.
        /// </summary>
        private FrameworkElement _element;

        /// <summary>
        /// Filled once in the constructor. Keys use the default case-sensitive string comparison,
        /// so "cursor.WL" and "cursor.windowlevel" are separate entries that map to different
        /// cursors.
        /// </summary>
        private Dictionary<string, Cursor> _systemCursors;

        public WpfCursorManager() : this(null)
        {
        }

        public WpfCursorManager(FrameworkElement element) : base(null)
        {
            Element = element;
            _systemCursors = new Dictionary<String, Cursor>();

            _systemCursors.Add("cursor.intersection.all", Cursors.SizeAll);
            _systemCursors.Add("cursor.intersection.nesw", Cursors.SizeNESW);
            _systemCursors.Add("cursor.intersection.ns", Cursors.SizeNS);
            _systemCursors.Add("cursor.intersection.nwse", Cursors.SizeNWSE);
            _systemCursors.Add("cursor.intersection.we", Cursors.SizeWE);
            _systemCursors.Add("cursor.windowlevel", Cursors.Pen);
            _systemCursors.Add("cursor.ibeam", Cursors.IBeam);
            _systemCursors.Add("cursor.cross", Cursors.Cross);
            // Stored as null on purpose: the lookup still returns true, and writing null to the
            // element's Cursor lets WPF fall back to the inherited or default cursor.
            _systemCursors.Add("cursor.default", null);
            _systemCursors.Add("cursor.none", Cursors.None);
            _systemCursors.Add("cursor.annotation.cross", CustomCursors.AnnotationCross);
            _systemCursors.Add("cursor.annotation.arrow", CustomCursors.AnnotationArrow);
            _systemCursors.Add("cursor.oblique", CustomCursors.Oblique);
            _systemCursors.Add("cursor.zoom", CustomCursors.Zoom);
            _systemCursors.Add("cursor.pan", CustomCursors.Pan);
            _systemCursors.Add("cursor.slab", CustomCursors.Slab);
            _systemCursors.Add("cursor.WL", CustomCursors.WindowLevel);
            _systemCursors.Add("cursor.velocity.n", CustomCursors.VelocityNorth);
            _systemCursors.Add("cursor.velocity.e", CustomCursors.VelocityEast);
            _systemCursors.Add("cursor.velocity.s", CustomCursors.VelocitySouth);
            _systemCursors.Add("cursor.velocity.w", CustomCursors.VelocityWest);
            _systemCursors.Add("cursor.BoneDim", CustomCursors.DimBone);
            _systemCursors.Add("cursor.roll", CustomCursors.Roll);
            _systemCursors.Add("cursor.rotate", CustomCursors.Rotate);
            _systemCursors.Add("cursor.sculpt", CustomCursors.Sculpt);
            _systemCursors.Add("cursor.Hand.Straight.ReadyHorizontal", CustomCursors.ReadyHorizontal);
            _systemCursors.Add("cursor.Hand.Straight.ReadyWnwEse", CustomCursors.ReadyWnwEse);
            _systemCursors.Add("cursor.Hand.Straight.ReadyNwSe", CustomCursors.ReadyNWSE);
            _systemCursors.Add("cursor.Hand.Straight.ReadyNnwSse", CustomCursors.ReadyNnwSse);
            _systemCursors.Add("cursor.Hand.Straight.ReadyVertical", CustomCursors.ReadyVertical);
            _systemCursors.Add("cursor.Hand.Straight.ReadyNneSsw", CustomCursors.ReadyNneSsw);
            _systemCursors.Add("cursor.Hand.Straight.ReadyNeSw", CustomCursors.ReadyNESW);
            _systemCursors.Add("cursor.Hand.Straight.ReadyEneWsw", CustomCursors.ReadyEneWsw);
            _systemCursors.Add("cursor.Hand.Straight.GrabbedHorizontal", CustomCursors.GrabbedHorizontal);
            _systemCursors.Add("cursor.Hand.Straight.GrabbedWnwEse", CustomCursors.GrabbedWnwEse);
            _systemCursors.Add("cursor.Hand.Straight.GrabbedNwSe", CustomCursors.GrabbedNWSE);
            _systemCursors.Add("cursor.Hand.Straight.GrabbedNnwSse", CustomCursors.GrabbedNnwSse);
            _systemCursors.Add("cursor.Hand.Straight.GrabbedVertical", CustomCursors.GrabbedVertical);
            _systemCursors.Add("cursor.Hand.Straight.GrabbedNneSsw", CustomCursors.GrabbedNneSsw);
            _systemCursors.Add("cursor.Hand.Straight.GrabbedNeSw", CustomCursors.GrabbedNESW);
            _systemCursors.Add("cursor.Hand.Straight.GrabbedEneWsw", CustomCursors.GrabbedEneWsw);
        }

        public FrameworkElement Element
        {
            get { return _element; }
            set
            {
                // Resets the outgoing element so it does not keep showing this manager's last
                // cursor after it is replaced or detached.
                if (_element != null)
                {
                    _element.Cursor = null;
                }

                _element = value;

                if (_element != null)
                {
                    // ForceCursor makes this element's cursor win over cursors set by its child
                    // elements, so the managed cursor shows across the whole element.
                    _element.ForceCursor = true;
                    // Makes a newly attached element show the current cursor right away rather
                    // than waiting for the next cursor change.
                    ApplyCurrentCursor();
                }
            }
        }

        #region Implementation of CursorManagerBase<Cursor>

        protected override void ApplyCursor(Cursor cursor)
        {
            if (_element != null)
            {
                _element.Cursor = cursor;
            }
        }

        protected override bool TryGetResourceCursor(string resourceName, out Cursor cursor)
        {
            // No cursors are loaded from resources, so any name missing from the system table
            // stays unresolved.
            cursor = null;
            return false;
        }

        protected override bool TryGetSystemCursor(string resourceName, out Cursor cursor)
        {
            // An unknown name returns false and sets cursor to null; "cursor.default" returns
            // true, also with a null cursor.
            return _systemCursors.TryGetValue(resourceName, out cursor);
        }

        #endregion
    }
}
