	/*
	 * Handles the connection result: on success it asks to join a room holding exactly one user
	 * and marks the game as online. It also keeps a debug log that Appwarp.OnGUI shows.
	 */
	using UnityEngine;
	using com.shephertz.app42.gaming.multiplayer.client.events;
	using com.shephertz.app42.gaming.multiplayer.client;
	using com.shephertz.app42.gaming.multiplayer.client.listener;

public class ConnectionListener :ConnectionRequestListener
	{
		private string debug=string.Empty;

		private void Log(string msg)
		{
			// Prepends, so the newest message is at the top.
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
		public void onConnectDone(ConnectEvent eventObj)
		{			
			if(!GlobalContext.isOnlineGame)
			{				
				Debug.Log("Connected To Server");
				Log("onConnectDone = "+eventObj.getResult());
				if(eventObj.getResult()==0)
				{
					Debug.Log("joining a room");
					// If this join fails with result 2, RoomReqListener.onJoinRoomDone creates a
					// turn room instead.
					WarpClient.GetInstance().JoinRoomInRange(1,1,false);    		
					GlobalContext.isOnlineGame = true;
				}
				else
				{
					Debug.Log("Couldn't find a room res = "+eventObj.getResult());	
				}
			}
		}
		
		public void onDisconnectDone(ConnectEvent eventObj)
		{
			Log("onDisconnectDone = "+eventObj.getResult());
		}
		public void onInitUDPDone(byte resultCode)
		{
		}
	}
