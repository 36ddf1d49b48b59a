/// <summary>
/// Declares banner sizes and in-app purchase resolution codes, plus a listener interface for list
/// reloads.
/// </summary>
public enum GADBannerSize {
	BANNER = 1,
	SMART_BANNER,
	FULL_BANNER,
	LEADERBOARD,
	MEDIUM_RECTANGLE
}

public enum GADInAppResolution {
	RESOLUTION_SUCCESS = 0,
	RESOLUTION_FAILURE = 1,
	RESOLUTION_INVALID_PRODUCT = 2,
	RESOLUTION_CANCELLED = 3
}

public interface DynamicListListenerInterface {
	void OnReloadContent(int id);
}
