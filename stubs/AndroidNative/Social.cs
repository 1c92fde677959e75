// Stand-in for the Android plug-in's analytics and share-sheet services (no analytics server or
// share sheet here): each call is kept and logged.
using System.Collections.Generic;
using UnityEngine;

public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics>
{
    public bool isTracking;
    public string trackerID;
    public readonly List<string> views = new List<string>();
    public readonly List<string> events = new List<string>();

    public void StartTracking() { isTracking = true; Debug.Log("Analytics: tracking started"); }

    public void SetTrackerID(string id) { trackerID = id; Debug.Log("Analytics: tracker " + id); }

    public void SendView(string screen) { views.Add(screen); Debug.Log("Analytics: view " + screen); }

    public void SendEvent(string category, string action, string label)
    {
        events.Add(category + "/" + action + "/" + label);
        Debug.Log("Analytics: event " + category + "/" + action + "/" + label);
    }
}

public static class AndroidSocialGate
{
    public static void StartShareIntent(string caption, string message, Texture2D image, string packageName)
    {
        // Only logs. No share sheet opens.
        Debug.Log("Share: [" + caption + "] " + message + " (" + image.width + "x" + image.height + " screenshot, app '" + packageName + "')");
    }
}
