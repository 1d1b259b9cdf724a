/*
 * Answers adjacency questions about a cube: which corners and edges bound a face, which faces and
 * corners meet at an edge, and which faces and edges meet at a corner. Six lookup tables are
 * filled once in the static constructor and never replaced, and the public getters simply index
 * them. GetSharedCorner and GetSharedEdge build on those getters to find where two edges or two
 * faces meet, returning null when they do not meet. GetNormal maps each face to an axis-aligned
 * unit vector. The tables describe the same geometry from different sides, so a change to one must
 * be mirrored in the others or the getters will disagree.
 */
using System;
using System.Collections.Generic;

namespace Valvaren.Hrs
{
  /// <summary>
  /// Helper class to deal with translating cube references to 3 space references
  /// </summary>
  public static class CubeHelper
  {
    /// <summary>
    /// Face to its four bounding edges; read only by GetEdgesFromFace, so IsEdgeInFace and
    /// GetSharedEdge never see this table.
    /// </summary>
    private static readonly ImmutableDictionary<CubeFace, ImmutableCollection<CubeEdge>> _FacesToEdgesMap;
    /// <summary>
    /// Face to its four corners; read only by GetCornersFromFace.
    /// </summary>
    private static readonly ImmutableDictionary<CubeFace, ImmutableCollection<CubeCorner>> _FacesToCornersMap;
    /// <summary>
    /// Edge to the two faces that meet along it. Besides GetFacesFromEdge, both IsEdgeInFace and
    /// GetSharedEdge depend on it, and its keys are the set of edges GetSharedEdge searches.
    /// </summary>
    private static readonly ImmutableDictionary<CubeEdge, Pair<CubeFace>> _EdgesToFacesMap;
    /// <summary>
    /// Edge to its two end corners; GetSharedCorner compares these pairs to find a common corner.
    /// </summary>
    private static readonly ImmutableDictionary<CubeEdge, Pair<CubeCorner>> _EdgesToCornersMap;
    /// <summary>
    /// Corner to the three faces meeting there, always in the slot order Top or Bottom, then Left
    /// or Right, then Front or Back.
    /// </summary>
    private static readonly ImmutableDictionary<CubeCorner, Triple<CubeFace>> _CornersToFacesMap;
    /// <summary>
    /// Corner to its three edges, always in the slot order: the Top/Bottom-with-Left/Right edge,
    /// then the Top/Bottom-with-Front/Back edge, then the Left/Right-with-Front/Back edge.
    /// </summary>
    private static readonly ImmutableDictionary<CubeCorner, Triple<CubeEdge>> _CornersToEdgesMap;

    /// <summary>
    /// Runs once before the first member is used, so every getter sees fully built tables. None of
    /// the six initialisers reads another table, so their order here does not matter.
    /// </summary>
    static CubeHelper()
    {
      // Each face lists its corners in order around the face, so every entry shares an edge with
      // the next and the last with the first. On Front, for example, TopLeftFront to
      // BottomLeftFront is the LeftFront edge.
      _FacesToCornersMap = new Dictionary<CubeFace, ImmutableCollection<CubeCorner>>
                           {
                             {
                               CubeFace.Front,
                               new ImmutableCollection<CubeCorner>(new[]
                                                                   {
                                                                     CubeCorner.TopLeftFront,
                                                                     CubeCorner.BottomLeftFront,
                                                                     CubeCorner.BottomRightFront,
                                                                     CubeCorner.TopRightFront
                                                                   })
                               },
                             {
                               CubeFace.Back,
                               new ImmutableCollection<CubeCorner>(new[]
                                                                   {
                                                                     CubeCorner.TopLeftBack,
                                                                     CubeCorner.BottomLeftBack,
                                                                     CubeCorner.BottomRightBack,
                                                                     CubeCorner.TopRightBack
                                                                   })
                               },
                             {
                               CubeFace.Left,
                               new ImmutableCollection<CubeCorner>(new[]
                                                                   {
                                                                     CubeCorner.TopLeftFront,
                                                                     CubeCorner.BottomLeftFront,
                                                                     CubeCorner.BottomLeftBack,
                                                                     CubeCorner.TopLeftBack
                                                                   })
                               },
                             {
                               CubeFace.Right,
                               new ImmutableCollection<CubeCorner>(new[]
                                                                   {
                                                                     CubeCorner.TopRightFront,
                                                                     CubeCorner.BottomRightFront,
                                                                     CubeCorner.BottomRightBack,
                                                                     CubeCorner.TopRightBack
                                                                   })
                               },
                             {
                               CubeFace.Top,
                               new ImmutableCollection<CubeCorner>(new[]
                                                                   {
                                                                     CubeCorner.TopLeftFront,
                                                                     CubeCorner.TopRightFront,
                                                                     CubeCorner.TopRightBack,
                                                                     CubeCorner.TopLeftBack
                                                                   })
                               },
                             {
                               CubeFace.Bottom,
                               new ImmutableCollection<CubeCorner>(new[]
                                                                   {
                                                                     CubeCorner.BottomLeftFront,
                                                                     CubeCorner.BottomRightFront,
                                                                     CubeCorner.BottomRightBack,
                                                                     CubeCorner.BottomLeftBack
                                                                   })
                               }
                           }.ToImmutableDictionary();

      // Edges are again listed in order around each face, each sharing a corner with its
      // neighbour: on Top, TopFront and TopLeft meet at TopLeftFront. Each list must name exactly
      // the edges whose face pair in _EdgesToFacesMap includes that face, because IsEdgeInFace
      // reads only that other table.
      _FacesToEdgesMap = new Dictionary<CubeFace, ImmutableCollection<CubeEdge>>
                         {
                           {
                             CubeFace.Front,
                             new ImmutableCollection<CubeEdge>(new[]
                                                               {
                                                                 CubeEdge.TopFront,
                                                                 CubeEdge.RightFront,
                                                                 CubeEdge.BottomFront,
                                                                 CubeEdge.LeftFront
                                                               })
                             },
                           {
                             CubeFace.Back,
                             new ImmutableCollection<CubeEdge>(new[]
                                                               {
                                                                 CubeEdge.TopBack,
                                                                 CubeEdge.RightBack,
                                                                 CubeEdge.BottomBack,
                                                                 CubeEdge.LeftBack
                                                               })
                             },
                           {
                             CubeFace.Top,
                             new ImmutableCollection<CubeEdge>(new[]
                                                               {
                                                                 CubeEdge.TopFront,
                                                                 CubeEdge.TopLeft,
                                                                 CubeEdge.TopBack,
                                                                 CubeEdge.TopRight
                                                               })
                             },
                           {
                             CubeFace.Bottom,
                             new ImmutableCollection<CubeEdge>(new[]
                                                               {
                                                                 CubeEdge.BottomFront,
                                                                 CubeEdge.BottomRight,
                                                                 CubeEdge.BottomBack,
                                                                 CubeEdge.BottomLeft
                                                               })
                             },
                           {
                             CubeFace.Left,
                             new ImmutableCollection<CubeEdge>(new[]
                                                               {
                                                                 CubeEdge.LeftFront,
                                                                 CubeEdge.BottomLeft,
                                                                 CubeEdge.LeftBack,
                                                                 CubeEdge.TopLeft
                                                               })
                             },
                           {
                             CubeFace.Right,
                             new ImmutableCollection<CubeEdge>(new[]
                                                               {
                                                                 CubeEdge.RightFront,
                                                                 CubeEdge.TopRight,
                                                                 CubeEdge.RightBack,
                                                                 CubeEdge.BottomRight
                                                               })
                             }
                         }.ToImmutableDictionary();

      // Twelve edges, each keyed to its two faces with Top or Bottom first where present,
      // otherwise Left or Right first, and Front or Back second.
      _EdgesToFacesMap = new Dictionary<CubeEdge, Pair<CubeFace>>
                         {
                           { CubeEdge.TopFront, new Pair<CubeFace>(CubeFace.Top, CubeFace.Front) },
                           { CubeEdge.TopBack, new Pair<CubeFace>(CubeFace.Top, CubeFace.Back) },
                           { CubeEdge.TopLeft, new Pair<CubeFace>(CubeFace.Top, CubeFace.Left) },
                           { CubeEdge.TopRight, new Pair<CubeFace>(CubeFace.Top, CubeFace.Right) },
                           { CubeEdge.BottomFront, new Pair<CubeFace>(CubeFace.Bottom, CubeFace.Front) },
                           { CubeEdge.BottomBack, new Pair<CubeFace>(CubeFace.Bottom, CubeFace.Back) },
                           { CubeEdge.BottomLeft, new Pair<CubeFace>(CubeFace.Bottom, CubeFace.Left) },
                           { CubeEdge.BottomRight, new Pair<CubeFace>(CubeFace.Bottom, CubeFace.Right) },
                           { CubeEdge.LeftFront, new Pair<CubeFace>(CubeFace.Left, CubeFace.Front) },
                           { CubeEdge.LeftBack, new Pair<CubeFace>(CubeFace.Left, CubeFace.Back) },
                           { CubeEdge.RightFront, new Pair<CubeFace>(CubeFace.Right, CubeFace.Front) },
                           { CubeEdge.RightBack, new Pair<CubeFace>(CubeFace.Right, CubeFace.Back) },
                         }.ToImmutableDictionary();

      // Each edge's two end corners. No two distinct edges have the same pair, so GetSharedCorner
      // can find at most one common corner between different edges.
      _EdgesToCornersMap = new Dictionary<CubeEdge, Pair<CubeCorner>>
                           {
                             { CubeEdge.TopFront, new Pair<CubeCorner>(CubeCorner.TopLeftFront, CubeCorner.TopRightFront) },
                             { CubeEdge.TopBack, new Pair<CubeCorner>(CubeCorner.TopLeftBack, CubeCorner.TopRightBack) },
                             { CubeEdge.TopLeft, new Pair<CubeCorner>(CubeCorner.TopLeftBack, CubeCorner.TopLeftFront) },
                             { CubeEdge.TopRight, new Pair<CubeCorner>(CubeCorner.TopRightBack, CubeCorner.TopRightFront) },
                             {
                               CubeEdge.BottomFront,
                               new Pair<CubeCorner>(CubeCorner.BottomLeftFront, CubeCorner.BottomRightFront)
                               },
                             {
                               CubeEdge.BottomBack,
                               new Pair<CubeCorner>(CubeCorner.BottomLeftBack, CubeCorner.BottomRightBack)
                               },
                             { CubeEdge.BottomLeft, new Pair<CubeCorner>(CubeCorner.BottomLeftBack, CubeCorner.BottomLeftFront) },
                             {
                               CubeEdge.BottomRight,
                               new Pair<CubeCorner>(CubeCorner.BottomRightBack, CubeCorner.BottomRightFront)
                               },
                             { CubeEdge.LeftFront, new Pair<CubeCorner>(CubeCorner.TopLeftFront, CubeCorner.BottomLeftFront) },
                             { CubeEdge.LeftBack, new Pair<CubeCorner>(CubeCorner.TopLeftBack, CubeCorner.BottomLeftBack) },
                             { CubeEdge.RightFront, new Pair<CubeCorner>(CubeCorner.TopRightFront, CubeCorner.BottomRightFront) },
                             { CubeEdge.RightBack, new Pair<CubeCorner>(CubeCorner.TopRightBack, CubeCorner.BottomRightBack) },
                           }.ToImmutableDictionary();

      // Each of the eight corners lies on exactly one face of each opposite pair, which is what
      // the three slots hold.
      _CornersToFacesMap = new Dictionary<CubeCorner, Triple<CubeFace>>
                           {
                             {
                               CubeCorner.TopLeftFront,
                               new Triple<CubeFace>(CubeFace.Top, CubeFace.Left, CubeFace.Front)
                               },
                             {
                               CubeCorner.TopLeftBack,
                               new Triple<CubeFace>(CubeFace.Top, CubeFace.Left, CubeFace.Back)
                               },
                             {
                               CubeCorner.TopRightFront,
                               new Triple<CubeFace>(CubeFace.Top, CubeFace.Right, CubeFace.Front)
                               },
                             {
                               CubeCorner.TopRightBack,
                               new Triple<CubeFace>(CubeFace.Top, CubeFace.Right, CubeFace.Back)
                               },
                             {
                               CubeCorner.BottomLeftFront,
                               new Triple<CubeFace>(CubeFace.Bottom, CubeFace.Left, CubeFace.Front)
                               },
                             {
                               CubeCorner.BottomLeftBack,
                               new Triple<CubeFace>(CubeFace.Bottom, CubeFace.Left, CubeFace.Back)
                               },
                             {
                               CubeCorner.BottomRightFront,
                               new Triple<CubeFace>(CubeFace.Bottom, CubeFace.Right, CubeFace.Front)
                               },
                             {
                               CubeCorner.BottomRightBack,
                               new Triple<CubeFace>(CubeFace.Bottom, CubeFace.Right, CubeFace.Back)
                               },
                           }.ToImmutableDictionary();

      // Each corner's three edges are exactly the edges that list that corner as an end in
      // _EdgesToCornersMap; for TopLeftFront these are TopLeft, TopFront and LeftFront. Keep the
      // two tables consistent when editing either.
      _CornersToEdgesMap = new Dictionary<CubeCorner, Triple<CubeEdge>>
                           {
                             {
                               CubeCorner.TopLeftFront,
                               new Triple<CubeEdge>(CubeEdge.TopLeft, CubeEdge.TopFront, CubeEdge.LeftFront)
                               },
                             {
                               CubeCorner.TopLeftBack,
                               new Triple<CubeEdge>(CubeEdge.TopLeft, CubeEdge.TopBack, CubeEdge.LeftBack)
                               },
                             {
                               CubeCorner.TopRightFront,
                               new Triple<CubeEdge>(CubeEdge.TopRight, CubeEdge.TopFront, CubeEdge.RightFront)
                               },
                             {
                               CubeCorner.TopRightBack,
                               new Triple<CubeEdge>(CubeEdge.TopRight, CubeEdge.TopBack, CubeEdge.RightBack)
                               },
                             {
                               CubeCorner.BottomLeftFront,
                               new Triple<CubeEdge>(CubeEdge.BottomLeft, CubeEdge.BottomFront, CubeEdge.LeftFront)
                               },
                             {
                               CubeCorner.BottomLeftBack,
                               new Triple<CubeEdge>(CubeEdge.BottomLeft, CubeEdge.BottomBack, CubeEdge.LeftBack)
                               },
                             {
                               CubeCorner.BottomRightFront,
                               new Triple<CubeEdge>(CubeEdge.BottomRight, CubeEdge.BottomFront, CubeEdge.RightFront)
                               },
                             {
                               CubeCorner.BottomRightBack,
                               new Triple<CubeEdge>(CubeEdge.BottomRight, CubeEdge.BottomBack, CubeEdge.RightBack)
                               },
                           }.ToImmutableDictionary();
    }

    /// <summary>
    /// Gets the collection of all the CubeCorners that belong to the specified CubeFace.
    /// </summary>
    /// <param name="face">The cube face.</param>
    /// <returns></returns>
    public static IEnumerable<CubeCorner> GetCornersFromFace(CubeFace face)
    {
      // Plain lookup with no further work; for Top the table holds TopLeftFront, TopRightFront,
      // TopRightBack and TopLeftBack.
      return _FacesToCornersMap[face];
    }

    /// <summary>
    /// Gets the two CubeCorners of the specified CubeEdge.
    /// </summary>
    /// <param name="edge">The cube edge.</param>
    /// <returns></returns>
    public static Pair<CubeCorner> GetCornersFromEdge(CubeEdge edge)
    {
      // For TopFront this is (TopLeftFront, TopRightFront). GetSharedCorner relies on both slots
      // holding different corners.
      return _EdgesToCornersMap[edge];
    }

    /// <summary>
    /// Gets the collection of all the CubeEdges that belong to the specified CubeFace.
    /// </summary>
    /// <param name="face">The cube face.</param>
    /// <returns></returns>
    public static IEnumerable<CubeEdge> GetEdgesFromFace(CubeFace face)
    {
      // For Left the table holds LeftFront, BottomLeft, LeftBack and TopLeft.
      return _FacesToEdgesMap[face];
    }

    /// <summary>
    /// Gets the three CubeEdges that belong to the specified CubeCorner.
    /// </summary>
    /// <param name="corner">The cube corner.</param>
    /// <returns></returns>
    public static Triple<CubeEdge> GetEdgesFromCorner(CubeCorner corner)
    {
      // For BottomRightBack this is (BottomRight, BottomBack, RightBack).
      return _CornersToEdgesMap[corner];
    }

    /// <summary>
    /// Gets the three CubeFaces that belong to the specified CubeCorner.
    /// </summary>
    /// <param name="corner">The cube corner.</param>
    /// <returns></returns>
    public static Triple<CubeFace> GetFacesFromCorner(CubeCorner corner)
    {
      // For TopLeftBack this is (Top, Left, Back).
      return _CornersToFacesMap[corner];
    }

    /// <summary>
    /// Gets the two CubeFaces that belong to the specified CubeEdge.
    /// </summary>
    /// <param name="edge">The cube edge.</param>
    /// <returns></returns>
    public static Pair<CubeFace> GetFacesFromEdge(CubeEdge edge)
    {
      // For LeftBack this is (Left, Back); IsEdgeInFace tests membership against this pair.
      return _EdgesToFacesMap[edge];
    }

    /// <summary>
    /// Gets the nullable CubeCorner shared by the two specified CubeEdges.
    /// </summary>
    /// <param name="edge1">The first cube edge.</param>
    /// <param name="edge2">The second cube edge.</param>
    /// <returns></returns>
    public static CubeCorner? GetSharedCorner(CubeEdge edge1, CubeEdge edge2)
    {
      // An edge shares both of its corners with itself, so passing the same edge twice is treated
      // as having no single shared corner and yields null.
      if(edge1 == edge2)
      {
        return null;
      }
      // Trace TopFront with LeftFront: corners1 = (TopLeftFront, TopRightFront) and corners2 =
      // (TopLeftFront, BottomLeftFront), so the first test matches and TopLeftFront is returned.
      var corners1 = GetCornersFromEdge(edge1);
      var corners2 = GetCornersFromEdge(edge2);
      // Each corner of the first edge is compared with both corners of the second, because the
      // tables do not put a shared corner in a fixed slot.
      if(corners1.First == corners2.First || corners1.First == corners2.Second)
      {
        return corners1.First;
      }
      // TopFront with RightFront reaches this branch: TopRightFront is corners1.Second and
      // corners2.First.
      if(corners1.Second == corners2.First || corners1.Second == corners2.Second)
      {
        return corners1.Second;
      }
      // Parallel or skew edges, such as TopFront and BottomBack, share no corner.
      return null;
    }

    /// <summary>
    /// Gets the nullable CubeEdge shared by the two specified CubeFaces: null for the same face
    /// twice or for opposite faces.
    /// </summary>
    public static CubeEdge? GetSharedEdge(CubeFace face1, CubeFace face2)
    {
      // Scans the twelve keys of the edge-to-faces table. Two distinct faces that are not opposite
      // share exactly one edge, so the first match is the only match and key order does not change
      // the result.
      foreach (CubeEdge edge in _EdgesToFacesMap.Keys)
      {
        // The face1 != face2 test rejects a face paired with itself, which would otherwise match
        // the first edge found on that face. Top with Bottom finds no edge whose pair holds both,
        // so the loop ends and null is returned.
        if (face1 != face2 && IsEdgeInFace(edge, face1) && IsEdgeInFace(edge, face2))
        {
          return edge;
        }
      }
      return null;
    }

    /// <summary>
    /// Determines if the specified CubeEdge belongs to the specified CubeFace.
    /// </summary>
    /// <param name="edge">The cube edge.</param>
    /// <param name="face">The cube face.</param>
    /// <returns>
    /// 	<c>true</c> if the specified edge is in face; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsEdgeInFace(CubeEdge edge, CubeFace face)
    {
      // Only the edge-to-faces table is consulted. For example, TopLeft gives (Top, Left), so the
      // result is true for Top and Left and false for the other four faces.
      var faces = GetFacesFromEdge(edge);
      return faces.First == face || faces.Second == face;
    }

    /// <summary>
    /// Gets the normal (surface perpendicular) pointing outside of the volume from the specified CubeFace.
    /// </summary>
    /// <param name="face">The cube face.</param>
    /// <returns></returns>
    public static Vector3 GetNormal(CubeFace face)
    {
      // Each normal is a unit vector along one axis, and opposite faces get opposite signs. In
      // these axes Front points to negative z, Left to negative x and Top to negative y.
      switch(face)
      {
        case CubeFace.Front:
          return new Vector3(0, 0, -1);
        case CubeFace.Back:
          return new Vector3(0, 0, 1);
        case CubeFace.Left:
          return new Vector3(-1, 0, 0);
        case CubeFace.Right:
          return new Vector3(1, 0, 0);
        case CubeFace.Top:
          return new Vector3(0, -1, 0);
        case CubeFace.Bottom:
          return new Vector3(0, 1, 0);
        // Any value outside the six named faces, such as an out-of-range integer cast to CubeFace,
        // throws instead of returning a vector.
        default:
          throw new ArgumentException("Invalid face", "face");
      }
    }
  }
}
