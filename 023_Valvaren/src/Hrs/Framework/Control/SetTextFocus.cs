/*
 * Callback that sets or clears text focus, as its bool says.
 */
namespace Valvaren.Hrs.Framework.Control
{
	public delegate void SetTextFocus(bool focus);
}
