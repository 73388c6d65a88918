/// <summary>
/// Analytics hit kinds, numbered from PAGEVIEW 0 to SCREENVIEW 8.
/// </summary>
public enum GoogleAnalyticsHitType
{
	PAGEVIEW,
	APPVIEW,
	EVENT,
	TRANSACTION,
	ITEM,
	SOCIAL,
	EXCEPTION,
	TIMING,
	SCREENVIEW,

}
