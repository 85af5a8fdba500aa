// Stand-in for prime31's Play Game Services plugin, not the real service: sign-in is at once as the player
// named by the GPG_PLAYER setting; turn-based matches and leaderboard scores are files in the folder named by
// the GPG_STORE setting, so two hosts on one machine can play each other.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public enum GPGLeaderboardTimeScope { Today, ThisWeek, AllTime }

public class GPGTurnBasedMatch
{
	public string matchId { get; set; }
	public string matchData { get; set; }
	public List<string> players { get; set; }
	public int turn { get; set; }
	public bool finished { get; set; }
	public bool isLocalPlayerFirst { get { return players[0] == PlayGameServices.player; } }
}

public static class PlayGameServices
{
	/// <summary>The score of a leaderboard (id, score) as the service reports it.</summary>
	public static event Action<string, long> scoreReported;
	static bool signedIn;

	internal static string player { get { return Environment.GetEnvironmentVariable("GPG_PLAYER") ?? "player"; } }
	internal static string Store(string file)
	{
		string folder = Environment.GetEnvironmentVariable("GPG_STORE") ?? Path.Combine(Path.GetTempPath(), "gpg-store");
		Directory.CreateDirectory(folder);
		return Path.Combine(folder, file);
	}
	static Dictionary<string, long> Scores()
	{
		string file = Store("scores.json");
		return File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, long>>(File.ReadAllText(file)) : new Dictionary<string, long>();
	}

	public static void enableDebugLog(bool on) { }
	public static bool isSignedIn() { return signedIn; }

	public static void authenticate()
	{
		signedIn = true;
		Debug.Log("[gpg] signed in as " + player);
		foreach (var s in Scores().Where(s => s.Key.EndsWith("/" + player)))
			if (scoreReported != null) scoreReported(s.Key.Split('/')[0], s.Value);
	}

	public static void submitScore(string leaderboardId, long score)
	{
		Dictionary<string, long> scores = Scores();
		string key = leaderboardId + "/" + player;
		if (!scores.ContainsKey(key) || scores[key] < score) scores[key] = score;
		File.WriteAllText(Store("scores.json"), JsonSerializer.Serialize(scores));
		Debug.Log("[gpg] score " + score + " submitted to " + leaderboardId);
		if (scoreReported != null) scoreReported(leaderboardId, scores[key]);
	}

	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope scope)
	{
		Debug.Log("[gpg] leaderboard " + leaderboardId);
		foreach (var s in Scores().Where(s => s.Key.StartsWith(leaderboardId + "/")).OrderByDescending(s => s.Value))
			Debug.Log("[gpg]   " + s.Key.Substring(leaderboardId.Length + 1) + " " + s.Value);
	}
}

public static class GPGTurnBasedMultiplayer
{
	/// <summary>A match handed to this player on its turn.</summary>
	public static event Action<GPGTurnBasedMatch> matchReceived;

	static List<GPGTurnBasedMatch> Matches()
	{
		return Directory.GetFiles(Path.GetDirectoryName(PlayGameServices.Store("scores.json")), "*.match").OrderBy(f => f)
			.Select(f => JsonSerializer.Deserialize<GPGTurnBasedMatch>(File.ReadAllText(f))).ToList();
	}
	static void Save(GPGTurnBasedMatch match) { File.WriteAllText(PlayGameServices.Store(match.matchId + ".match"), JsonSerializer.Serialize(match)); }
	static void Change(string matchId, Action<GPGTurnBasedMatch> change)
	{
		GPGTurnBasedMatch match = Matches().First(m => m.matchId == matchId);
		change(match);
		Save(match);
	}
	static void HandOver(GPGTurnBasedMatch match)
	{
		Debug.Log("[gpg] match " + match.matchId + " of " + string.Join(", ", match.players));
		if (matchReceived != null) matchReceived(match);
	}

	/// <summary>Joins another player's match that waits for a second player, or opens a new one.</summary>
	public static void showPlayerSelector(int minPlayers, int maxPlayers)
	{
		string me = PlayGameServices.player;
		GPGTurnBasedMatch match = Matches().FirstOrDefault(m => !m.finished && m.players.Count == 1 && m.players[0] != me && m.turn == 1);
		if (match == null) match = new GPGTurnBasedMatch { matchId = DateTime.UtcNow.Ticks.ToString(), players = new List<string>() };
		match.players.Add(me);
		Save(match);
		HandOver(match);
	}

	public static void showInbox()
	{
		string me = PlayGameServices.player;
		GPGTurnBasedMatch match = Matches().FirstOrDefault(m => !m.finished && m.turn < m.players.Count && m.players[m.turn] == me);
		if (match == null) Debug.Log("[gpg] no match waits for your turn");
		else HandOver(match);
	}

	/// <summary>Stores the turn's data and passes the turn to the other player.</summary>
	public static void takeTurn(string matchId, string data)
	{
		Change(matchId, m => { m.matchData = data; m.turn = 1 - m.turn; });
		Debug.Log("[gpg] turn sent in match " + matchId);
	}

	public static void finishMatchWithoutData(string matchId)
	{
		Change(matchId, m => m.finished = true);
		Debug.Log("[gpg] match " + matchId + " finished");
	}
}
