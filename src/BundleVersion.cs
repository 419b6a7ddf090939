/// <summary>
/// Holds the version string that the login screen shows as its bundle version label.
/// </summary>
public static class BundleVersion
{
	public static readonly string version = "1.0.0";
}
