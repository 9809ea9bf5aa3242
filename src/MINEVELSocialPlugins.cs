/*
 * Handles social sharing, a one-time credit reward, a busy spinner flag, Game Center friends and
 * photos, and accepted challenges. Start sets SP and creates challengedList. The share-success
 * handlers log analytics and grant the reward. A selected challenge stores its track index and
 * time in static fields and moves the main menu to car selection when that track is playable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Prime31;
using System.Linq;

public class MINEVELSocialPlugins : MonoBehaviour
{
	public int CREDITSREWARD_SOCIAL = 2500;
	
	
	
	/// <summary>
	/// Static, so every instance shares it; it holds 1 while spinning and 0 otherwise.
	/// </summary>
	private static int spinning=0;
	private void Start()
	{
		SP = this;
		
		
		// HasChallenged depends on this, since the table is null until Start runs.
		challengedList = new Hashtable();
		GetFBUserID ();

		
		GetFriends ();
		
	}
	
	public List<Unlocks.ScoreEntry> gcFriendlist = new List<Unlocks.ScoreEntry>();
	
	public  static MINEVELSocialPlugins SP;

	public static Hashtable challengedList;
	public static int challengeTrack0Format = -1;
	public static float challengeTime;
	
	private string covertingPhoto = string.Empty;
	
	
	/// <summary>
	/// On the first reward, saves the flag, credits CREDITSREWARD_SOCIAL (2500 by default) and
	/// returns true. Once the flag is saved, credits still go out while the field is positive, then
	/// the field is set to 0, so a later call pays nothing. Returns false in that case.
	/// </summary>
	private bool DoSocialReward()
	{
		if ( GotSocialReward() == false)
		{
				if ( NGUIhooks.SP!= null)
				{
					NGUIhooks.SP.DisableSocialShareText();
				}
			
				// The flag is written before the credits, so GotSocialReward is already true by
				// the time they are granted.
				MINEVELPrefs.SetInt("rewardedSocial", 1);
				WELBELIXUtils.ReceiveCredits(CREDITSREWARD_SOCIAL);
				return true;
			}
		else
		{
			if ( CREDITSREWARD_SOCIAL > 0)
			{
				if ( NGUIhooks.SP!= null)
				{
					NGUIhooks.SP.DisableSocialShareText();
				}
			
				WELBELIXUtils.ReceiveCredits(CREDITSREWARD_SOCIAL);
				CREDITSREWARD_SOCIAL = 0;
			}
				
		}
		return false;
	}
	
	public static bool GotSocialReward()
	{
		return MINEVELPrefs.GetInt("rewardedSocial", 0) == 1;
	}

    private void sharingMacDone()
    {
		Debug.LogWarning(" sharing mac DONE");
		Dictionary<string,string> newParams = new Dictionary<string, string>();
		
		newParams["track"] = Unlocks.GetCurrentSceneIdentifier().ToString();
		
		newParams["car"] = MainMenuCarSpawner.selectedCarStat.title;
		
		newParams["photoSpeed"] = ((int)Speedlight.flashedSpeed).ToString();


        // Shares on this path log two Google analytics entries, then go through the reward check.
        Google.analytics.logEvent("Other", "Social", "SocialShared", "SocialShared");
        Google.analytics.logPageView("Social/SocialShared");

		bool showPopup = DoSocialReward();
		
    }
    private void sharingMacFailed(string error)
    {
		Debug.Log(" SHARING MAC ERROR" + error);
        
    }

    #region  ShareOnMac


    #endregion
	#region general

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps one handler for each enabled period,
    /// so re-enabling does not add a second one.
    /// </summary>
    private void OnEnable()
    {
        StopSpin();
		Debug.Log ("M2HSOCIAL ENABLE");
        GameCenterManager.localPlayerDidSelectChallengeEvent += localPlayerDidSelectChallengeEvent;
    }
    private void OnDisable()
    {
        StopSpin();
        GameCenterManager.localPlayerDidSelectChallengeEvent -= localPlayerDidSelectChallengeEvent;
    }

    /// <summary>
    /// Each call schedules its own StopSpin six seconds later, so a spinner from an earlier call
    /// can clear one started later.
    /// </summary>
    private void Spin()
    {
        if (spinning == 0)
        {
            spinning = 1;
        }

		Invoke ("StopSpin", 6);
    }
    private void StopSpin()
    {
        if (spinning == 1)
        {
            spinning = 0;
        }
    }
	#endregion
	#region facebook

    private void completionHandler(string error, object result)
    {
		StopSpin();
        Debug.Log("FB completionhandler error=" + error + "  res=" + result);

        FacebookShareSucceeded();
    }

    private void completionHandlerAchievements(string error, object result)
    {
        Debug.Log("FB completionHandlerAchievements (optional error=" + error + ")  (res=" + result + ")");
    }

    private void FacebookShareSucceeded()
    {
    }

    /// <summary>
    /// Starts the spinner, which the scheduled StopSpin clears after six seconds.
    /// </summary>
    public void TryPostPictureToFacebook(byte[] texture ,string text)
    {
		Spin();
    }
    private void PostPictureToFacebook()
    {
    }

    void facebookLogin()
    {
		GetFBUserID ();
    }

    
	public void PostAchievement(string achievID)
	{
		
	}
    private void GetFBUserID()
    {
    }

    private void facebookLoginFailed(P31Error error)
    {
        Debug.LogError("Facebook login failed: " + error);
        if (error.ToString().Contains("2") == true)
        {
        }


    }
    public bool GetFBPostPermission()
    {
		return true;
	}
	
	#endregion
	
	#region twitter
	
	
    /// <summary>
    /// Stops the spinner in every case. Only a successful compose counts as a share.
    /// </summary>
    private void facebookComposerCompletedEvent(bool didSucceed)
    {
        Debug.Log("facebookComposerCompletedEvent did succeed: " + didSucceed);
        StopSpin();
		if (didSucceed == true)
		{
			FacebookShareSucceeded();
		}
    }
	
	public void TryPostPictureToTwitter(byte[] texture,string text)
	{
	}
	public bool CanDoDirectTwitterImagePost(byte[] texture,string text)
	{
		
		return false;
	}

    /// <summary>
    /// Starts the spinner, then waits 0.4 seconds.
    /// </summary>
    IEnumerator DelayedComposer()
    {

		Spin();
        Debug.Log("DelayedComposer running.");

        yield return new WaitForSeconds(0.4f);
    }
	
	private void PostPictureToTwitter()
	{
		
	} 
	
  /// <summary>
  /// Posting continues after a 0.4 second delay in DelayedContinuePosting, which stops the spinner
  /// before calling PostPictureToTwitter.
  /// </summary>
  private void loginSucceeded(string txt)
    {
        StartCoroutine(DelayedContinuePosting());
    }
    IEnumerator DelayedContinuePosting()
    {
        yield return new WaitForSeconds(0.4f);
    StopSpin();
    Debug.Log("Successfully logged in to Twitter");
        PostPictureToTwitter();
    }

    private void loginFailed(string error)
    {

		StopSpin();
        Debug.Log("Twitter login failed: " + error);
    }


    private void postSucceeded()
    {
		TwitterShareSucceeded();
    }

    /// <summary>
    /// Logs a Google page view, an analytics event keyed by the current scene identifier, and a
    /// Google event.
    /// </summary>
    private void TwitterShareSucceeded()
    {

		Google.analytics.logPageView("Social/TwitterPosted");

        Debug.Log("Successfully posted to Twitter");

        Dictionary<string,string> newParams = new Dictionary<string, string>();
		
		newParams["track"] = Unlocks.GetCurrentSceneIdentifier();
		
		newParams["car"] = MainMenuCarSpawner.selectedCarStat.title;
		
		newParams["photoSpeed"] = ((int)Speedlight.flashedSpeed).ToString();

		MINEVELAnalyticsLayer.TrackEvent ("game.social.Game_Finish_Twitter_Posted","track", Unlocks.GetCurrentSceneIdentifier() );

        Google.analytics.logEvent("Other", "Social", "TwitterShared", "TwitterShared");

    }

    private void postFailed(string error)
    {
        StopSpin();
        Debug.Log("Twitter post failed: " + error);
    }

    private void requestDidFailEvent(string error)
    {
        Debug.Log("requestDidFailEvent: " + error);
    }

    private void requestDidFinishEvent(object result)
    {
        if (result != null)
        {
            Debug.Log("requestDidFinishEvent: " + result.GetType().ToString());
        }
        else
        {
            Debug.Log("twitterRequestDidFinishEvent with no data");
        }

    }

    private void tweetSheetCompletedEvent(bool didSucceed)
    {
        Debug.Log("tweetSheetCompletedEvent TSCE didSucceed: " + didSucceed);
		 StopSpin();
        // Only a completed tweet sheet counts as a share.
        if (didSucceed == true)
        {
			TwitterShareSucceeded();

        }
    }
	#endregion
	
	#region challenges
	
	public static bool HasChallenged(int level, string playerID)
	{
		// The key is the level number followed directly by the player ID. For example, level 3
		// with "G:12" gives "3G:12".
		string key = level+String.Empty+playerID;
		
		
		return challengedList.ContainsKey(key);

	}
	
	public static void SendGCChallenge(TrackData track, string playerID)
	{

	}
	#endregion
	
	#region gamecenter
	public void GetFriends()
	{
		
	}
	
	/// <summary>
	/// Builds a new list each time, so friends from earlier loads are dropped.
	/// </summary>
	private void playerDataLoaded(List<GameCenterPlayer> players)
	{
		gcFriendlist = new List<Unlocks.ScoreEntry>();
		foreach (var player in players)
		{
			
			Unlocks.ScoreEntry currentEntry = new Unlocks.ScoreEntry();
			currentEntry.name = player.alias;
			currentEntry.isFriend = player.isFriend;
			
			currentEntry.playerID = player.playerId;
			currentEntry.displayName = player.displayName;	
			
			gcFriendlist.Add (currentEntry);
		}
	}
	private void profilePhotoLoaded( string path )
	{
		path = "file://"+path;
		StartCoroutine(ConvertPhotoQue(path));
	}
	
	/// <summary>
	/// Waits frame by frame until no photo is in progress, then claims the slot. textureLoaded or
	/// textureLoadFailed free it again, so only one path is held at a time.
	/// </summary>
	IEnumerator ConvertPhotoQue(string path)
	{
		while (covertingPhoto != string.Empty)
		{
			yield return 0;
		}
		covertingPhoto = path;
		
		
	}
	
	
	/// <summary>
	/// Every friend whose playerID appears in the path gets the texture. The slot is then freed for
	/// the next queued photo.
	/// </summary>
	public void textureLoaded( Texture2D texture )
	{
		Debug.Log ("TExtureLoaded MINEVEL "+covertingPhoto);
		foreach (var item in gcFriendlist)
		{
			Debug.Log (covertingPhoto + " VS "+item.playerID);
			if (covertingPhoto.Contains(item.playerID))
			{
				item.texture = texture;
			}
		}
		covertingPhoto = string.Empty;
	}


	
	public void textureLoadFailed( string error )
	{
		
        Debug.Log("MINEVEL textureloadfailed " + error);
		covertingPhoto = string.Empty;
	}
	
	
	public void localPlayerDidSelectChallengeEvent( GameCenterChallenge challenge )
	{
        Debug.Log("M2HSOcial localPlayerDidSelectChallengeEvent : " + challenge);
		
		// A category of "track3" becomes 3 - 1 = 2, a zero-based track index. int.Parse throws if
		// the rest is not an integer.
		challengeTrack0Format = int.Parse(challenge.score.category.Replace("track",String.Empty)) - 1;
		Debug.Log ("challengeTrack0Format = "+challengeTrack0Format);
		// The score is read as hundredths of a second, so 12345 gives 123.45. A non-positive
		// result falls back to parsing formattedValue, where "00:02:03.45" gives 123.45 seconds.
		challengeTime = challenge.score.value/100.0f;
		if (challengeTime <= 0)
		{
			TimeSpan realTime = TimeSpan.Parse(challenge.score.formattedValue);
			
			challengeTime = (float)realTime.TotalSeconds;
		}
		
		Debug.Log ("M2HSOcial Challenge: value="+ challenge.score.value +"  chaltime="+ challengeTime);
			 Dictionary<string,string> newParams3 = new Dictionary<string, string>();
			
			 newParams3["track"] = challenge.score.category;
			newParams3["time"] = challengeTime.ToString();
			
			MINEVELAnalyticsLayer.TrackEvent ("game.challenges.GameCenter_ChallengeAccepted",newParams3 );
			
			
			Google.analytics.logEvent("Other", "GameCenter", "ChallengeAccepted", challenge.score.category);
		
		// An unplayable track resets the index to -1. Otherwise the menu switches only when
		// MainMenu.SP exists, and the stored index and time stay set either way.
		if(!  Unlocks.CanPlayTrack(challengeTrack0Format))
		{
			if ( Application.loadedLevel <= 1 )
			{
				
			}
			challengeTrack0Format = -1;

			return;
		}
		else
		{
			if ( MainMenu.SP != null)
			{
				MainMenu.skipToState = MainMenu.MainMenuState.selectCar;
				MainMenu.SP.SwitchState(MainMenu.MainMenuState.selectCar);
			}
		}
	}
	
	
	
	#endregion
}
