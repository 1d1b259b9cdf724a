using System.Linq;
using Valvaren.Hrs.Framework.Model.Presentation;
using Valvaren.Hrs.Framework.Primitives.Presentation;

namespace Valvaren.Hrs.Framework.Presentation
{
	/// <summary>
	/// Measures text so layout can match what IDrawContext draws.
	/// </summary>
	public interface ITextExtents
	{
		/// <summary>
		/// Extents from the top-left of the FontSize.Height position
		/// </summary>
		Size2 GetArbitraryTextExtents(FontInfo fontInfo, string text);
		/// <summary>
		/// Arbitrary text multi-ranges called by output devices to come up with character bounds
		/// </summary>
		Bounds2[] GetCharacterRangeExtents(FontInfo fontInfo, string text, IntegerRange[] ranges);
	}
}
