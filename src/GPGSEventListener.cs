using UnityEngine;

/// <summary>Keeps the player's score on the leaderboard as the Google Play service reports it.</summary>
public class GPGSEventListener : MonoBehaviour
{
	public static long score;

	void Awake()
	{
		PlayGameServices.scoreReported += ScoreReported;
	}

	static void ScoreReported(string leaderboardId, long reported)
	{
		if (leaderboardId == "YOUR_LEADERBOARD_ID") score = reported;
	}
}
