namespace Valvaren.Hrs.Framework.Primitives.Presentation
{
	/// <summary>
	/// None draws once, OnePass adds emphasis in one pass, TwoPass draws emphasis and normal in
	/// separate passes.
	/// </summary>
	public enum Emphasis
	{
		None, OnePass, TwoPass
	}
}
