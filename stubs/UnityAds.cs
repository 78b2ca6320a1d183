// Stand-in for Unity Ads: there is no ad network here, so a request is logged and reported as not shown.
using System;

namespace UnityEngine.Advertisements;

public enum ShowResult { Failed }

public class ShowOptions
{
    public Action<ShowResult> resultCallback;
}

public static class Advertisement
{
    public static void Show(string placementId, ShowOptions options)
    {
        Debug.Log("Ad " + placementId + " requested: no ad network");
        options.resultCallback(ShowResult.Failed);
    }
}
