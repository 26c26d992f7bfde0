using UnityEngine;

#if (UNITY_ANDROID || UNITY_EDITOR)
public enum GADBannerSize : int {
	BANNER = 1,
	SMART_BANNER = 2,
	FULL_BANNER = 3,
	LEADERBOARD = 4,
	MEDIUM_RECTANGLE = 5,
};
#endif
