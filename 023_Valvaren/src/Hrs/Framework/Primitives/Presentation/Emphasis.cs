namespace Valvaren.Hrs.Framework.Primitives.Presentation
{
	/// <summary>
	/// None draws once, OnePass adds emphasis in one pass, TwoPass draws emphasis and normal in
	/// separate passes.
	/// </summary>
	public enum Emphasis
	{
		None, OnePass, TwoPass,
		// The emphasis levels and colours 019's graphics ask for; each is drawn emphasized in one
		// pass.
		Emphasized, Standard, Low, Medium, High, Title, Yellow, Neutral
	}
}
