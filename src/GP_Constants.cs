/// <summary>
/// Declares integer codes for game services: activity results, achievement state and type,
/// leaderboard time span and scope, connection state, game request types, log levels and app-state
/// status codes.
/// </summary>
public enum GP_GamesActivityResultCodes : int
{	
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1,	
	/// <summary>
	/// Service-specific codes start at 10001, well above RESULT_FIRST_USER, so they cannot collide
	/// with the three standard activity codes.
	/// </summary>
	RESULT_RECONNECT_REQUIRED = 10001,
	RESULT_SIGN_IN_FAILED = 10002,
	RESULT_LICENSE_FAILED = 10003,
	RESULT_APP_MISCONFIGURED = 10004,
	RESULT_LEFT_ROOM = 10005,
	RESULT_NETWORK_FAILURE = 10006,
	RESULT_SEND_REQUEST_FAILED = 10007,
	RESULT_INVALID_ROOM = 10008,
}

public enum GPAchievementState{  
	STATE_UNLOCKED = 0, 
	STATE_REVEALED = 1, 
	STATE_HIDDEN = 2
}

public enum GPAchievementType{  
	
	TYPE_STANDARD = 0, 
	TYPE_INCREMENTAL = 1
}

public enum GPBoardTimeSpan{	
	/// <summary>
	/// Same values as GK_TimeSpan, so an int cast between the two keeps its meaning.
	/// </summary>
	ALL_TIME = 2, 
	WEEK = 1, 
	TODAY = 0
}

public enum GPCollectionType{ 
	GLOBAL = 0, 
	FRIENDS = 1
}

public enum GPConnectionState {
	STATE_UNCONFIGURED = 0,
	STATE_DISCONNECTED = 1,
	STATE_CONNECTING = 2,
	STATE_CONNECTED = 3
}

public enum GPGameRequestType
{
	TYPE_GIFT = 1,
	TYPE_WISH = 2
}

public enum GPLogLevel
{
	VERBOSE = 0,
	INFO, 
	WARNING,
	ERROR
}

public enum GP_AppStateStatusCodes {
	
	STATUS_OK = 0, 
	STATUS_INTERNAL_ERROR = 1, 
	STATUS_CLIENT_RECONNECT_REQUIRED = 2, 
	STATUS_NETWORK_ERROR_STALE_DATA = 3, 
	STATUS_NETWORK_ERROR_NO_DATA = 4, 
	STATUS_NETWORK_ERROR_OPERATION_DEFERRED = 5, 
	STATUS_NETWORK_ERROR_OPERATION_FAILED = 6, 
	STATUS_DEVELOPER_ERROR = 7, 
	/// <summary>
	/// The codes are not contiguous: after 7 they jump to 14 and 15, then to 2000 and up, so a
	/// range check cannot validate them.
	/// </summary>
	STATUS_INTERRUPTED = 14, 
	STATUS_TIMEOUT = 15, 
	STATUS_WRITE_OUT_OF_DATE_VERSION = 2000, 
	STATUS_WRITE_SIZE_EXCEEDED = 2001, 
	STATUS_STATE_KEY_NOT_FOUND = 2002, 
	STATUS_STATE_KEY_LIMIT_EXCEEDED = 2003
}
