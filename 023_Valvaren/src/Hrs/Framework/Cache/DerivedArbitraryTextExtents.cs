/*
 * Caches the measured size of a text string as a derived state, recomputed from three input
 * states: the text, its font and the object that measures text.
 */
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Presentation;

namespace Valvaren.Hrs.Framework.Cache
{
  /// <summary>
  /// Time consuming computation - computes the bounding region of arbitrary text string
  /// </summary>
  public class DerivedArbitraryTextExtents : SimpleDerivedStateCache<Size2>
  {
    #region Construction / Destruction

    /// <summary>
    /// Construct
    /// </summary>
    public DerivedArbitraryTextExtents(IReadOnlyState<string> text,
                                       IReadOnlyState<FontInfo> fontInfo, 
                                       IReadOnlyState<ITextExtents> textExtents)
    {
      _text        = text;
      _fontInfo    = fontInfo;
      _textExtents = textExtents;
      // Registering all three through AcceptInput makes them named inputs of the base cache, which
      // are the same states DoComputation reads.
      AcceptInput("Text", _text);
      AcceptInput("FontInfo", _fontInfo);
      AcceptInput("TextExtents", _textExtents);
    }

    #endregion

    #region SimpleDerivedStateCache implementations

    /// <summary>
    /// <see cref="SimpleDerivedStateCache{T}.DoComputation" />
    /// </summary>
    protected override Size2 DoComputation()
    {
      // Reads the current value of each input at computation time and passes font and text to the
      // measuring object, whose Size2 becomes the cached result.
      return _textExtents.Value.GetArbitraryTextExtents(_fontInfo.Value, _text.Value);
    }

    #endregion // SimpleDerivedStateCache implementations

    #region Member Variables

    readonly IReadOnlyState<string>                        _text;
    readonly IReadOnlyState<FontInfo>                      _fontInfo;
    readonly IReadOnlyState<ITextExtents>                  _textExtents;

    #endregion // Member Variables
  }
}
