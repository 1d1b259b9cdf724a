/*
 * Draws the edges of a clipped volume box over the view and lets the user resize the box by
 * dragging one face through an edge or two faces through a corner. Edge and corner positions are
 * derived states that recompute from the clipped bounds and the volume-to-view transform. Hit
 * testing builds a VoiHitTestCookie and stores it in HitTestCookie; the drag handlers and GetPen
 * read it back. A drag never writes the bounds state: MoveFace broadcasts the new corners in
 * patient space. Hovering a hit starts a 200 ms timer whose tick broadcasts a highlight message,
 * and _highlightingActive is set only when HandleBoundsHighlighted receives such a message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Control.Helpers;
using Valvaren.Hrs.Common.Dictionary.Control;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Presentation;

namespace Valvaren.Hrs.VR.Control
{
	/// <summary>
	/// Uses three spaces: volume space for bounds, view space (a point after the volume-to-view
	/// transform, cut to x and y by the Vector2 cast) for drawing and hit testing, and patient
	/// space for the bounds it broadcasts.
	/// </summary>
	public class ClippedVolumeOverlay : Overlay
	{
		#region Constructor
		
		/// <summary>
		/// Every argument is required and each null throws ArgumentNullException. The static _Tools
		/// array goes to the base constructor, so the overlay serves the adjust-bounds and
		/// toggle-visibility tools.
		/// </summary>
		public ClippedVolumeOverlay(IReadOnlyState<Bounds3> clippedVolumeBoundsInVolume, IReadOnlyState<Bounds3> maximumVolumeBoundsInVolume, IReadOnlyState<Vector3> minimumVolumeDimensionsInVolume, IReadOnlyState<Matrix44> volumeToPatientTransform, IReadOnlyState<Matrix44> volumeToViewTransform, IReadOnlyState<bool> showOverlay, IReadOnlyState<bool?> modeRequestedShowClippedVolumeBounds, Dispatcher dispatcher, ITimer highlightingDelayTimer) : base(_Tools)
		{
			if (clippedVolumeBoundsInVolume == null)
			{
				throw new ArgumentNullException("clippedVolumeBoundsInVolume");
			}
			if (maximumVolumeBoundsInVolume == null)
			{
				throw new ArgumentNullException("maximumVolumeBoundsInVolume");
			}
			if (minimumVolumeDimensionsInVolume == null)
			{
				throw new ArgumentNullException("minimumVolumeDimensionsInVolume");
			}
			if (volumeToPatientTransform == null)
			{
				throw new ArgumentNullException("volumeToPatientTransform");
			}
			if (volumeToViewTransform == null)
			{
				throw new ArgumentNullException("volumeToViewTransform");
			}
			if (showOverlay == null)
			{
				throw new ArgumentNullException("showOverlay");
			}
			if (modeRequestedShowClippedVolumeBounds == null)
			{
				throw new ArgumentNullException("modeRequestedShowClippedVolumeBounds");
			}
			if (dispatcher == null)
			{
				throw new ArgumentNullException("dispatcher");
			}
			if (highlightingDelayTimer == null)
			{
				throw new ArgumentNullException("highlightingDelayTimer");
			}
			_maximumVolumeBoundsInVolume = maximumVolumeBoundsInVolume;
			_clippedVolumeBoundsInVolume = clippedVolumeBoundsInVolume;
			_minimumVolumeDimensionsInVolume = minimumVolumeDimensionsInVolume;
			_volumeToPatientTransform = volumeToPatientTransform;
			_volumeToViewTransform = volumeToViewTransform;
			_showOverlay = showOverlay;
			_dispatcher = dispatcher;
			_highlightingDelayTimer = highlightingDelayTimer;
			// Both selected faces are owned here. Hit testing and incoming highlight messages
			// write them, and GetPen and OnActive read them.
			_firstSelectedCubeFace = new ReadWriteState<CubeFace?>();
			_secondSelectedCubeFace = new ReadWriteState<CubeFace?>();
			// Maps each edge that ClippedVolumeHelper reports as visible to its line in view
			// space. It recomputes whenever the clipped bounds or the view transform change.
			_visibleEdges3D = new DelegateDerivedState<Bounds3, Matrix44, ImmutableDictionary<CubeEdge, Line3>>(_clippedVolumeBoundsInVolume, _volumeToViewTransform, (bounds, transform) => new ImmutableDictionary<CubeEdge, Line3>(ClippedVolumeHelper.GetVisibleEdgesWithLines(bounds, transform)));
			// Keeps the same edge keys and casts each endpoint to Vector2, so the 2D dictionary
			// lists exactly the edges of the 3D one.
			_visibleEdges2D = _visibleEdges3D.Derived((ImmutableDictionary<CubeEdge, Line3> edgeDictionary) => new ImmutableDictionary<CubeEdge, Line2>(edgeDictionary.Select((edgeLinePair) => new KeyValuePair<CubeEdge, Line2>(edgeLinePair.Key, new Line2((Vector2)edgeLinePair.Value.Start, (Vector2)edgeLinePair.Value.End)))));
			// Same scheme for the corners: each corner maps to its view-space point, recomputed
			// from the same two inputs.
			_visibleCorners3D = new DelegateDerivedState<Bounds3, Matrix44, ImmutableDictionary<CubeCorner, Vector3>>(_clippedVolumeBoundsInVolume, _volumeToViewTransform, (bounds, transform) => new ImmutableDictionary<CubeCorner, Vector3>(ClippedVolumeHelper.GetVisibleCornersWithPoints(bounds, transform)));
			// Each corner's view point becomes a Vector2 under the same corner key.
			_visibleCorners2D = _visibleCorners3D.Derived((ImmutableDictionary<CubeCorner, Vector3> edgeDictionary) => new ImmutableDictionary<CubeCorner, Vector2>(edgeDictionary.Select((edgeCornerPair) => new KeyValuePair<CubeCorner, Vector2>(edgeCornerPair.Key, (Vector2)edgeCornerPair.Value))));
			// Highlighting starts off and is written only by HandleBoundsHighlighted.
			_highlightingActive = new ReadWriteState<bool>(false);

			// A hit must be hovered for 200 ms before the tick requests highlighting.
			// OnHitTestInternal starts the timer on a hit and stops it on a miss.
			_highlightingDelayTimer.Interval = TimeSpan.FromMilliseconds(200);
			// The delegate is kept in a field so that Dispose can unsubscribe the same instance;
			// removing a newly created lambda would leave this one attached.
			_timerElapsedEventHandler = (sender, args) =>
				{
					ChangeHighlighting(true);
				};
			_highlightingDelayTimer.Tick += _timerElapsedEventHandler;

			// Combines showOverlay with the nullable request from the mode. Drawing and hit
			// testing check _isVisible, while the toggle tool reads _showOverlay.
			_isVisible = new ValueWithNullableOverride<bool>(_showOverlay, modeRequestedShowClippedVolumeBounds);

			// Many objects depend on these states and must be notified whenever they are changed 
			AcceptInput("ShowOverlay", _showOverlay);
			AcceptInput("IsVisible", _isVisible);
			AcceptInput("FirstSelectedCubeFace", _firstSelectedCubeFace);
			AcceptInput("SecondSelectedCubeFace", _secondSelectedCubeFace);
			AcceptInput("VisibleEdges2D", _visibleEdges2D);
			AcceptInput("HighlightingActive", _highlightingActive);
		}

		#endregion

		#region Overlay Member
		
		/// <summary>
		/// When the overlay is hidden it returns an empty collection and still reports success.
		/// Otherwise it returns one draw list holding one line for each visible 2D edge, with the
		/// pen chosen by GetPen from the current cookie and highlight state.
		/// </summary>
		protected override bool TryDoComputation(Framework.Primitives.IAborter aborter, Framework.Primitives.Resolution resolution, bool freshStart, out ImmutableCollection<Framework.Primitives.Presentation.IDrawList> value)
		{
			if (!_isVisible.Value)
			{
				value = ImmutableCollection<Framework.Primitives.Presentation.IDrawList>.Empty;
				return true;
			}

			IList<Framework.Primitives.Presentation.IDrawList> drawLists = new List<Framework.Primitives.Presentation.IDrawList>();
			Framework.Primitives.Presentation.IDrawList clippedVolumeDrawList = new Framework.Primitives.Presentation.DrawList("ClippedVolumeOverlay", Framework.Primitives.Presentation.Emphasis.OnePass);
			drawLists.Add(clippedVolumeDrawList);

			// Reads the derived 2D edges, so the drawn lines follow the current bounds and view
			// transform without any further computation here.
			foreach (var edgeLinePair in _visibleEdges2D.Value)
			{
				CubeEdge edge = edgeLinePair.Key;
				Line2 line = edgeLinePair.Value;

				// Draw the lines
				clippedVolumeDrawList.Add(new Framework.Primitives.Presentation.Line(line.Start, line.End, GetPen(edge)));
			}

			value = new ImmutableCollection<Framework.Primitives.Presentation.IDrawList>(drawLists);
			return true;
		}

		/// <summary>
		/// The toggle tool does not change visibility itself. It broadcasts the negation of the
		/// current _showOverlay value and reports the event as handled; other tools fall through to
		/// the base.
		/// </summary>
		protected override bool OnImperativeEventInternal(Tool tool)
		{
			if (tool.Id == ToolIds.ToggleVolumeBoundsVisibility)
			{
				MessageBroadcaster.Instance.Broadcast(new ChangeClippedVolumeBoundsVisibilityMessage(CreateMessageSource(), !_showOverlay.Value));
				return true;
			}

			return base.OnImperativeEventInternal(tool);
		}

		/// <summary>
		/// Finds the first visible face whose screen area holds the point and tests that face's
		/// corners and edges. If no face holds the point, it looks for silhouette corners and edges
		/// just outside the box. The cookie then sets the cursor, both selected faces and the
		/// highlight timer, and is kept in HitTestCookie for the drag handlers and GetPen.
		/// </summary>
		protected override bool OnHitTestInternal(InputEvent inputEvent, Tool tool)
		{
			if (!_isVisible.Value)
			{
				return false;
			}

			Vector2 point = inputEvent.Point;
			CubeFace? pointInsidefaceSelected = null;
			
			// The loop stops at the first face that contains the point, so the order of
			// GetVisibleFaces decides which face wins when faces overlap.
			foreach (CubeFace face in ClippedVolumeHelper.GetVisibleFaces(_volumeToViewTransform.Value))
			{
				if (ClippedVolumeHelper.IsPointInFace(face, point, _clippedVolumeBoundsInVolume.Value, _volumeToViewTransform.Value))
				{
					pointInsidefaceSelected = face;
					break;
				}
			}

			VoiHitTestCookie maybeHitTestCookie;
			if (!pointInsidefaceSelected.HasValue)
			{
				maybeHitTestCookie = HitTestOutsideBounds(point);
			}
			else
			{
				maybeHitTestCookie = HitTestFace(pointInsidefaceSelected.Value, point);
			}

			// Both hit builders set CursorDirection whenever they return a hit, so reading .Value
			// here has a value to read.
			if (maybeHitTestCookie.Hit)
			{
				Vector2 cursorDirectionValue = maybeHitTestCookie.CursorDirection.Value;
				SetCursor(GetLineHoverCursorForDirection(cursorDirectionValue));
			}
			else
			{
				SetCursor("cursor.default");
			}

			// These are written on a miss as well, where the cookie carries null for both faces.
			_firstSelectedCubeFace.Value = maybeHitTestCookie.FirstSelectedCubeFace;
			_secondSelectedCubeFace.Value = maybeHitTestCookie.SecondSelectedCubeFace;

			// Shares its lock with HandleBoundsHighlighted, so starting and stopping the timer
			// here does not interleave with a highlight message stopping it.
			lock (_highlightingActiveLock)
			{
				// On a miss, highlighting is switched off if it is on and any pending delay is
				// cancelled. On a hit, the timer starts only if it is not already running, so
				// moving within a hit does not restart the 200 ms countdown.
				if (!maybeHitTestCookie.Hit)
				{
					if (_highlightingActive.Value)
					{
						ChangeHighlighting(false);
					}
					_highlightingDelayTimer.Stop();
				}
				else if (!_highlightingDelayTimer.Running)
				{
					_highlightingDelayTimer.Start();
				}
			}

			this.HitTestCookie = maybeHitTestCookie;
			return maybeHitTestCookie.Hit;
		}

		/// <summary>
		/// Expects the last hit test to have been a hit, since FirstEdge and CursorDirection are
		/// read with .Value. It stores the click's offset from the grabbed edge so that the edge
		/// keeps that offset during the drag instead of jumping under the cursor. Example: a click
		/// at (105,50) whose nearest edge point is (100,50) stores (5,0); a later mouse at (125,60)
		/// then moves the edge to (120,60).
		/// </summary>
		protected override void OnBeginActive(InputEvent inputEvent, Tool tool)
		{
			VoiHitTestCookie voiHitTestCookie = (VoiHitTestCookie)HitTestCookie;

			// -- first edge --
			CubeEdge firstEdge = voiHitTestCookie.FirstEdge.Value;
			Line2 firstEdgeLine = _visibleEdges2D.Value[firstEdge];
			Vector2 closestPointOnFirstEdge = firstEdgeLine.ClosestPointOnLineToPoint(inputEvent.Point);
			_clickToFirstEdgeOffset = inputEvent.Point - closestPointOnFirstEdge;

			// -- second edge --
			if (_secondSelectedCubeFace.Value.HasValue && voiHitTestCookie.SecondEdge.HasValue)
			{
				CubeEdge secondEdge = voiHitTestCookie.SecondEdge.Value;
				Line2 secondEdgeLine = _visibleEdges2D.Value[secondEdge];
				Vector2 closestPointOnSecondEdge = secondEdgeLine.ClosestPointOnLineToPoint(inputEvent.Point, true);
				_clickToSecondEdgeOffset = inputEvent.Point - closestPointOnSecondEdge;
			}

			Vector2 cursorDirection = voiHitTestCookie.CursorDirection.Value;
			SetCursor(GetLineGrabCursorForDirection(cursorDirection));

			// Dragging highlights at once: the pending delay is dropped and highlighting is
			// requested immediately.
			_highlightingDelayTimer.Stop();
			ChangeHighlighting(true);

			base.OnBeginActive(inputEvent, tool);
		}

		/// <summary>
		/// Runs for each move during a drag. It moves the first selected face using the mouse
		/// position minus its stored offset. The second face moves only when the cookie has a
		/// second edge and OnBeginActive stored its offset, which is the case for corner grabs.
		/// </summary>
		protected override void OnActive(InputEvent inputEvent, Tool tool)
		{
			VoiHitTestCookie voiHitTestCookie = (VoiHitTestCookie)HitTestCookie;

			// -- first face --
			CubeFace firstFace = _firstSelectedCubeFace.Value.Value;
			CubeEdge firstEdge = voiHitTestCookie.FirstEdge.Value;
			Vector2 mousePosition = inputEvent.Point - this._clickToFirstEdgeOffset.Value;

			MoveFace(firstFace, firstEdge, mousePosition);

			// -- second face --
			if (_secondSelectedCubeFace.Value.HasValue && voiHitTestCookie.SecondEdge.HasValue && this._clickToSecondEdgeOffset.HasValue)
			{
				CubeFace secondFace = _secondSelectedCubeFace.Value.Value;
				CubeEdge secondEdge = voiHitTestCookie.SecondEdge.Value;
				mousePosition = inputEvent.Point - _clickToSecondEdgeOffset.Value;

				MoveFace(secondFace, secondEdge, mousePosition);
			}
		}

		/// <summary>
		/// The offsets last for a single drag, and OnBeginActive sets them again at the start of
		/// the next one.
		/// </summary>
		protected override void OnEndActive(InputEvent inputEvent, Tool tool)
		{
			_clickToFirstEdgeOffset = null;
			_clickToSecondEdgeOffset = null;
			SetCursor("cursor.default");

			base.OnEndActive(inputEvent, tool);
		}

		/// <summary>
		/// When highlight focus is lost and the mouse is not captured, the cookie becomes a miss
		/// and highlighting is switched off. While the mouse is captured, as during a drag, the
		/// state is kept.
		/// </summary>
		public override void OnLostFocus(FocusTypes typeOfFocusLost)
		{
			if (!base.IsMouseCaptured && typeOfFocusLost == FocusTypes.HighlightFocus)
			{
				HitTestCookie = new VoiHitTestCookie(false, null, null, null, null, null);
				if (this._highlightingActive.Value)
				{
					ChangeHighlighting(false);
				}
			}

			base.OnLostFocus(typeOfFocusLost);
		}

		#endregion

		#region Message Handlers

		/// <summary>
		/// Copies a highlight broadcast into this overlay. The cookie and the selected faces are
		/// set at once under the lock, and the highlighting flag is set later on the dispatcher.
		/// Because ChangeHighlighting only broadcasts, highlighting appears on screen only after a
		/// message of this type is handled here.
		/// </summary>
		public void HandleBoundsHighlighted(Framework.Message.Message<HighlightClippedVolumeBoundsMessage> message)
		{
			lock (_highlightingActiveLock)
			{
				// A highlight from elsewhere cancels this overlay's pending delay, so the delay
				// cannot then fire and send a highlight of its own.
				if (_highlightingDelayTimer.Running)
				{
					// If the highlight was generated by another source, we need to stop our own timer and wait for the other 
					// source to clear its highlighting first
					_highlightingDelayTimer.Stop();
				}

				this.HitTestCookie = new VoiHitTestCookie(message.MainMessage.Hit, message.MainMessage.FirstSelectedCubeFace, message.MainMessage.SecondSelectedCubeFace, message.MainMessage.CursorDirection, message.MainMessage.FirstEdge, message.MainMessage.SecondEdge);
				_firstSelectedCubeFace.Value = message.MainMessage.FirstSelectedCubeFace;
				_secondSelectedCubeFace.Value = message.MainMessage.SecondSelectedCubeFace;

				// Only the flag is deferred to the dispatcher; the cookie and the faces are
				// already updated by the time this is queued.
				_dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
				{
					_highlightingActive.Value = message.MainMessage.Highlighted;
				}));
			}
		}

		#endregion

		#region Member
		
		/// <summary>
		/// Derived classes may override this to supply other pens. Any value outside the three
		/// states throws NotSupportedException.
		/// </summary>
		protected virtual System.Windows.Media.Pen GetPenForSelectionState(SelectionState state)
		{
			switch (state)
			{
				case SelectionState.Unselected:
					return HrsPens.ClippedVolumeBoundsDefault;

				case SelectionState.Selected:
					return HrsPens.ClippedVolumeBoundsSelected;

				case SelectionState.Highlighted:
					return HrsPens.ClippedVolumeBoundsHighlighted;

				default:
					throw new NotSupportedException("Unknown SelectionState specified.");
			}
		}

		/// <summary>
		/// Used when the point lies inside no visible face. Only corners and edges that touch at
		/// least one face outside the visible set take part, which are the box's silhouette. The
		/// nearest such corner within 25 wins; if none qualifies, the nearest such edge within 15
		/// is taken.
		/// </summary>
		private VoiHitTestCookie HitTestOutsideBounds(Vector2 point)
		{
			IEnumerable<CubeFace> visibleFaces = ClippedVolumeHelper.GetVisibleFaces(_volumeToViewTransform.Value);

			// Maps corners in 2D screen space to their distances from the cursor point.
			// We map corners to distances instead of the bounds to ensure that 
			// the nearest corner will have preference over an edge, even if the corner's 
			// distance is larger due to sliver calculation.
			IEnumerable<Pair<CubeCorner, double>> cornerPairs = _visibleCorners2D.Value.Select((pair) => new Pair<CubeCorner, double>(pair.Key, pair.Value.Distance(point)));
			// Keeps corners closer than _CornerHitTolerance that belong to at least one hidden
			// face, nearest first.
			IEnumerable<CubeCorner> nearbyCorners = cornerPairs.Where((pair) => pair.Second < _CornerHitTolerance).Where(
				(pair) =>
				{
					IEnumerable<CubeFace> cornerFaces = CubeHelper.GetFacesFromCorner(pair.First);

					return cornerFaces.Any((face) => !visibleFaces.Contains(face));
				}
			).OrderBy((pair) => pair.Second).Select((pair) => pair.First);

			// Example: qualifying corners at distances 20 and 10 give the one at 10. An edge at
			// distance 3 is then never checked, because a corner already qualified.
			if (nearbyCorners.Count() > 0)
			{
				CubeCorner targetCorner = nearbyCorners.First();

				return TryGetCornerHitTestInformation(targetCorner, point);
			}

			// Maps edges in 2D screen space to their distances from the cursor point.
			// We map edges to distances instead of the bounds to ensure that 
			// the nearest edge will have preference over an face, even if the edge's 
			// distance is larger due to sliver calculation.
			IEnumerable<Pair<CubeEdge, double>> edgePairs = _visibleEdges2D.Value.Select((pair) => new Pair<CubeEdge, double>(pair.Key, pair.Value.ShortestDistanceToPoint(point)));
			// An edge qualifies when it is closer than _EdgeHitTolerance and either of its two
			// faces is hidden; the nearest qualifying edge comes first.
			IOrderedEnumerable<Pair<CubeEdge, double>> nearbyEdgePairs = edgePairs.Where((pair) => pair.Second < _EdgeHitTolerance).Where(
				(pair) =>
				{
					Pair<CubeFace> edgeFaces = CubeHelper.GetFacesFromEdge(pair.First);

					return !visibleFaces.Contains(edgeFaces.First) || !visibleFaces.Contains(edgeFaces.Second);
				}
			).OrderBy((pair) => pair.Second);

			if (nearbyEdgePairs.Count() > 0)
			{
				CubeEdge targetEdge = nearbyEdgePairs.First().First;

				return TryGetEdgeHitTestInformation(targetEdge, point);
			}

			// Didn't get a hit test on anything, return an invalid HitTestCookie
			return new VoiHitTestCookie(false, null, null, null, null, null);
		}

		/// <summary>
		/// The point is inside targetFace. The code pairs edge 0 with edge 2 and edge 1 with edge
		/// 3, keeps the nearer edge of each pair and checks the corner those two share before
		/// checking either edge. Example: distances 4, 30, 40, 10 keep edges 0 and 3. If their
		/// shared corner lies within 25 it is a corner hit; otherwise edge 0 at 4, being under 15,
		/// is an edge hit.
		/// </summary>
		private VoiHitTestCookie HitTestFace(CubeFace targetFace, Vector2 point)
		{
			CubeEdge[] faceEdges = CubeHelper.GetEdgesFromFace(targetFace).ToArray();

			// Get all edge distances
			IDictionary<CubeEdge, double> edgeDistances = new Dictionary<CubeEdge, double>();
			foreach (CubeEdge edge in faceEdges)
			{
				// Indexes the 2D edge dictionary directly, so each edge of this face must be among
				// the visible edges; a missing key throws KeyNotFoundException.
				edgeDistances.Add(edge, this._visibleEdges2D.Value[edge].ShortestDistanceToPoint(point, true));
			}

			// Get the nearest edge on each axis
			CubeEdge edgeOnFirstAxis = edgeDistances[faceEdges[0]] < edgeDistances[faceEdges[2]] ? faceEdges[0] : faceEdges[2];
			CubeEdge edgeOnSecondAxis = edgeDistances[faceEdges[1]] < edgeDistances[faceEdges[3]] ? faceEdges[1] : faceEdges[3];

			// Check if we are close to a corner
			CubeCorner? corner = CubeHelper.GetSharedCorner(edgeOnFirstAxis, edgeOnSecondAxis);
			if (corner.HasValue && this._visibleCorners2D.Value[corner.Value].Distance(point) < _CornerHitTolerance)
			{
				return TryGetCornerHitTestInformation(corner.Value, point);
			}

			// Check for an edge hit
			CubeEdge nearestEdge = edgeDistances[edgeOnFirstAxis] < edgeDistances[edgeOnSecondAxis] ? edgeOnFirstAxis : edgeOnSecondAxis;
			if (edgeDistances[nearestEdge] < _EdgeHitTolerance)
			{
				return TryGetEdgeHitTestInformation(nearestEdge, point);
			}

			return new VoiHitTestCookie(false, null, null, null, null, null);
		}

		/// <summary>
		/// Changes no local state. It queues a broadcast on the dispatcher, and the cookie is read
		/// when the queued action runs, not when this method is called, so a hit test in between
		/// changes what is sent.
		/// </summary>
		private void ChangeHighlighting(bool highlighted)
		{
			_dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
			{
				VoiHitTestCookie voiHitTestCookie = (VoiHitTestCookie)HitTestCookie;

				MessageBroadcaster.Instance.Broadcast(new HighlightClippedVolumeBoundsMessage(CreateMessageSource(), highlighted, voiHitTestCookie.Hit, voiHitTestCookie.FirstSelectedCubeFace, voiHitTestCookie.SecondSelectedCubeFace,
					voiHitTestCookie.CursorDirection, voiHitTestCookie.FirstEdge, voiHitTestCookie.SecondEdge));
			}));
		}

		/// <summary>
		/// Picks one of eight hover cursors from the direction's Step(8) value. For a non-negative
		/// step the modulo keeps the index in 0..7, for example step 8 gives index 0.
		/// </summary>
		private static string GetLineHoverCursorForDirection(Vector2 lineDirection)
		{
			const int SubDiviosionAngle = 8;
			int step = lineDirection.Normalize().Step(SubDiviosionAngle);
			return _HoverCursors[step % SubDiviosionAngle];
		}

		/// <summary>
		/// Uses the same indexing as the hover cursor, so the grab cursor matches the hover cursor
		/// for the same direction.
		/// </summary>
		private static string GetLineGrabCursorForDirection(Vector2 lineDirection)
		{
			const int SubDiviosionAngle = 8;
			int step = lineDirection.Normalize().Step(SubDiviosionAngle);
			return _GrabLineCursors[step % SubDiviosionAngle];
		}

		//this method is where all the work happens. It gets called a lot of times so keep it tight
		private void MoveFace(CubeFace face, CubeEdge edge, Vector2 mousePosition)
		{
			// The same edge on the maximum bounds supplies the face-axis coordinate of the face's
			// outermost position.
			Line3 paintedSurfaceEdgeInVolume = _maximumVolumeBoundsInVolume.Value.GetEdge(edge);

			Line3 boundingEdgeInVolume = _clippedVolumeBoundsInVolume.Value.GetEdge(edge);
			Line3 oppositeLineInVolume; Vector3 volumeSpaceNormal;

			switch (face)
			{
				case CubeFace.Top:
				case CubeFace.Bottom:
					// Keeps the clipped edge's X and Z but takes Y from the maximum edge, putting
					// the line on the outermost plane of the top or bottom face. The other two
					// cases do the same for Z and X.
					oppositeLineInVolume = new Line3(boundingEdgeInVolume.Start.WithY(paintedSurfaceEdgeInVolume.Start.Y), boundingEdgeInVolume.End.WithY(paintedSurfaceEdgeInVolume.End.Y));
					volumeSpaceNormal = new Vector3(0, 1, 0);
					break;
				case CubeFace.Front:
				case CubeFace.Back:
					oppositeLineInVolume = new Line3(boundingEdgeInVolume.Start.WithZ(paintedSurfaceEdgeInVolume.Start.Z), boundingEdgeInVolume.End.WithZ(paintedSurfaceEdgeInVolume.End.Z));
					volumeSpaceNormal = new Vector3(0, 0, 1);
					break;
				case CubeFace.Left:
				case CubeFace.Right:
					oppositeLineInVolume = new Line3(boundingEdgeInVolume.Start.WithX(paintedSurfaceEdgeInVolume.Start.X), boundingEdgeInVolume.End.WithX(paintedSurfaceEdgeInVolume.End.X));
					volumeSpaceNormal = new Vector3(1, 0, 0);
					break;
				default:
					// An unknown face leaves the bounds unchanged and broadcasts nothing.
					return;
			}

			Matrix44 volumeToViewSpace = _volumeToViewTransform.Value;
			// This is the unit axis normal mapped with Transform33 and cut to 2D, so its length is
			// screen units per volume unit along the axis. If it cannot be normalized, as when the
			// axis points into the screen, the drag is ignored.
			Vector2 normalInViewSpace = (Vector2)volumeToViewSpace.Transform33(volumeSpaceNormal);
			if (!normalInViewSpace.CanNormalize())
			{
				return;
			}
			Line2 oppositeLine = this.VolumeSpaceLineInViewSpace(oppositeLineInVolume);
			oppositeLine = new Line2(oppositeLine.End, oppositeLine.Start);

			Vector2 closestPointToMouseOnOppositeLine = oppositeLine.ClosestPointOnLineToPoint(mousePosition, true);
			
			Vector2 mouseVectorRelativeToLine = mousePosition - closestPointToMouseOnOppositeLine;

			// A mouse lying exactly on the reference line gives a zero offset, and the face is
			// left as it is.
			if (!mouseVectorRelativeToLine.CanNormalize())
			{
				return;
			}

			// The normal is scaled by the maximum bounds' extent on the face axis. For a positive
			// extent this scale cancels in the ratio below, so only the direction of the scaled
			// normal matters there.
			Vector3 physicalNormalInVolumeSpace = volumeSpaceNormal.ScalarMultiply(GetDimensionForFace(_maximumVolumeBoundsInVolume.Value, face));
			Vector2 physicalNormalInViewSpace = (Vector2)_volumeToViewTransform.Value.Transform33(physicalNormalInVolumeSpace);

			// Computes |m|²|p|/(m·p), which equals |m|/cosθ, where θ is the angle between the
			// mouse offset and the normal; the sign follows the dot product. Example: the normal
			// spans 2 screen units per volume unit and the mouse is 10 units away at 60° off the
			// normal. That gives 20, and dividing by 2 gives a distance of 10 volume units.
			double openingAngle = mouseVectorRelativeToLine.MagnitudeSquared() * physicalNormalInViewSpace.Magnitude() / mouseVectorRelativeToLine.DotProduct(physicalNormalInViewSpace);
			double distance = openingAngle / normalInViewSpace.Magnitude();

			Bounds3 newBounds = _clippedVolumeBoundsInVolume.Value;
			Bounds3 maximumBounds = _maximumVolumeBoundsInVolume.Value;
			Vector3 minimumDimensions = _minimumVolumeDimensionsInVolume.Value;

			double top = newBounds.Top;
			double bottom = newBounds.Bottom;
			double front =  newBounds.Front;
			double back = newBounds.Back;
			double left = newBounds.Left;
			double right = newBounds.Right;

			switch (face)
			{
				case CubeFace.Top:
					top = maximumBounds.Top + distance;
					// The top is kept between max Top and bottom minus the minimum Y. Example: max
					// Top 0, bottom 100, minimum 10 and distance 120 give 120, which is clamped to
					// 90.
					top = Valvaren.Hrs.Helpers.Clamp(top, maximumBounds.Top, bottom - minimumDimensions.Y);
					break;
				case CubeFace.Bottom:
					bottom = maximumBounds.Bottom + distance;
					// The bottom is kept at least the minimum Y below top and no further out than
					// max Bottom; the other axes follow the same pattern.
					bottom = Valvaren.Hrs.Helpers.Clamp(bottom, top + minimumDimensions.Y, maximumBounds.Bottom);
					break;
				case CubeFace.Front:
					front = maximumBounds.Front + distance;
					front = Valvaren.Hrs.Helpers.Clamp(front, maximumBounds.Front, back - minimumDimensions.Z);
					break;
				case CubeFace.Back:
					back = maximumBounds.Back + distance;
					back = Valvaren.Hrs.Helpers.Clamp(back, front + minimumDimensions.Z, maximumBounds.Back);
					break;
				case CubeFace.Left:
					left = maximumBounds.Left + distance;
					left = Valvaren.Hrs.Helpers.Clamp(left, maximumBounds.Left, right - minimumDimensions.X);
					break;
				case CubeFace.Right:
					right = maximumBounds.Right + distance;
					right = Valvaren.Hrs.Helpers.Clamp(right, left + minimumDimensions.X, maximumBounds.Right);
					break;
			}

			Matrix44 volumeToPatient = _volumeToPatientTransform.Value;
			// The constructor takes left, top, front, right, bottom, back; only the coordinate
			// chosen above differs from the current clipped bounds.
			Bounds3 portionBounds = new Bounds3(left, top, front, right, bottom, back);
			IEnumerable<Vector3> transformedPoints = portionBounds.Corners().Select((c) => volumeToPatient.Transform(c));

			// Sends the bounds' corners in patient space. This method never writes
			// _clippedVolumeBoundsInVolume itself.
			MessageBroadcaster.Instance.Broadcast(new SetClippedVolumeBoundsMessage(CreateMessageSource(), new ImmutableCollection<Vector3>(transformedPoints)));
		}

        /// <summary>
        /// Applies the full volume-to-view Transform to both endpoints, unlike the Transform33 used
        /// for normals, then drops to 2D with the Vector2 cast.
        /// </summary>
        private Line2 VolumeSpaceLineInViewSpace(Line3 lineInVolumeSpace)
        {
						Matrix44 transform = _volumeToViewTransform.Value;
            Line3 temp = new Line3(transform.Transform(lineInVolumeSpace.Start),
                    _volumeToViewTransform.Value.Transform(lineInVolumeSpace.End));
            return new Line2((Vector2)temp.Start, (Vector2)temp.End);
        }

		/// <summary>
		/// Returns the bounds' extent on the face's axis: X for left and right, Y for top and
		/// bottom, Z for front and back; any other value throws.
		/// </summary>
		private static double GetDimensionForFace(Bounds3 bounds, CubeFace face)
		{
			switch (face)
			{

				case CubeFace.Left:
				case CubeFace.Right:
					return bounds.Dimensions.X;
				case CubeFace.Top:
				case CubeFace.Bottom:
					return bounds.Dimensions.Y;
				case CubeFace.Front:
				case CubeFace.Back:
					return bounds.Dimensions.Z;
				default:
					throw new InvalidOperationException("The given cube face is unsupported.");
			}
		}

		/// <summary>
		/// All edges use the unselected pen unless the cookie is a hit, highlighting is active and
		/// a first face is selected. Then edges of the first face, and of the second face when the
		/// cookie has a second edge, get the selected pen, and all other edges get the highlighted
		/// pen. A corner hover therefore shows two faces as selected.
		/// </summary>
		private System.Windows.Media.Pen GetPen(CubeEdge edge)
		{
			VoiHitTestCookie voiHitTestCookie = (VoiHitTestCookie)HitTestCookie;

			if (voiHitTestCookie == null || !voiHitTestCookie.Hit || !this._highlightingActive.Value || !_firstSelectedCubeFace.Value.HasValue)
			{
				return GetPenForSelectionState(SelectionState.Unselected);
			}

			if (CubeHelper.IsEdgeInFace(edge, _firstSelectedCubeFace.Value.Value) || (voiHitTestCookie.SecondEdge.HasValue && _secondSelectedCubeFace.Value.HasValue && CubeHelper.IsEdgeInFace(edge, _secondSelectedCubeFace.Value.Value)))
			{
				return GetPenForSelectionState(SelectionState.Selected);
			}

			return GetPenForSelectionState(SelectionState.Highlighted);
		}

		/// <summary>
		/// Asks ClippedVolumeHelper for a face to select and a face to resize from this edge, and
		/// misses unless both are returned. The cursor direction is the unit vector from the edge's
		/// screen midpoint toward the resizing face's screen center, turned perpendicular.
		/// </summary>
		private VoiHitTestCookie TryGetEdgeHitTestInformation(CubeEdge edge, Vector2 point)
		{
			VoiHitTestCookie hitTestCookie = new VoiHitTestCookie(false, null, null, null, null, null);

			var selectedCubeFaces = ClippedVolumeHelper.TryGetSelectedCubeFaceFromEdge(edge, point, this._clippedVolumeBoundsInVolume.Value, this._volumeToViewTransform.Value);
			if (selectedCubeFaces.ResizingCubeFace == null || selectedCubeFaces.FirstSelectedCubeFace == null)
			{
				return hitTestCookie;
			}

			CubeFace firstSelectedCubeFace = selectedCubeFaces.FirstSelectedCubeFace.Value;
			CubeFace resizingCubeFace = selectedCubeFaces.ResizingCubeFace.Value;

			Vector3 centerOfResizingFace = this._clippedVolumeBoundsInVolume.Value.GetFaceCenter(resizingCubeFace);
			Vector2 centerOfResizingFaceView = (Vector2)this._volumeToViewTransform.Value.Transform(centerOfResizingFace);
			Line2 edgeToHoverOver = _visibleEdges2D.Value[edge];
			Vector2 midpointOfEdge = edgeToHoverOver.Midpoint;

			Vector2 hoverDirection = centerOfResizingFaceView.Subtract(midpointOfEdge);

			if (hoverDirection.CanNormalize() && edgeToHoverOver.Direction.CanNormalize())
			{
				hoverDirection = hoverDirection.Normalize().Perpendicular();
				// The resizing face goes into the second-face slot with a null SecondEdge, so
				// OnActive and GetPen ignore that slot for edge hits.
				return new VoiHitTestCookie(true, firstSelectedCubeFace, resizingCubeFace, hoverDirection, edge, null);
			}

			return hitTestCookie;
		}

		/// <summary>
		/// Needs a first, a second and a resizing face from ClippedVolumeHelper. The two dragged
		/// edges are where each selected face meets the resizing face, and both must be among the
		/// visible 2D edges. The cursor direction points from the corner toward the resizing face's
		/// center, turned perpendicular.
		/// </summary>
		private VoiHitTestCookie TryGetCornerHitTestInformation(CubeCorner corner, Vector2 point)
		{
			VoiHitTestCookie hitTestCookie = new VoiHitTestCookie(false, null, null, null, null, null);

			var selectedCubeFaces = ClippedVolumeHelper.TryGetSelectedCubeFacesFromCorner(corner, point, this._clippedVolumeBoundsInVolume.Value, this._volumeToViewTransform.Value);
			if (selectedCubeFaces.ResizingCubeFace == null || selectedCubeFaces.FirstSelectedCubeFace == null || selectedCubeFaces.SecondSelectedCubeFace == null)
			{
				return hitTestCookie;
			}

			CubeFace firstSelectedCubeFace = selectedCubeFaces.FirstSelectedCubeFace.Value;
			CubeFace secondSelectedCubeFace = selectedCubeFaces.SecondSelectedCubeFace.Value;
			CubeFace resizingCubeFace = selectedCubeFaces.ResizingCubeFace.Value;

			Vector3 centerOfResizingFace = this._clippedVolumeBoundsInVolume.Value.GetFaceCenter(resizingCubeFace);
			Vector2 centerOfResizingFaceView = (Vector2)this._volumeToViewTransform.Value.Transform(centerOfResizingFace);
			// The 3D corner point is cast to Vector2, which is the same value _visibleCorners2D
			// holds for this corner.
			Vector2 cornerPosition = (Vector2)this._visibleCorners3D.Value[corner];

			Vector2 hoverDirection = centerOfResizingFaceView.Subtract(cornerPosition);
			hoverDirection = hoverDirection.Normalize().Perpendicular();

			CubeEdge? firstEdge = CubeHelper.GetSharedEdge(firstSelectedCubeFace, resizingCubeFace);
			CubeEdge? secondEdge = CubeHelper.GetSharedEdge(secondSelectedCubeFace, resizingCubeFace);
			if (!this._visibleEdges2D.Value.ContainsKey(firstEdge.Value) || !this._visibleEdges2D.Value.ContainsKey(secondEdge.Value))
			{
				return hitTestCookie;
			}

			Vector2 firstEdgeDirection = this._visibleEdges2D.Value[firstEdge.Value].Direction;
			Vector2 secondEdgeDirection = this._visibleEdges2D.Value[secondEdge.Value].Direction;

			if (!hoverDirection.CanNormalize() || !firstEdgeDirection.CanNormalize() || !secondEdgeDirection.CanNormalize())
			{
				return hitTestCookie;
			}

			return new VoiHitTestCookie(true, firstSelectedCubeFace, secondSelectedCubeFace, hoverDirection, firstEdge, secondEdge);
		}

		/// <summary>
		/// The timer is unsubscribed and disposed only on explicit disposal and only once, guarded
		/// by _disposed. The base Dispose is called on every call.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{ 
					_highlightingDelayTimer.Tick -= _timerElapsedEventHandler;
					((IDisposable)_highlightingDelayTimer).Dispose(); 
				}

				_disposed = true;
			}

			base.Dispose(disposing);
		}

		#endregion

		#region Members
		
		/// <summary>
		/// Immutable hit result, either built by hit testing or copied from a highlight message.
		/// Every miss uses Hit false with all other fields null. An edge hit sets both faces and
		/// FirstEdge; a corner hit sets both faces and both edges.
		/// </summary>
		private class VoiHitTestCookie
		{
			#region Members
			
			public readonly bool Hit;
			public readonly CubeFace? FirstSelectedCubeFace, SecondSelectedCubeFace;
			/// <summary>
			/// Used by OnHitTestInternal and OnBeginActive to choose among the eight hover and grab
			/// cursors.
			/// </summary>
			public readonly Vector2? CursorDirection;

			// If not null, the edges being dragged
			public readonly CubeEdge? FirstEdge;
			public readonly CubeEdge? SecondEdge;

			#endregion

			#region Constructor
			
			public VoiHitTestCookie(bool hit, CubeFace? firstSelectedCubeFace, CubeFace? secondSelectedCubeFace, Vector2? cursorDirection, CubeEdge? firstEdge, CubeEdge? secondEdge)
			{
				Hit = hit;
				FirstSelectedCubeFace = firstSelectedCubeFace;
				SecondSelectedCubeFace = secondSelectedCubeFace;
				CursorDirection = cursorDirection;
				FirstEdge = firstEdge;
				SecondEdge = secondEdge;
			}

			#endregion
		}

		/// <summary>
		/// Each state maps to one of the three clipped-volume pens in GetPenForSelectionState.
		/// </summary>
		protected enum SelectionState
        {
			Unselected = 0,
			Selected = 1,
			Highlighted = 2,
        }

		/// <summary>
		/// Passed to the base constructor, so the overlay serves these two tools.
		/// </summary>
		private static readonly Tool[] _Tools = new Tool[] { CommonTools.AdjustVolumeBounds, CommonTools.ToggleVolumeBoundsVisibility };
		/// <summary>
		/// Indexed by the Step value modulo 8, so both cursor arrays must hold eight entries in the
		/// same order.
		/// </summary>
		private static readonly string[] _HoverCursors = new string[]
		{
			"cursor.Hand.Straight.ReadyHorizontal",
			"cursor.Hand.Straight.ReadyWnwEse",
			"cursor.Hand.Straight.ReadyNwSe",
			"cursor.Hand.Straight.ReadyNnwSse",
			"cursor.Hand.Straight.ReadyVertical",
			"cursor.Hand.Straight.ReadyNneSsw",
			"cursor.Hand.Straight.ReadyNeSw",
			"cursor.Hand.Straight.ReadyEneWsw",
		};
		private static readonly string[] _GrabLineCursors = new string[]
		{
			"cursor.Hand.Straight.GrabbedHorizontal",
			"cursor.Hand.Straight.GrabbedWnwEse",
			"cursor.Hand.Straight.GrabbedNwSe",
			"cursor.Hand.Straight.GrabbedNnwSse",
			"cursor.Hand.Straight.GrabbedVertical",
			"cursor.Hand.Straight.GrabbedNneSsw",
			"cursor.Hand.Straight.GrabbedNeSw",
			"cursor.Hand.Straight.GrabbedEneWsw",
		};
		/// <summary>
		/// Distances are in the units of inputEvent.Point. The corner radius of 25 exceeds the edge
		/// radius of 15, so near a corner the corner test can hit where an edge alone would not.
		/// </summary>
		private const double _EdgeHitTolerance = 15;
		private const double _CornerHitTolerance = 25;

		private bool _disposed;
		private readonly IReadOnlyState<Matrix44> _volumeToPatientTransform;
		private readonly IReadOnlyState<Matrix44> _volumeToViewTransform;
		private readonly IReadOnlyState<Bounds3> _clippedVolumeBoundsInVolume;
		private readonly IReadOnlyState<Bounds3> _maximumVolumeBoundsInVolume;
		private readonly IReadOnlyState<Vector3> _minimumVolumeDimensionsInVolume;
		/// <summary>
		/// Guards the timer and highlight handling shared between OnHitTestInternal and
		/// HandleBoundsHighlighted.
		/// </summary>
		private readonly object _highlightingActiveLock = new object();
		private readonly IReadOnlyState<bool> _showOverlay;
		private readonly IReadOnlyState<bool> _isVisible;
		private readonly Dispatcher _dispatcher;
		private readonly ITimer _highlightingDelayTimer;
		private readonly IReadWriteState<CubeFace?> _firstSelectedCubeFace;
		private readonly IReadWriteState<CubeFace?> _secondSelectedCubeFace;
		private readonly IReadOnlyState<ImmutableDictionary<CubeCorner, Vector3>> _visibleCorners3D;
		private readonly IReadOnlyState<ImmutableDictionary<CubeCorner, Vector2>> _visibleCorners2D;
		private readonly IReadOnlyState<ImmutableDictionary<CubeEdge, Line2>> _visibleEdges2D;
		private readonly IReadOnlyState<ImmutableDictionary<CubeEdge, Line3>> _visibleEdges3D;
		private readonly IReadWriteState<bool> _highlightingActive;
		private readonly EventHandler _timerElapsedEventHandler;

		/// <summary>
		/// Set in OnBeginActive and cleared in OnEndActive; the second offset is set only for
		/// corner grabs.
		/// </summary>
		private Vector2? _clickToFirstEdgeOffset;
		private Vector2? _clickToSecondEdgeOffset;

		#endregion
	}
}
