/*
 * Keeps one persistent MINEVELChartboost instance and offers a static ad poll by menu location.
 * PollChartBoost returns false on every path, logging why when a tutorial is running or an
 * ad-removal purchase exists; the interstitial and more-apps event methods only write their
 * argument to the debug log.
 */
using UnityEngine;

/*  

Use PollChartBoost with the location that corresponds with the places you want to promote something 

*/
public class MINEVELChartboost : MonoBehaviour {

    /// <summary>
    /// Numbered from 0, so BeginGame is 1 and FinishScreen is 2.
    /// </summary>
    public enum ChartBoostLocation
    {
        MainMenu = 0,
        BeginGame,
        FinishScreen,
    }

    public static MINEVELChartboost SP;
    public static bool disabledChartboost= false;

    public static int minutesInBetweenCB = 4;
    public static int minutesForFirstCB = 2;

    void Awake()
    {
        // A second instance, for example from reloading the scene that holds it, destroys its
        // whole GameObject so SP stays the first one.
        if (SP != null && SP != this)
        {
            Debug.Log("Kill MINEVELChartboost");
            Destroy(this.gameObject);
            return;
        }
        SP = this;
        // Passing the component makes Unity keep its root GameObject across scene loads.
        DontDestroyOnLoad(this);
    }

    public static bool PollChartBoost(ChartBoostLocation location)
    {
        // Checked first, so a disabled flag returns false without any log.
        if (disabledChartboost)
            return false;

        if(Tutorial.DoingTutorial())
        {
            Debug.Log("No PollChartboost because we do the tut");
            return false;
        }

        if (M2HIAP.hasBoughtAdRemove)
        {
            Debug.Log("No PollChartboost because we bought adremove");
            return false;
        }

        return false;
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void didFailToLoadInterstitialEvent( string location )
    {
        Debug.Log(  "chartboost didFailToLoadInterstitialEvent: " + location );
    }


    void didDismissInterstitialEvent( string location )
    {
        Debug.Log( "chartboost didDismissInterstitialEvent: " + location );
    }


    void didCloseInterstitialEvent( string location )
    {
        Debug.Log( "chartboost didCloseInterstitialEvent: " + location );
    }


    void didClickInterstitialEvent( string location )
    {
        Debug.Log( " chartboost didClickInterstitialEvent: " + location );
    }


    void didCacheInterstitialEvent( string location )
    {
        Debug.Log( "chartboost didCacheInterstitialEvent: " + location );
    }

    void didFailToLoadMoreAppsEvent()
    {
        Debug.Log("chartboost didFailToLoadMoreAppsEvent");
    }

    void didFinishMoreAppsEvent( string param )
    {
        Debug.Log("chartboost didFinishMoreAppsEvent: " + param );
    }

    void didCacheMoreAppsEvent()
    {
        Debug.Log("chartboost didCacheMoreAppsEvent");
    }
}
