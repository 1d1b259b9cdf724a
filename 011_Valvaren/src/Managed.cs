/// <summary>
/// Declares a static, parameterless LoadCLR method whose body is empty, so calling it has no
/// effect.
/// </summary>
public class Managed
{
    public static void LoadCLR()
    {
    }
}
