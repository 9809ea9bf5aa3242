// Stand-in for the Prime31 plug-ins (Game Center, GameCircle, their rest kit): the types the game
// names and the Game Center event it listens to. Sign-in and social services are not rebuilt: no
// player is signed in and nothing is sent. Not the real plug-ins.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public class P31Error { public string message = ""; public override string ToString() { return message; } }
}

namespace P31RestKit
{
	public class P31RestKitNamespace { }
}

public class GameCenterPlayer { public string playerId = "", alias = "", displayName = ""; public bool isFriend; }

public class GameCenterScore
{
	public string category = "", formattedValue = "", playerId = "", alias = "";
	public long value;
	public int rank;
	public override string ToString() { return category + " " + value; }
}

public class GameCenterChallenge
{
	public GameCenterScore score = new GameCenterScore();
	public string issuingPlayerId = "", message = "";
	public override string ToString() { return "challenge " + score; }
}

public static class GameCenterManager
{
	public static event Action<GameCenterChallenge> localPlayerDidSelectChallengeEvent;
	// Raised as Game Center does when the player accepts a challenge.
	public static void SelectChallenge(GameCenterChallenge c) { if (localPlayerDidSelectChallengeEvent != null) localPlayerDidSelectChallengeEvent(c); }
}

public class GameCircleScore { public string playerAlias = "", scoreString = ""; public int rank; public long scoreValue; }
public class GameCircleLeaderboard { public string id = "", name = ""; public List<GameCircleScore> scores = new List<GameCircleScore>(); }
