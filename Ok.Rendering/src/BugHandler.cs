/*
 * Declares a sealed class whose private constructor blocks outside instantiation.
 */
namespace Ok.Rendering
{
  internal sealed partial class BugHandler
  {
    private BugHandler()
    {
    }
  }
}
