/*
 * A named list of drawing primitives carrying an Emphasis value, from which two flags are derived:
 * Emphasize for any value other than None, and TwoPasses only for TwoPass.
 */
using System.Collections.Generic;

namespace Valvaren.Hrs.Framework.Primitives.Presentation
{
    public class DrawList : List<IDrawingPrimitive>, IDrawList
    {
        #region fields

        private readonly string _name;
        private readonly Emphasis _emphasis;

        #endregion

        public DrawList(string name, Emphasis emphasis)
        {
            _name = name;
            _emphasis = emphasis;
        }

        #region properties

        public string Name { get { return _name; } }
        public bool Emphasize { get { return _emphasis != Emphasis.None; } }
        public bool TwoPasses { get { return _emphasis == Emphasis.TwoPass; } }

        #endregion
    }
}
