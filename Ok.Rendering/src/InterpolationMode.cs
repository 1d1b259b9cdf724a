/*
 * Names four interpolation modes whose explicit values 0 to 3 don't depend on declaration order.
 */
namespace Ok.Rendering
{
    public enum InterpolationMode
    {
        TriCubic = 3,

        TriLinear = 2,

        BiCubic = 1,

        BiLinear = 0,
    }
}
