/*
 * Reacts to room notifications. A joining user who is not local becomes the opponent, and a game
 * start is handed to Appwarp through Manager. A move sent by the other user is parsed from JSON
 * into a Turn and passed to whichever player in the current game model is an OnlinePlayer. A user
 * leaving the game room and the room's creation only add to the debug log that Appwarp.OnGUI
 * shows. Most other callbacks are empty.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using com.shephertz.app42.gaming.multiplayer.client.events;
using com.shephertz.app42.gaming.multiplayer.client;
using com.shephertz.app42.gaming.multiplayer.client.listener;
using com.shephertz.app42.gaming.multiplayer.client.message;
using JsonFx;
using JsonFx.Json;

public class NotificationListener :NotifyListener
{
	GameSettings gameSettings;
	private string debug=string.Empty;

	private void Log(string msg)
	{
		debug = msg+"\n"+debug;
	}
	
	public string getDebug()
	{
		return debug;
	}
	
	public void onLog(string message)
	{
		Log(message);
	}
	public void onUserJoinedRoom(RoomData eventObj, string username)
	{
		Debug.Log("onUserJoinedRoom ");
		// Only another user's join replaces joinedUsers with the pair [local, opponent]; the local
		// user's own join leaves it as it was.
		if(!GlobalContext.localUsername.Equals(username))
		{
			GlobalContext.opponentName = username;
			Log ("oGlobalContext.opponentName = " +GlobalContext.opponentName);
			GlobalContext.joinedUsers = new string[]{GlobalContext.localUsername, GlobalContext.opponentName};
		}
		
		if(GlobalContext.joinedUsers.Length == 2)
		{
			Debug.Log("Start Game awner");
		}
	}
	
	/// <summary>
	/// Expects a bool isWhite and a moves array whose entries hold startPos, endPos and killedPos
	/// objects with int cell and row, plus a bool isKing. The unboxing casts need exactly those
	/// value types.
	/// </summary>
	void ReceivedData(string message)
	{
		Debug.Log("ReceivedData");
		List<Move> moves = new List<Move>();
		Turn turn = new Turn();
		 Move m;
         // Position is a value type, since its fields are assigned without new. Each Move gets a
         // copy of the values current when it is built, even though these locals are reused for
         // every entry.
         Position sP, eP, kP;
        
		GameModel game = Manager.Instance.gameProvider.gameModel();
		var rootObject = (System.Collections.IDictionary)JsonReader.Deserialize(message);
		
		var arrayobject = (System.Collections.IList)rootObject["moves"];
		turn.isWhite = (bool)rootObject["isWhite"];
			foreach(System.Collections.IDictionary item in arrayobject)
			{
				Debug.Log("Counter");
				var startPosObj = (System.Collections.IDictionary)item["startPos"];
				var endPosObj = (System.Collections.IDictionary)item["endPos"];
				var killPosObj = (System.Collections.IDictionary)item["killedPos"];
				bool isKing = (bool) item["isKing"];
				sP.cell = (int)startPosObj["cell"];
				sP.row = (int)startPosObj["row"];
				eP.cell = (int)endPosObj["cell"];
				eP.row = (int)endPosObj["row"];
				kP.cell = (int)killPosObj["cell"];
				kP.row = (int)killPosObj["row"];
				m = new Move(sP,eP,kP,isKing);
				
				moves.Add (m);
			}					
			turn.moves = moves;
		
		// Indexing [0] throws when the moves array is empty.
		Debug.Log(turn.moves[0]);		
		// If player1 is not an OnlinePlayer, player2 is cast and must be one.
		OnlinePlayer opponent = (OnlinePlayer)(game.player1 is OnlinePlayer?game.player1:game.player2);		
		opponent.SetOnlineMoves(turn);
		
		
	}
	
	public void onUserChangeRoomProperty(RoomData roomData, string sender, Dictionary<string, object> properties)
	{
		
	}
	
	public void onMoveCompleted(MoveEvent moveEvent)
	{
		// Notifications whose sender is the local username are ignored, so only the opponent's
		// moves are applied.
		if(moveEvent.getSender() != GlobalContext.localUsername)
		{
			if(moveEvent.getMoveData() == null)
				return;
			if(moveEvent.getMoveData().Length> 0)
			{
				
				Debug.Log("getMoveData = " + moveEvent.getMoveData());
				// Enabled before the turn is applied. TurnBasedRoom.onSendMoveDone disables it
				// again once the local reply is accepted.
				Manager.Instance.gameProvider.EnableMovement();
				ReceivedData(moveEvent.getMoveData());
			}
			
		}
	}
	
	public void onUserLeftRoom(RoomData eventObj, string username)
	{
		// Only the current game room counts, and only when another user leaves.
		if(eventObj.getId().Equals(GlobalContext.GameRoomId) && !GlobalContext.localUsername.Equals(username))
		{
			Log("onUserLeftRoom ID = "+username + " Now You Won");
			
		}
	}
	
		
	public void onGameStarted(String sender, String roomId, String nextTurn)
	{		
		Log("Game Started");
		Debug.Log("Game Started");
		Debug.Log("sender in Game Started = " + sender);
		Debug.Log("nextTurn in Game Started = " + nextTurn);
		// Appwarp builds the game settings and loads the scene from a coroutine.
		Manager.Instance.appwarp.IStartTheGame(sender, roomId, nextTurn);
	}
	
	public void onRoomCreated(RoomData eventObj)
	{
		Log("onRoomCreated ID = "+eventObj.getId());
	}
		
		
		public void onGameStopped(String sender, String roomId)
		{
			Log("Game Stopped");
		}
		
		public void onPrivateUpdateReceived(String sender,byte[] update,bool fromUdp){}
		public void onPrivateChatReceived(String sender, String message){}
		public void onUserChangeRoomProperty(RoomData roomData, String sender, Dictionary<String, object> properties, Dictionary<String, String> lockedPropertiesTable){}
		public void onUpdatePeersReceived(UpdateEvent eventObj){}
		public void onUserPaused(String  locid ,bool isLobby, String username){}
		public void onUserResumed(String locid, bool isLobby, String username){}
		public void onUserLeftLobby(LobbyData eventObj, String username){}
		public void onUserJoinedLobby(LobbyData eventObj, String username){}
		public void onChatReceived(ChatEvent eventObj){}
		public void onRoomDestroyed(RoomData eventObj){}
	}	
