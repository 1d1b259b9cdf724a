/*
 * Immutable message that describes the highlight state of the clipped volume bounds. It holds
 * highlight and hit flags, up to two selected cube faces, up to two cube edges and an optional
 * cursor direction.
 */
using System;

using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
   public class HighlightClippedVolumeBoundsMessage : IMainMessage
   {
      public MessageSource Source { get; private set; }
      public bool Highlighted { get; private set; }
      public bool Hit { get; private set; }
      public CubeFace? FirstSelectedCubeFace { get; private set; }
      public CubeFace? SecondSelectedCubeFace { get; private set; }
      public Vector2? CursorDirection { get; private set; }
      public CubeEdge? FirstEdge { get; private set; }
      public CubeEdge? SecondEdge { get; private set; }

      public HighlightClippedVolumeBoundsMessage(MessageSource source, bool highlighted, bool hit, CubeFace? firstSelectedCubeFace, CubeFace? secondSelectedCubeFace, 
         Vector2? cursorDirection, CubeEdge? firstEdge, CubeEdge? secondEdge)
      {
         // Only the source is checked. Each nullable value may be null independently of the flags,
         // so receivers must handle any combination, including Hit true with no faces or edges.
         if (source == null) { throw new ArgumentNullException("source"); }

         Source = source;
         Highlighted = highlighted;
         Hit = hit;
         FirstSelectedCubeFace = firstSelectedCubeFace;
         SecondSelectedCubeFace = secondSelectedCubeFace;
         CursorDirection = cursorDirection;
         FirstEdge = firstEdge;
         SecondEdge = secondEdge;
      }
   }
}
