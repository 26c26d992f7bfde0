using UnityEngine;

#if UNITY_ANDROID
public enum AdroidActivityResultCodes : int {
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1,
}
#endif
