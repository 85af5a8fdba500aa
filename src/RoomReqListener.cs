/*
 * Moves on from a join attempt. A successful join stores the room id, subscribes and asks for live
 * room info. Result 2 creates a two-user turn room instead, which ZoneRequest follows up. The live
 * info sets turn order and the opponent's name, and the user who is not first starts the game. A
 * successful leave deletes the room and reloads the board scene.
 */
using UnityEngine;
using System;
using com.shephertz.app42.gaming.multiplayer.client.events;
using com.shephertz.app42.gaming.multiplayer.client;
using com.shephertz.app42.gaming.multiplayer.client.listener;

public class RoomReqListener : RoomRequestListener
{
	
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
	
	public void onJoinRoomDone(RoomEvent eventObj)
	{		
		
		Log("onJoinRoomDone = "+eventObj.getResult());
		if(eventObj.getResult() == 0)
		{
			GlobalContext.GameRoomId = eventObj.getData().getId();						
			WarpClient.GetInstance().SubscribeRoom(eventObj.getData().getId());
			WarpClient.GetInstance().GetLiveRoomInfo(GlobalContext.GameRoomId);
			Log ("Joined Room And Subed With Room ID = " + GlobalContext.GameRoomId);
		}else if (eventObj.getResult() == 2) {
			Log("Making a Turn Room ");
			GlobalContext.isNewRoomCreated = true;
			// Up to 2 users, no properties, and 300 as the turn time argument.
			// ZoneRequest.onCreateRoomDone handles the result.
			WarpClient.GetInstance().CreateTurnRoom("TicTacToe",GlobalContext.localUsername,2,null,300);
		}	
	}		
	
	public void onLeaveRoomDone(RoomEvent eventObj)
	{
		Debug.Log("onLeaveRoomDone");
		if(eventObj.getResult() == 0)
		{
			WarpClient.GetInstance().DeleteRoom(GlobalContext.GameRoomId);
			Application.LoadLevel("2d");
		}
	}	
	
	public void onGetLiveRoomInfoDone(LiveRoomInfoEvent eventObj)
	{
		Log ("onGetLiveRoomInfoDone = " + eventObj.getResult());
		if(eventObj.getResult() == 0)
		{
			if(eventObj.getJoinedUsers() != null)
			{			
				// The first listed user gets the first turn. With [A, B], A sets IsMyTurn true,
				// while B sets it false and calls startGame, which leads to
				// NotificationListener.onGameStarted.
				if(GlobalContext.localUsername.Equals(eventObj.getJoinedUsers()[0]))
				{
					Log("Room Owner = "+ eventObj.getJoinedUsers()[0].ToString());
					GlobalContext.IsMyTurn = true;
				}
				else
				{
					GlobalContext.IsMyTurn = false;
					WarpClient.GetInstance().startGame();
				}
				// The first entry that differs from the local name becomes the opponent. If none
				// differs, opponentName keeps its earlier value.
				for(int i =0; i < eventObj.getJoinedUsers().Length; i++)
				{
					if(!GlobalContext.localUsername.Equals(eventObj.getJoinedUsers()[i]))
					{
						
						GlobalContext.opponentName = eventObj.getJoinedUsers()[i];
						break;
					}
				}				
				GlobalContext.joinedUsers = eventObj.getJoinedUsers();
			}
		}
	}
	
	public void onSubscribeRoomDone(RoomEvent eventObj){}
	
	public void onUnSubscribeRoomDone(RoomEvent eventObj)
	{
		Log("onUnSubscribeRoomDone = "+eventObj.getResult());
	}
	
	public void onSetCustomRoomDataDone(LiveRoomInfoEvent eventObj){}	
	public void onUpdatePropertyDone(LiveRoomInfoEvent lifeLiveRoomInfoEvent){}	
	public void onLockPropertiesDone(byte result){}	
	public void onUnlockPropertiesDone(byte result){}
}
