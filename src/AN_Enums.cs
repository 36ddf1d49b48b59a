/// <summary>
/// Declares enums with fixed integer values for Android-side options and results: activity result
/// codes, license check results, camera capture and image formats, in-app product types, +1 button
/// styles, social event and provider kinds, dialog results and months.
/// </summary>
public enum AdroidActivityResultCodes : int
{
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1
}

public enum AN_Bool  {
	/// <summary>
	/// Yes is 0 and No is 1, the reverse of the usual true-is-1 convention, so convert by name and
	/// never cast a bool-derived int directly.
	/// </summary>
	Yes = 0,
	No = 1
}

public enum AN_CameraCaptureType
{
	Thumbnail = 0,
	FullSizePhoto
}

public enum AndroidCameraImageFormat
{
	JPG = 0,
	PNG
}

public enum AN_InAppType : int
{
	Consumable,
	NonConsumable,
	Subscription
}

public enum AN_LicenseRequestResult : int
{
	RESULT_LICENSED = 0,
	RESULT_RETRY = 1,
	RESULT_NOT_LICENSED = 2,
	ERROR_CHECK_IN_PROGRESS = 3,
	ERROR_INVALID_PACKAGE_NAME = 4,
	ERROR_INVALID_PUBLIC_KEY = 5,
	ERROR_MISSING_PERMISSION = 6,
	ERROR_NON_MATCHING_UID = 7,
	ERROR_NOT_MARKET_MANAGED = 8,
	ERROR_UNKNOWN = 9
}

public enum AN_PlusBtnAnnotation : int
{
	ANNOTATION_NONE = 0,
	ANNOTATION_BUBBLE = 1,
	ANNOTATION_INLINE = 2
}

public enum AN_PlusBtnSize : int
{
	SIZE_SMALL = 0,
	SIZE_MEDIUM = 1,
	SIZE_TALL = 2,
	SIZE_STANDARD = 3
}

public enum AN_SoomlaEventType {
	
	SOOMLA_EVENT_STARTED= 1,
	SOOMLA_EVENT_FINISHED= 2,
	SOOMLA_EVENT_CNACELED= 3,
	SOOMLA_EVENT_FAILED = 4
}

public enum AN_SoomlaSocialProvider {
	
	FACEBOOK = 1,
	TWITTER = 2,
	GOOGLE = 3,
	INSTAGRAM = 4
}

public enum AndroidDialogResult : int
{
	YES = 0,
	NO,
	RATED,
	REMIND,
	DECLINED,
	CLOSED
}

public enum AndroidMonth
{
	/// <summary>
	/// JANUARY is 0, so a month numbered 1 to 12 must be reduced by one before casting, e.g. 3
	/// becomes 2, which is MARCH.
	/// </summary>
	JANUARY,
	FEBRUARY,
	MARCH,
	APRIL,
	MAY,
	JUNE,
	JULY,
	AUGUST,
	SEPTEMBER,
	OCTOBER,
	NOVEMBER,
	DECEMBER
}
