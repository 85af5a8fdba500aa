/*
 * Sets up the AppWarp connection and turns a server game start into a local online game.
 * CreatTurnRoom initializes WarpClient, registers one instance of each listener, and connects
 * under a generated username. From then on, Update pumps the client every frame so the listener
 * callbacks can run. The callbacks then move from connect to join or create a room, then read live
 * room info, then start the game. NotificationListener.onGameStarted calls back into IStartTheGame
 * through Manager, which sets up the board and loads the "2d" scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using com.shephertz.app42.gaming.multiplayer.client.listener;
using com.shephertz.app42.gaming.multiplayer.client.events;
using com.shephertz.app42.gaming.multiplayer.client;
using com.shephertz.app42.gaming.multiplayer.client.transformer;
using com.shephertz.app42.gaming.multiplayer.client.command;
using com.shephertz.app42.gaming.multiplayer.client.message;


public class Appwarp : MonoBehaviour
{
		
	/// <summary>
	/// Set only after Connect in CreatTurnRoom, so the client is not pumped before a connection
	/// attempt.
	/// </summary>
	private bool updateAppWarp;
	/// <summary>
	/// These same objects are registered with WarpClient and read by OnGUI for their debug text.
	/// </summary>
	ConnectionListener connectListner = new ConnectionListener();
	NotificationListener notificationListener = new NotificationListener();
	RoomReqListener roomReqListener = new RoomReqListener();
	ZoneRequest zoneRequest = new ZoneRequest();
	TurnBasedRoom turnBasedRoom = new TurnBasedRoom();	

    void Awake()
    {
		// Keeps this object alive across Application.LoadLevel("2d"), so the client keeps being
		// pumped and the listeners keep their state.
		DontDestroyOnLoad(this);
	}

	
	public void CreatTurnRoom()
	{
		print("CreatTurnRoom");
		// isOnlineGame is set once a connection succeeds or the game starts, so a later call does
		// not re-initialize and reconnect.
		if(!GlobalContext.isOnlineGame)
		{
			WarpClient.initialize(GlobalContext.API_KEY,GlobalContext.SECRET_KEY);
			WarpClient.GetInstance().AddConnectionRequestListener(connectListner);
			WarpClient.GetInstance().AddNotificationListener(notificationListener);
			WarpClient.GetInstance().AddRoomRequestListener(roomReqListener);
			WarpClient.GetInstance().AddZoneRequestListener(zoneRequest);
			WarpClient.GetInstance().AddTurnBasedRoomRequestListener(turnBasedRoom);
			// The UTC tick count is used as the username, such as "635000000000000000". The
			// listeners compare senders and joined users against it to tell the local player from
			// the opponent.
			GlobalContext.localUsername = System.DateTime.UtcNow.Ticks.ToString();
			WarpClient.GetInstance().Connect(GlobalContext.localUsername);
			updateAppWarp = true;
		}	

	}	
	
	
	void Update () {
		if(updateAppWarp)
		{
			WarpClient.GetInstance().Update();
		}
	}
	
	void OnGUI()
	{
		GUI.contentColor = Color.red;
		GUI.Label(new  Rect(10,10,500,200), connectListner.getDebug());
		GUI.Label(new Rect(10,300,500,200), notificationListener.getDebug());
		GUI.Label(new Rect(200,10,500,200), roomReqListener.getDebug());
		GUI.Label(new Rect(10,250,500,200), zoneRequest.getDebug());
	}
	
	public void IStartTheGame(string sender, string roomId, string nextTurn)
	{
		// The board setup and scene load happen inside the coroutine after its first yield, not
		// during this call.
		StartCoroutine(StartTheGame(sender, roomId, nextTurn));
		Debug.Log("IStartTheGame");
	}
	
	IEnumerator StartTheGame (string sender, string roomId, string nextTurn)
	{		
		Debug.Log("StartTheGame");
	    // Unity treats a yielded bool as a plain value, so the coroutine resumes on the next frame
	    // whatever the condition gives.
	    yield return (roomId.Length > 0 && sender.Length >0 && nextTurn.Length >0);
		// IsMyTurn comes from RoomReqListener.onGetLiveRoomInfoDone. With it, player1 plays White
		// and moves first; otherwise player1 plays Black and isPlayer1First is false.
		if(GlobalContext.IsMyTurn)
		{
			Debug.Log("GlobalContext.IsMyTurn = true");
			GameSettings settings = new GameSettings();
			settings.typeOfGame = TypeOfGame.OnlineGame;
			settings.colorPlayer1 = PieceColor.White;
			settings.colorPlayer2 = PieceColor.Black;
			settings.isPlayer1First = true;
			settings.shouldKill = true;			
			Manager.Instance.gameProvider.prepareNewGame(settings);	
			GlobalContext.isOnlineGame = true;
			Debug.Log("GlobalContext.IsMyTurn = " + GlobalContext.IsMyTurn);
			Application.LoadLevel("2d");
		}else
		{
			Debug.Log("GlobalContext.IsMyTurn = false");
			GameSettings settings = new GameSettings();
			settings.typeOfGame = TypeOfGame.OnlineGame;
			settings.colorPlayer1 = PieceColor.Black;
			settings.colorPlayer2 = PieceColor.White;
			settings.isPlayer1First = false;
			settings.shouldKill = true;			
			Manager.Instance.gameProvider.prepareNewGame(settings);	
			GlobalContext.isOnlineGame = true;
			Debug.Log("GlobalContext.IsMyTurn = " + GlobalContext.IsMyTurn);
			Application.LoadLevel("2d");
		}		
	}
	
	public void SendMoveToAPPWarp(string msg)
	{
		// TurnBasedRoom.onSendMoveDone disables movement when this is accepted, and the other side
		// parses it in NotificationListener.onMoveCompleted.
		WarpClient.GetInstance().sendMove(msg);
	}
	
	void  OnApplicationQuit()
	{
		WarpClient.GetInstance().Disconnect();
	} 
}
