/// <summary>
/// Google Analytics hit types, from PAGEVIEW (0) through SCREENVIEW (8).
/// </summary>
public enum GoogleAnalyticsHitType{
    PAGEVIEW,
    APPVIEW,
    EVENT,
    TRANSACTION,
    ITEM,
    SOCIAL,
    EXCEPTION,
    TIMING,
    SCREENVIEW
}
