/*
 * Stand-in of Unity's ad service (UnityEngine.Advertisements), which can't be had here: Show
 * prints that an ad was shown and reports it as watched to the end.
 */
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("ad: " + placementId + " watched (stand-in)");
            showOptions.resultCallback(ShowResult.Finished);
        }
    }
}
