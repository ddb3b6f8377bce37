/// <summary>
/// The version the About page shows and the run counters and analytics use.
/// </summary>
public static class AppVersion {
	public const string Version = "1.0.0";
}
