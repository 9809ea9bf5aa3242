using UnityEngine;
using System;
using System.Collections.Generic;

/*  
 The main interface against In app purchases
 */

public class M2HIAP : MonoBehaviour {

    public static string[] IAPNames;

	public static bool googleAndOUYAIABEnabled = false;

    public static M2HIAP SP = null;
    /// <summary>
    /// Any payment counts as ad removal, because BoughtProduct sets MadeAnyPayment to 1.
    /// </summary>
    public static bool hasBoughtAdRemove
    {
        get
        {
            return MINEVELPrefs.GetInt("MadeAnyPayment", 0) == 1;
        }
    }

    /// <summary>
    /// Change this if you want to disable all IAP promotions
    /// </summary>
    public static bool canBuyCredits
    {
        get
        {
            // iOS and macOS always qualify, and Amazon always does. Google Play and OUYA qualify
            // only with googleAndOUYAIABEnabled.
            return 
                Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer ||
                Application.platform == RuntimePlatform.OSXEditor ||
                (GameSettings.WELBELIXBuildSettings.IsGooglePlay() && googleAndOUYAIABEnabled) ||
				GameSettings.WELBELIXBuildSettings.IsAmazon() ||
				(GameSettings.WELBELIXBuildSettings.IsOuya() && googleAndOUYAIABEnabled);
        }
    }

    void Awake()
    {
        SP = this;


        // amazon and google play has same IAP names
        List<string> tmpNames = new List<string>();
        tmpNames.Add("stacksofcash");
        tmpNames.Add("apileofcash");
        tmpNames.Add("abriefcaseofcash");

        // The pack 3 identifier differs on iPhone. Both contain "lotofcash", so GetIAPNumberByName
        // maps either to 3.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            tmpNames.Add("alotofcash2");
        }
        else
        {
            tmpNames.Add("alotofcash");
        }
        tmpNames.Add("morecash");
        tmpNames.Add("vaultfullofcash");
        // Index order is 0 stacks, 1 pile, 2 briefcase, 3 lot, 4 more, 5 vault. It must match
        // GetIAPNumberByName and Unlocks.IAPcredits.
        IAPNames = tmpNames.ToArray();
      
	}

    /// <summary>
    /// Checks are substring tests in this order. An unmatched identifier falls back to 1, which is
    /// how "apileofcash" gets index 1.
    /// </summary>
    private static int GetIAPNumberByName(string pname)
    {
        int num = 1;
        if (pname.Contains("lotofcash"))
        {
            num = 3;
        }
        else if (pname.Contains("morecash"))
        {
            num = 4;
        }
        else if (pname.Contains("vaultfullofcash"))
        {
            num = 5;
        }
        else if (pname.Contains("briefcaseofcash"))
        {
            num = 2;
        }
        else if(pname.Contains("stack"))
        {
            num = 0;
        }
        return num  ;
    }

    /// <summary>
    /// You need to <b>call this function</b> if you want to buy a IAP
    /// </summary>
    public static void BuyPack(int buyPack)
    {

        // The page path is 1-based: pack 0 logs ".../1".
        Google.analytics.logPageView("IAP/StartBuyIAP/" + (buyPack + 1));
        

        Dictionary<string, string> param = new Dictionary<string, string>();

        // buyPack must be from 0 to IAPNames.Length-1, or the array access throws.
        param["IAPpackage"] = IAPNames[buyPack];
        param["totalMedals"] = Unlocks.getMedalCount.ToString();
        param["currentCash"] = WELBELIXUtils.GetCredits().ToString();
        param["carsUnlocked"] = Unlocks.GetUnlockedCars().ToString();
        if (MainMenu.SP != null)
            param["gameCompletionPercent"] = MainMenu.SP.gameProgress.ToString();

        MINEVELAnalyticsLayer.TrackEvent("bussiness.store.item.selected", param);
        Google.analytics.logEvent("Other", "IAP", "IAP_Start", IAPNames[buyPack]);

        // The purchase goes to the store there is.
        if (GameSettings.WELBELIXBuildSettings.IsOuya())
            M2HIAP_OUYA.SP.Purchase(IAPNames[buyPack]);
    }

    void OnEnable()
    {
    }
    void OnDisable()
    {
    }


    /// <summary>
    /// Adds money and responds if the IAP was bought sucessfully or not
    /// </summary>
    public static void BoughtProduct(string productIdentifier)
    {

        // Set before crediting. From now on ad polling and special offers are off.
        MINEVELPrefs.SetInt("MadeAnyPayment", 1);
        int IAPnum = GetIAPNumberByName(productIdentifier);
        // analytics track here      
        Google.analytics.logPageView("IAP/IAPBought/" + (IAPnum + 1) + "_" + productIdentifier);
        
        MINEVELAnalyticsLayer.TrackEvent("business.store.item.successfull", "pIAPpackage", productIdentifier);

        Google.analytics.logEvent("Other", "IAP", "IAP_Bought", IAPNames[IAPnum]);

        // Reads the current table, so during a special offer packs 1 to 5 grant the scaled
        // amounts.
        int nCred = Unlocks.IAPcredits[IAPnum];

        WELBELIXUtils.ReceiveCredits(nCred);
        if (MainMenu.SP != null)
        {
            MainMenu.SP.PlayBuySound();
            MainMenu.SP.SwitchPopupState(MainMenu.PopupState.none);
        }
       
    }


    /// <summary>
    /// Returns true if a special offer is due
    /// </summary>
    public static bool CheckSpecialOffer()
    {
        if (hasBoughtAdRemove)
            return false;

        // 24 * 60 minutes is one day; times 60 below gives 86400 seconds.
        int timeInBetween = 24 * 60;

        int decreaseWithMinutes = 24 * 60;

        // Ticks are 100 ns each, so dividing by 10^7 gives whole seconds of local time.
        long time = System.DateTime.Now.Ticks / 10000000;
        // A missing key yields 0. A stored value that isn't a number makes long.Parse throw.
        long lastSpecial = long.Parse(MINEVELPrefs.GetString("lastSpecialOffer", "0"));

        // doing special offer, return false and set last timer
        if (doingSpecialOffer)
        {
            MINEVELPrefs.SetString("lastSpecialOffer", time.ToString());
            return false;
        }
        else if (lastSpecial < (time - timeInBetween * 60))
        {
            // we can have a special offer, first time we only set timer
            if (lastSpecial == 0)
            {
                MINEVELPrefs.SetString("lastSpecialOffer", time.ToString());
                return false;
            }

            // time to force special offer
            if (MainMenu.SP != null)
            {
                // we want it to appear in X minutes 
                MINEVELPrefs.SetString("lastSpecialOffer", (time - ((timeInBetween - decreaseWithMinutes) * 60)).ToString());
                SP.MakeSpecialOffer();
            }
            // Returns true even when MainMenu.SP is null, with nothing stored or shown.
            return true;
        }
        return false;
    }

    /// <summary>
    /// Makes the player only pay in dollars
    /// </summary>
    public bool MakeSpecialOffer()
    {
        // The guard stops the price scaling from compounding on repeated calls.
        if (!doingSpecialOffer)
        {
            // open buy credits, force to buy dolars
           
            
            MainMenu.SP.SwitchPopupState(MainMenu.PopupState.buycredits);
            doingSpecialOffer = true;
            // Pack 0 is left unchanged. Each other pack is multiplied by percentage/100 and
            // truncated, e.g. 1000 credits at 150 becomes 1500.
            Unlocks.IAPcredits[1] = (int)(Unlocks.IAPcredits[1] * Unlocks.IAPSpecialOfferPercentage / 100f);
            Unlocks.IAPcredits[2] = (int)(Unlocks.IAPcredits[2] * Unlocks.IAPSpecialOfferPercentage / 100f);
            Unlocks.IAPcredits[3] = (int)(Unlocks.IAPcredits[3] * Unlocks.IAPSpecialOfferPercentage / 100f);
            Unlocks.IAPcredits[4] = (int)(Unlocks.IAPcredits[4] * Unlocks.IAPSpecialOfferPercentage / 100f);
            Unlocks.IAPcredits[5] = (int)(Unlocks.IAPcredits[5] * Unlocks.IAPSpecialOfferPercentage / 100f);
            
            // Refreshes the shown prices after the credit table changes.
            MainMenu.SP.SetupIAPPrices();


            return true;
        }


        return false;
    }

	public static bool doingSpecialOffer = false;

    
    void OnApplicationQuit()
    {
    }

}
