/*
 * Draws every primitive of a draw list into a draw context, either in one pass or, when the list
 * asks for two passes with emphasis, as an emphasis-only pass followed by a normal pass. The
 * static Name is set to the list's name before drawing and reset to empty after.
 */
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Presentation
{
    public static class DrawListProcessor
    {
        #region Name

        /// <summary>
        /// Gets the name.
        /// </summary>
        public static string Name
        {
            get { return _Name; }
            private set { _Name = value; }
        }
        private static string _Name = "";

        #endregion


        public static void Draw(IDrawList drawList, IDrawContext drawContext)
        {
            PreconditionHelper.CheckNotNull(drawList, "drawList");
            PreconditionHelper.CheckNotNull(drawContext, "drawContext");

            Name = drawList.Name;

            bool useEmphasize = drawList.Emphasize;

            // Example: with TwoPasses and Emphasize both true, pass one runs with emphasize on and
            // normal off, then pass two with emphasize off and normal on. With TwoPasses false and
            // Emphasize true, there is one pass with both modes on.
            if (drawList.TwoPasses)
            {
                if (useEmphasize)
                {
                    drawContext.EmphasizeDrawMode = true;
                    drawContext.NormalDrawMode = false;

                    foreach (var drawingPrimitive in drawList)
                    {
                        drawingPrimitive.Draw(drawContext);
                    }

                    useEmphasize = false;
                }
            }

            drawContext.EmphasizeDrawMode = useEmphasize;
            drawContext.NormalDrawMode = true;

            foreach (var drawingPrimitive in drawList)
            {
                drawingPrimitive.Draw(drawContext);
            }

            Name = "";
        }

    }
}
