/// <summary>
/// Exposes a static LoadCLR entry point with an empty body.
/// </summary>
public class Managed
{
    public static void LoadCLR()
    {
    }
}
