// Stand-in of the Google Play games services as the Android native plugin wraps them: connection, one
// local player, submitted scores and leaderboards, all kept in memory; no service is reached.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public enum GPBoardTimeSpan { ALL_TIME }

public enum GPCollectionType { GLOBAL, FRIENDS }

public class GooglePlayConnectionResult
{
	public int code;
}

public class GooglePlayResult
{
	public string message;

	public GooglePlayResult (string message) { this.message = message; }
}

public class GooglePlayerTemplate
{
	public string playerId, name;
	public bool hasIconImage;
	public Texture2D icon;
}

public class GPScore
{
	public string playerId;
	public long score;
}

public class GPLeaderBoard
{
	internal Dictionary<string, List<GPScore>> lists = new Dictionary<string, List<GPScore>>();

	/// <summary>The scores last loaded for this span and collection; empty if none were.</summary>
	public List<GPScore> GetScoresList (GPBoardTimeSpan span, GPCollectionType collection)
	{
		List<GPScore> list;
		return lists.TryGetValue(span + "/" + collection, out list) ? list : new List<GPScore>();
	}
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	GPConnectionState connectionState;

	/// <summary>Disconnected while there is no connection object in the scene.</summary>
	public static GPConnectionState state {
		get {
			GooglePlayConnection c = FindObjectOfType<GooglePlayConnection>();
			return c == null ? GPConnectionState.STATE_DISCONNECTED : c.connectionState;
		}
	}

	/// <summary>Connects at once; the player is GooglePlayManager's, or a new "Player" if it has none.</summary>
	public void connect ()
	{
		GooglePlayManager manager = GooglePlayManager.instance;
		if (manager.player == null) manager.player = new GooglePlayerTemplate { playerId = "local_player", name = "Player" };
		connectionState = GPConnectionState.STATE_CONNECTED;
		dispatch("player_connected");
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public GooglePlayerTemplate player;
	public bool leaderBoardsUIShown;
	Dictionary<string, long> bestScores = new Dictionary<string, long>();
	Dictionary<string, GPLeaderBoard> leaderBoards = new Dictionary<string, GPLeaderBoard>();

	/// <summary>Raised when LoadTopScores has filled a leaderboard.</summary>
	public event Action<GooglePlayResult> ActionScoreRequestReceived;

	/// <summary>Keeps the player's best score on the board and dispatches "score_submited".</summary>
	public void SubmitScoreById (string leaderboardId, long score)
	{
		long best;
		if (!bestScores.TryGetValue(leaderboardId, out best) || score > best) bestScores[leaderboardId] = score;
		dispatch("score_submited", new GooglePlayResult("OK"));
	}

	/// <summary>The only player is the local one, so the list holds at most its best score.</summary>
	public void LoadTopScores (string leaderboardId, GPBoardTimeSpan span, GPCollectionType collection, int maxResults)
	{
		GPLeaderBoard board = GetLeaderBoard(leaderboardId);
		if (board == null) leaderBoards[leaderboardId] = board = new GPLeaderBoard();
		List<GPScore> list = new List<GPScore>();
		long best;
		if (maxResults > 0 && bestScores.TryGetValue(leaderboardId, out best)) list.Add(new GPScore { playerId = player.playerId, score = best });
		board.lists[span + "/" + collection] = list;
		if (ActionScoreRequestReceived != null) ActionScoreRequestReceived(new GooglePlayResult("OK"));
	}

	/// <summary>Null until LoadTopScores has loaded it.</summary>
	public GPLeaderBoard GetLeaderBoard (string leaderboardId)
	{
		GPLeaderBoard board;
		leaderBoards.TryGetValue(leaderboardId, out board);
		return board;
	}

	public GooglePlayerTemplate GetPlayerById (string playerId)
	{
		return player != null && player.playerId == playerId ? player : null;
	}

	public void showLeaderBoardsUI () { leaderBoardsUIShown = true; }
}
