using UnityEngine;
using System.Collections.Generic;

/*  
    call the TrackEvents whenever you want to create an analytics event!
*/

public class MINEVELAnalyticsLayer : MonoBehaviour 
{
    public static void TrackEvent(string eventName)
    {
        // Every tracking call returns early unless DaltavikAPI.SP and its instance both exist. Events
        // raised before that setup are dropped.
        if (DaltavikAPI.SP == null || DaltavikAPI.SP.instance == null) return;
    }

    public static void TrackTimedEvent(string eventName)
    {
        if (DaltavikAPI.SP == null || DaltavikAPI.SP.instance == null) return;
    }
 
    public static void EndTimedEvent(string eventName)
    {
        if (DaltavikAPI.SP == null || DaltavikAPI.SP.instance == null) return;
    }

    public static void TrackEvent(string eventName, Dictionary<string, string> param)
    {
        if (DaltavikAPI.SP == null || DaltavikAPI.SP.instance == null) return;
    }
    public static void TrackEvent(string eventName, string action, string value)
    {
        if (DaltavikAPI.SP == null || DaltavikAPI.SP.instance == null) return;
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add(action, value);
    }

    /// <summary>
    /// Runs once per instance, so a duplicate instance would log the launch again.
    /// </summary>
    void Awake()
    {
        TrackEvent("App_lauched");      
    }

    void OnApplicationPause(bool paused)
    {
        // A pause of true is the app going to the background, and false is the app returning.
        if(paused)
            TrackEvent("App_willEnterBackground");
        else
            TrackEvent("App_willEnterForground");
    }
}
