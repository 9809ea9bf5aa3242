/*
 * Keeps per-level score lists in three static dictionaries (local, friends, world), keyed by
 * zero-based level index and shared by every instance. Start waits for settings to load, then
 * rebuilds any dictionary that is missing, too short or forced, and begins a staged load.
 * LoadLeaderboards moves a stage field forward one step per call. The score callbacks turn
 * incoming results into ScoreEntry lists, replace the list for that track, and call
 * LoadLeaderboards again once a stage's count is reached, which drives the next stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Leaderboards : MonoBehaviour
{
    #region Members
    // Public members
    public static Dictionary<int, List<Unlocks.ScoreEntry>> localScoreArray;
    /// <summary>
    /// Filled from results that arrive while the stage is Bfriends; those entries have isFriend
    /// set.
    /// </summary>
    public static Dictionary<int, List<Unlocks.ScoreEntry>> friendsScoreArray;
    /// <summary>
    /// Filled during the CmineOnly and Dworld stages. In CmineOnly a key may hold just one entry
    /// for the local player.
    /// </summary>
    public static Dictionary<int, List<Unlocks.ScoreEntry>> worldScoreArray;
    /// <summary>
    /// When true, Start rebuilds all three dictionaries whatever their size.
    /// </summary>
    public static bool forceScoreRefresh = false;

    // Private members
    private LeaderBoardLoadingStage loadingLeaderboards = LeaderBoardLoadingStage.A_NONE;
    /// <summary>
    /// Counts leaderboard results in the current stage. LoadLeaderboards resets it, and the stage
    /// advances when it reaches GetTotalAvailableTracks().
    /// </summary>
    private int gotLeaderboards = 0;
    /// <summary>
    /// One-based track number for the next local-player result, which is stored at key value - 1.
    /// </summary>
    private int loadingMyScoresForTrack = 1;
    /// <summary>
    /// Stage order is A_NONE, then Bfriends, then CmineOnly on Amazon builds or Dworld otherwise;
    /// CmineOnly then moves to Dworld.
    /// </summary>
    private enum LeaderBoardLoadingStage { A_NONE, Bfriends, CmineOnly, Dworld };
    #endregion
    #region Methods
    /// <summary>
    /// Set in Awake to the most recently awakened instance.
    /// </summary>
    public static Leaderboards SP= null;
    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void Awake()
    {
    	SP = this;
    }

    // Use this for initialization
    IEnumerator Start()
    {
    	// Polls once per frame; no dictionary is built before this returns true.
    	while (!DaltavikAPI.SP.HasLoadedSettings())
    		yield return 0;
        // Rebuilds when forced, when never built, or when there are fewer keys than levels. For
        // example, with 20 levels and 18 keys the dictionary is rebuilt.
        if (forceScoreRefresh || localScoreArray == null || localScoreArray.Count < Unlocks.GetTotalLevels())
        {
            localScoreArray = new Dictionary<int, List<Unlocks.ScoreEntry>>();
            for (int i = 0; i < Unlocks.GetTotalLevels(); i++)
            {
                // Legacy ID i selects the track whose local top 10 fills key i.
                localScoreArray.Add(i, Unlocks.GetLocalTop10(Unlocks.GetTrackDataByLegacyID(i)));
            }
        }
        if (forceScoreRefresh || friendsScoreArray == null || friendsScoreArray.Count < Unlocks.GetTotalLevels())
        {
            friendsScoreArray = new Dictionary<int, List<Unlocks.ScoreEntry>>();
            for (int i = 0; i < Unlocks.GetTotalLevels(); i++)
            {
                friendsScoreArray.Add(i, new List<Unlocks.ScoreEntry>());
            }
        }

        if (forceScoreRefresh || worldScoreArray == null || worldScoreArray.Count < Unlocks.GetTotalLevels())
        {
            worldScoreArray = new Dictionary<int, List<Unlocks.ScoreEntry>>();
            for (int i = 0; i < Unlocks.GetTotalLevels(); i++)
            {
                // LoadWorldScoresDelayed indexes worldScoreArray[i - 1] directly, so every key
                // needs a list, even an empty one.
                worldScoreArray.Add(i, new List<Unlocks.ScoreEntry>());
            }
        }
        LoadLeaderboards();
    }
    
    void LoadLeaderboards()
    {
        // Dworld is the last stage, so further calls do nothing.
        if (loadingLeaderboards == LeaderBoardLoadingStage.Dworld)
        {
            return;
        }
        // Reset so the next stage counts only its own results.
        gotLeaderboards = 0;
        if (loadingLeaderboards == LeaderBoardLoadingStage.CmineOnly)
        {
            loadingLeaderboards = LeaderBoardLoadingStage.Dworld;
            StartCoroutine(LoadWorldScoresDelayed());
            return;
        }
        // The first call enters Bfriends; any later call from Bfriends picks the next stage below.
        if (loadingLeaderboards == LeaderBoardLoadingStage.A_NONE)
            loadingLeaderboards = LeaderBoardLoadingStage.Bfriends;
        else
        {
            bool isAmazon = false;
            // On Amazon builds, Bfriends is followed by CmineOnly; otherwise the stage becomes
            // Dworld.
            if ((isAmazon || GameSettings.WELBELIXBuildSettings.IsAmazon()) && loadingLeaderboards == LeaderBoardLoadingStage.Bfriends)
            {
                loadingLeaderboards = LeaderBoardLoadingStage.CmineOnly;
            }
            else
            {
                loadingLeaderboards = LeaderBoardLoadingStage.Dworld;
            }
        }

        if (loadingLeaderboards == LeaderBoardLoadingStage.Bfriends)
        {            
            for (int i = 1; i <= Unlocks.GetTotalAvailableTracks(); i++)
            {
                if (GameSettings.WELBELIXBuildSettings.IsAmazon())
                {
                    continue;
                }
            }
        }
        else if (loadingLeaderboards == LeaderBoardLoadingStage.CmineOnly)
        {
            if (GameSettings.WELBELIXBuildSettings.IsAmazon())
            {
                // Restarts the counter so the first local-player result lands at key 0.
                loadingMyScoresForTrack = 1;
            }
        }
    }

    IEnumerator LoadWorldScoresDelayed()
    {
        // Runs over one-based track numbers and waits 0.05 s between them, so 20 tracks take about
        // one second.
        for (int i = 1; i <= Unlocks.GetTotalAvailableTracks(); i++)
        {
            int beginRank = 1;
            if (worldScoreArray[i - 1].Count > 0)
            { 
                // Starts five ranks above the first cached world entry, clamped to 1. Cached rank
                // 12 gives 7; rank 3 gives -2, which becomes 1.
                beginRank = worldScoreArray[i - 1][0].rank - 5;
            }
            if (beginRank < 1)
                beginRank = 1;
	    	if (GameSettings.WELBELIXBuildSettings.IsAmazon())
	    	{
			}

            yield return new WaitForSeconds(0.05f);
        }
    }

    private void scoresLoaded(List<GameCenterScore> scores)
    {
    }

    private void scoresForPlayerIdLoaded(List<GameCenterScore> scores)
    {
        scoresLoaded(scores);
    }

    private void requestLeaderboardsFailedEvent(string param)
    {
    }

    private void requestLeaderboardsSucceededEvent(List<GameCircleLeaderboard> leaderboards)
    {
    }

    private void requestLocalPlayerScoreFailedEvent(string error)
    {
    }

    private void requestLocalPlayerScoreSucceededEvent(string rank, string score)
    {
        // A "-1" rank or score means there is no entry, so nothing is stored, but the counter
        // still advances.
        if (rank != "-1" && score != "-1")
        {
            Unlocks.ScoreEntry myScore = new Unlocks.ScoreEntry();
            // The player name stored in MINEVELPrefs, defaulting to "Player", fills all three
            // name fields.
            myScore.displayName = myScore.playerID = myScore.name = MINEVELPrefs.GetString("playerName", "Player");
            myScore.isFriend = false;
            myScore.isMine = true;
            myScore.rank = int.Parse(rank);
            // The score is in hundredths: "12345" becomes 123.45.
            myScore.time = int.Parse(score) / 100.0f;
            List<Unlocks.ScoreEntry> myEntries = new List<Unlocks.ScoreEntry>();
            myEntries.Add(myScore);

            int track = loadingMyScoresForTrack - 1;
            // Remove then Add replaces the whole list with a single entry for the player.
            if (worldScoreArray.ContainsKey(track))
                worldScoreArray.Remove(track);
            
            worldScoreArray.Add(track, myEntries);
        }

        loadingMyScoresForTrack++;
        // The counter starts at 1, so the next stage starts once it passes the level count.
        if (loadingMyScoresForTrack > Unlocks.GetTotalLevels())
        {
            LoadLeaderboards();
        }
    }

    private void requestScoreFailedEvent(string error)
    {
    }

    private void requestScoreSucceededEvent(GameCircleLeaderboard leaderboard)
    {
        // Counted before the id is parsed, so every result counts toward finishing the stage.
        gotLeaderboards++;
        int track = -1;

        List<Unlocks.ScoreEntry> newList = new List<Unlocks.ScoreEntry>();

        // An id such as "track3" gives 3 here and key 2 after the decrement below. int.Parse
        // throws if the rest isn't numeric.
        track = int.Parse(leaderboard.id.Replace("track", string.Empty));

        foreach (GameCircleScore score in leaderboard.scores)
        {
            Unlocks.ScoreEntry se = new Unlocks.ScoreEntry();
            se.name = score.playerAlias;
            se.rank = score.rank;
            se.isFriend = (loadingLeaderboards == LeaderBoardLoadingStage.Bfriends);
            se.playerID = score.playerAlias;
            // On other builds, isMine and time keep their default values.
            if (GameSettings.WELBELIXBuildSettings.IsAmazon())
            {
                // The entry is marked as the player's own when its alias matches the stored player
                // name.
                se.isMine = (score.playerAlias == MINEVELPrefs.GetString("playerName", string.Empty));
                // Hundredths again: 6050 becomes 60.5.
                se.time = score.scoreValue / 100.0f;
            }
            newList.Add(se);
        }

        if (track != -1)
        {
            track--;
            // The friends stage writes to friendsScoreArray; both other stages replace the world
            // list.
            if (loadingLeaderboards == LeaderBoardLoadingStage.Bfriends)
            {
                if (friendsScoreArray.ContainsKey(track))
                {
                    friendsScoreArray.Remove(track);
                }
                friendsScoreArray.Add(track, newList);
            }
            else if (loadingLeaderboards == LeaderBoardLoadingStage.CmineOnly)
            {
                if (worldScoreArray.ContainsKey(track))
                {
                    worldScoreArray.Remove(track);
                }
                worldScoreArray.Add(track, newList);
            }
            else
            {
                if (worldScoreArray.ContainsKey(track))
                {
                    worldScoreArray.Remove(track);
                }
                worldScoreArray.Add(track, newList);
            }
        }
        // Once results for all available tracks have arrived in this stage, the next stage starts.
        if (gotLeaderboards >= Unlocks.GetTotalAvailableTracks())
        {
            LoadLeaderboards();
        }
    }
    #endregion
}
