// Stand-in for the ad network's more-apps panel (MoreAppsHandler): never shown here; hiding is recorded.
public class MoreAppsHandler {
	public static readonly MoreAppsHandler Instance = new MoreAppsHandler();
	public static int HideCount;

	public void HideMoreApp() { HideCount++; }
}
