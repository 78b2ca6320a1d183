// Stand-in for the GameAnalytics SDK: there is no analytics service here, so an event is written to the log.
namespace GameAnalyticsSDK;

public static class GameAnalytics
{
    public static void NewDesignEvent(string eventName)
    {
        UnityEngine.Debug.Log("Design event: " + eventName);
    }
}
