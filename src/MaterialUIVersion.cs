/// <summary>
/// Material UI version text, held as a compile-time constant string.
/// </summary>
public static class MaterialUIVersion
{
	public const string currentVersion = "0.2.61";
}
