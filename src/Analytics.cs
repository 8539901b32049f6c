using Parse;

/// <summary>
/// Events tracked through Parse analytics.
/// </summary>
public class Analytics
{
    public static void NewCardSignupClicks()
    {
        ParseAnalytics.TrackEventAsync("NewCardSignupClicks");
    }
}
