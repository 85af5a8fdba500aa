/*
 * Static state shared by Appwarp and the listeners: keys, usernames, room id, turn order and
 * progress flags. Nothing here resets it.
 */
using System.Collections.Generic;
using com.shephertz.app42.gaming.multiplayer.client;

public class GlobalContext
{
	
	public static WarpClient warpClient;
	public static string localUsername = string.Empty;
	public static string opponentName = string.Empty;
	public static string API_KEY = "YOUR_API_KEY";
	public static string SECRET_KEY = "YOUR_SECRET_KEY";
	
	
	
	
	public static string GameRoomId = string.Empty;
	
	/// <summary>
	/// True only for the first user in the room's joined list. It picks color and first move in
	/// Appwarp.StartTheGame.
	/// </summary>
	public static bool IsMyTurn = false;
	
	public static bool isOnlineGame = false;
	
	public static byte resultFromServer;
	
	public static bool PlayerIsFirstOnAppWarp = false; 
	
	public static Dictionary<string, object> tableProperties = new Dictionary<string, object>();
	
	/// <summary>
	/// Starts with one empty entry, so Length is 1 until a second user is recorded.
	/// </summary>
	public static string []joinedUsers = new string[]{string.Empty};
	
	public static int turnTime = 11111110;
	
	public static string messageFromOpponent = "Please wait for Opponent to join!";
	
	public static bool IsConnectedToAppWarp = false; 
	
	public static bool isNewRoomCreated = false;
	
	public static bool hasFinished = false;
}
