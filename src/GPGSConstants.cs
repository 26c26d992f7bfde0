/**
* @type GPBoardTimeSpan
* @brief Enum with board result time constants.
*/
public enum GPBoardTimeSpan {
	/// <summary>
	/// Values are set explicitly, so reordering members does not change their numbers.
	/// </summary>
	TODAY 	= 0,
	WEEK     = 1,
	ALL_TIME	= 2
};

/**
* @type GPCollectionType
* @brief Enum with leaderboard collection constants.
*/
public enum GPCollectionType {
	GLOBAL		= 0,
	FRIENDS		= 1,
};

/**
* @type GPAchievementState
* @brief Enum with achievement state constants.
*/
public enum GPAchievementState {
	STATE_UNLOCKED	= 0,
	STATE_REVEALED  = 1,
	STATE_HIDDEN	= 2,
};

/**
* @type GPAchievementType
* @brief Enum achievement type constants.
*/
public enum GPAchievementType {
	TYPE_STANDARD	 = 0,
	TYPE_INCREMENTAL = 1,
};
