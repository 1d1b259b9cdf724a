namespace Valvaren.Hrs.Common.Control.Helpers
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// Helpers used to manipulate the clipped volume.
	/// </summary>
	public static class ClippedVolumeHelper
	{
		/// <summary>
		/// A face counts as visible only when its view normal points toward the viewer by more than
		/// this margin, so faces seen edge-on are treated as hidden.
		/// </summary>
		private const double FaceVisibleTolerance = 0.001;

		/// <summary>
		/// Gets all corners in the cube which are visible in view.
		/// </summary>
		public static IEnumerable<CubeCorner> GetVisibleCorners(Matrix44 volumeToView)
		{
			IEnumerable<CubeFace> faces = GetVisibleFaces(volumeToView);
			// Adjacent visible faces share corners, so Distinct removes the duplicates.
			return faces.SelectMany(face => CubeHelper.GetCornersFromFace(face)).Distinct();
		}

		/// <summary>
		/// Gets all corners in the cube which are visible in view.
		/// </summary>
		public static IDictionary<CubeCorner, Vector3> GetVisibleCornersWithPoints(Bounds3 bounds, Matrix44 volumeToView)
		{
			IDictionary<CubeCorner, Vector3> corners = new Dictionary<CubeCorner, Vector3>();
			foreach (CubeCorner corner in ClippedVolumeHelper.GetVisibleCorners(volumeToView))
			{
				corners[corner] = volumeToView.Transform(bounds.GetCorner(corner));
			}

			return corners;
		}

		/// <summary>
		/// Gets all edges in the cube which are visible in view.
		/// </summary>
		public static IEnumerable<CubeEdge> GetVisibleEdges(Matrix44 volumeToView)
		{
			// Each axis contributes at most one face because opposite faces cannot both pass
			// IsFaceVisible; if neither face on an axis is visible, that axis adds no edges.
			List<CubeEdge> edges = new List<CubeEdge>();

			if (ClippedVolumeHelper.IsFaceVisible(CubeFace.Back, volumeToView))
			{
				edges.Add(CubeEdge.TopFront);
				edges.Add(CubeEdge.BottomFront);
				edges.Add(CubeEdge.LeftFront);
				edges.Add(CubeEdge.RightFront);
			}
			else if (ClippedVolumeHelper.IsFaceVisible(CubeFace.Front, volumeToView))
			{
				edges.Add(CubeEdge.TopBack);
				edges.Add(CubeEdge.BottomBack);
				edges.Add(CubeEdge.LeftBack);
				edges.Add(CubeEdge.RightBack);
			}

			if (ClippedVolumeHelper.IsFaceVisible(CubeFace.Left, volumeToView))
			{
				edges.Add(CubeEdge.TopFront);
				edges.Add(CubeEdge.TopBack);
				edges.Add(CubeEdge.TopLeft);
				edges.Add(CubeEdge.TopRight);
			}
			else if (ClippedVolumeHelper.IsFaceVisible(CubeFace.Right, volumeToView))
			{
				edges.Add(CubeEdge.BottomFront);
				edges.Add(CubeEdge.BottomBack);
				edges.Add(CubeEdge.BottomLeft);
				edges.Add(CubeEdge.BottomRight);
			}

			if (ClippedVolumeHelper.IsFaceVisible(CubeFace.Top, volumeToView))
			{
				edges.Add(CubeEdge.TopLeft);
				edges.Add(CubeEdge.BottomLeft);
				edges.Add(CubeEdge.LeftFront);
				edges.Add(CubeEdge.LeftBack);
			}
			else if (ClippedVolumeHelper.IsFaceVisible(CubeFace.Bottom, volumeToView))
			{
				edges.Add(CubeEdge.TopRight);
				edges.Add(CubeEdge.BottomRight);
				edges.Add(CubeEdge.RightFront);
				edges.Add(CubeEdge.RightBack);
			}

			// Edges shared by two visible faces are added twice, so duplicates are removed here.
			return edges.Distinct();
		}

		/// <summary>
		/// Gets all edges in the cube which are visible in view.
		/// </summary>
		public static IDictionary<CubeEdge, Line3> GetVisibleEdgesWithLines(Bounds3 bounds, Matrix44 volumeToView)
		{
			IEnumerable<CubeEdge> edges = ClippedVolumeHelper.GetVisibleEdges(volumeToView);
			IDictionary<CubeEdge, Line3> lines = new Dictionary<CubeEdge, Line3>();
			foreach (CubeEdge edge in edges)
			{
				Line3 line = bounds.GetEdge(edge);
				// Dictionary.Add is safe here only because GetVisibleEdges already returned
				// distinct edges.
				lines.Add(edge, new Line3(volumeToView.Transform(line.Start), volumeToView.Transform(line.End)));
			}

			return lines;
		}

		/// <summary>
		/// Gets all faces in the cube which are visible in the view.
		/// </summary>
		public static IEnumerable<CubeFace> GetVisibleFaces(Matrix44 volumeToView)
		{
			CubeFace[] faces = (CubeFace[])Enum.GetValues(typeof(CubeFace));
			return faces.Where(face => ClippedVolumeHelper.IsFaceVisible(face, volumeToView));
		}

		/// <summary>
		/// Gets the selected faces from the specified edge given the selected point.
		/// </summary>
		public static SelectedCubeFaces TryGetSelectedCubeFaceFromEdge(CubeEdge edge, Vector2 point, Bounds3 bounds, Matrix44 volumeToView)
		{
			// The first selected face is the one whose neighbour across the edge is hidden; only
			// when both neighbours are visible does the point decide.
			Pair<CubeFace> faces = CubeHelper.GetFacesFromEdge(edge);

			// Verify that faces are visible to avoid faces that aren't presenting.
			if (!ClippedVolumeHelper.IsFaceSelectable(faces.First, edge, volumeToView))
				return new SelectedCubeFaces(first: faces.First, second: faces.Second);

			if (!ClippedVolumeHelper.IsFaceSelectable(faces.Second, edge, volumeToView))
				return new SelectedCubeFaces(first: faces.Second, second: faces.First);

			// If one of the faces are not visible, return the visible face.
			if (!ClippedVolumeHelper.IsFaceVisible(faces.First, volumeToView))
				return new SelectedCubeFaces(first: faces.Second, second: faces.First);

			if (!ClippedVolumeHelper.IsFaceVisible(faces.Second, volumeToView))
				return new SelectedCubeFaces(first: faces.First, second: faces.Second);

			// With both faces visible, determine which one the point is in.
			if (ClippedVolumeHelper.IsPointInFace(faces.First, point, bounds, volumeToView) && ClippedVolumeHelper.IsFaceVisible(faces.First, volumeToView))
				return new SelectedCubeFaces(first: faces.First, second: faces.Second);

			if (ClippedVolumeHelper.IsPointInFace(faces.Second, point, bounds, volumeToView) && ClippedVolumeHelper.IsFaceVisible(faces.Second, volumeToView))
				return new SelectedCubeFaces(first: faces.Second, second: faces.First);

			// With both faces visible and the point in neither, an empty selection is returned.
			return new SelectedCubeFaces();
		}

		/// <summary>
		/// Gets the selected top and primary facesfrom the specified corner given the selected point.
		/// </summary>
		public static SelectedCubeFaces TryGetSelectedCubeFacesFromCorner(CubeCorner corner, Vector2 point, Bounds3 bounds, Matrix44 volumeToView)
		{
			// Initialize to default values in case a value is never set.
			CubeFace? first = null;
			CubeFace? second = null;
			CubeFace? top = null;

			// First check to see if the three faces are partially visible, otherwise there's no point in trying to influence any faces.
			Triple<CubeFace> faces = CubeHelper.GetFacesFromCorner(corner);

			// Organize corners into visible and hidden faces.
			List<CubeFace> visibleFaces = new List<CubeFace>();
			List<CubeFace> hiddenFaces = new List<CubeFace>();
			foreach (CubeFace face in faces)
			{
				if (ClippedVolumeHelper.IsFaceVisible(face, volumeToView))
					visibleFaces.Add(face);
				else
					hiddenFaces.Add(face);
			}

			switch (visibleFaces.Count)
			{
				// One visible face leaves two hidden ones; the first hidden becomes top and the
				// second becomes the secondary face.
				case 1: // Only one face visible, return that one and the other
					{
						// Only on visible face, choose that one and the other hidden face.
						first = visibleFaces[0];
						top = hiddenFaces[0];
						second = hiddenFaces[1];
						break;
					}
				case 2: // Two faces visible, determine which one we are in, or as close to being in.
					{
						// Faces meeting at one corner normally share an edge; an empty selection
						// guards the case where none is found.
						CubeEdge? sharedEdgeR = CubeHelper.GetSharedEdge(visibleFaces[0], visibleFaces[1]);
						if (sharedEdgeR == null)
							return new SelectedCubeFaces();

						CubeEdge sharedEdge = sharedEdgeR.Value;
						Triple<CubeEdge> edges = CubeHelper.GetEdgesFromCorner(corner);
						List<CubeEdge> unsharedEdges = new List<CubeEdge>(edges);
						unsharedEdges.Remove(sharedEdge);

						Line3 line3 = bounds.GetEdge(sharedEdge);
						Line2 sharedLine = new Line2((Vector2)volumeToView.Transform(line3.Start), (Vector2)volumeToView.Transform(line3.End));
						Vector3 corner3D = bounds.GetCorner(corner);

						// Make sure the direction is with the corner in Start vs End
						if (corner3D.Equals(line3.Start))
							sharedLine = new Line2(sharedLine.End, sharedLine.Start);

						Line3 toIgnore = bounds.GetEdge(unsharedEdges[0]);
						Vector2 toIgnore2D = (Vector2)volumeToView.Transform(toIgnore.Midpoint);

						// The ideal direction points from the midpoint of the first unshared edge
						// to the shared line; its dot product with the click's direction tells
						// which side of the shared edge was clicked.
						Vector2 idealClickDirection = sharedLine.ClosestPointOnLineToPoint(toIgnore2D, isFinite: false) - toIgnore2D;
						// A zero-length direction, when that midpoint projects onto the shared
						// line, leaves no side to compare against.
						if (!idealClickDirection.CanNormalize())
							return new SelectedCubeFaces();

						Vector2 actualClickDirection = sharedLine.ClosestPointOnLineToPoint(point, isFinite: false) - point;

						// Which face does the user want
						double value = idealClickDirection.DotProduct(actualClickDirection);

						// A value of exactly zero, a click on the shared line, is treated as the
						// front side.
						if (value >= 0)
						{
							// Front Face
							if (CubeHelper.IsEdgeInFace(unsharedEdges[0], visibleFaces[0]))
							{
								first = visibleFaces[0];
								second = visibleFaces[1];
							}
							else
							{
								first = visibleFaces[1];
								second = visibleFaces[0];
							}
						}
						else
						// Back Face
						if (CubeHelper.IsEdgeInFace(unsharedEdges[1], visibleFaces[1]))
						{
							first = visibleFaces[1];
							second = visibleFaces[0];
						}
						else
						{
							first = visibleFaces[0];
							second = visibleFaces[1];
						}
						
						top = hiddenFaces[0];

						break;
					}
				// The faces are tested in order, so where projected faces overlap the earlier face
				// wins; a point in none leaves all three null.
				case 3:// Three faces visible, make sure the point is in one of them.
					{
						if (ClippedVolumeHelper.IsPointInFace(faces.First, point, bounds, volumeToView))
						{
							top = faces.Second;
							first = faces.First;
							second = faces.Third;
						}
						else if (ClippedVolumeHelper.IsPointInFace(faces.Second, point, bounds, volumeToView))
						{
							top = faces.First;
							first = faces.Second;
							second = faces.Third;
						}
						else if (ClippedVolumeHelper.IsPointInFace(faces.Third, point, bounds, volumeToView))
						{
							top = faces.First;
							first = faces.Third;
							second = faces.Second;
						}

						break;
					}
				default:
					{
						return new SelectedCubeFaces();
					}
			}

			return new SelectedCubeFaces(first, top, second);
		}

		/// <summary>
		/// Returns whether the face is visible or not.
		/// </summary>
		public static bool IsFaceVisible(CubeFace face, Matrix44 volumeToView)
		{
			// The view Z of the normal is negated, so a face counts as visible when its normal has
			// a negative view Z.
			return -GetFaceNormalInView(face, volumeToView).Z > ClippedVolumeHelper.FaceVisibleTolerance;
		}

		/// <summary>
		/// Detects whether the 2D point lies in the face of the 3D volume.
		/// </summary>
		public static bool IsPointInFace(CubeFace face, Vector2 point, Bounds3 bounds, Matrix44 volumeToView)
		{
			// Corners are projected by dropping Z after the transform, so the polygon is the
			// face's outline on screen.
			IEnumerable<Vector2> corners = CubeHelper.GetCornersFromFace(face).Select(corner3D => (Vector2)volumeToView.Transform(bounds.GetCorner(corner3D)));
			Polygon screen2D = new Polygon(corners);
			return screen2D.Contains(point);
		}

		/// <summary>
		/// Returns the normal of the specified cube face given the transformation of the volume in view.
		/// </summary>
		private static Vector3 GetFaceNormalInView(CubeFace face, Matrix44 volumeToView)
		{
			// The plane passes through the origin because only the transformed normal is used; its
			// position does not matter.
			Plane plane = new Plane(CubeHelper.GetNormal(face), new Vector3(0, 0, 0));
			plane = volumeToView.Transform(plane);
			return plane.Normal;
		}

		/// <summary>
		/// Returns whether the other face selected via an edge is visible so we can select it, or if the other face has been selcted and required handling as if that had originally been the face selected.
		/// </summary>
		private static bool IsFaceSelectable(CubeFace selectedFace, CubeEdge edge, Matrix44 volumeToView)
		{
			Pair<CubeFace> faces = CubeHelper.GetFacesFromEdge(edge);
			CubeFace toCheck;

			// A face not on the edge returns false, which the caller treats like a hidden
			// neighbour.
			if (selectedFace == faces.First)
			{
				toCheck = faces.Second;
			}
			else if (selectedFace == faces.Second)
			{
				toCheck = faces.First;
			}
			else
			{
				return false;
			}

			return ClippedVolumeHelper.IsFaceVisible(toCheck, volumeToView);
		}
	}
}
