/*
 * Only room creation acts among the zone results. The others are empty, and like the other
 * listeners it keeps a newest-first log for debug text.
 */
using UnityEngine;
	using com.shephertz.app42.gaming.multiplayer.client.events;
	using com.shephertz.app42.gaming.multiplayer.client;
	using com.shephertz.app42.gaming.multiplayer.client.listener;

public class ZoneRequest : ZoneRequestListener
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
		
		
		public void onCreateRoomDone(RoomEvent eventObj)
		{
			// On success the new room id is stored, live info is requested, and the creator joins
			// its own room and is marked first. On failure the client disconnects, and the log
			// shows GameRoomId's earlier value.
			if(eventObj.getResult()==0)
			{
				GlobalContext.GameRoomId = eventObj.getData().getId();				
				WarpClient.GetInstance().GetLiveRoomInfo(GlobalContext.GameRoomId);
				// This leads to RoomReqListener.onJoinRoomDone, which subscribes and requests live
				// info again.
				WarpClient.GetInstance().JoinRoom(GlobalContext.GameRoomId);
				GlobalContext.PlayerIsFirstOnAppWarp = true;
				Log ("Joining Room with ID = " + GlobalContext.GameRoomId);
				Debug.Log ("Joining Room with ID = " + GlobalContext.GameRoomId);
			}else {
				Log ("Disconnect onCreateRoomDone  " + GlobalContext.GameRoomId);
				Debug.Log ("Disconnect onCreateRoomDone  ");
				WarpClient.GetInstance().Disconnect();
			}
		}
			
		public void onGetLiveUserInfoDone(LiveUserInfoEvent eventObj){}		
		public void onDeleteRoomDone(RoomEvent eventObj){}		
		public void onGetAllRoomsDone(AllRoomsEvent eventObj){}
		public void onGetMatchedRoomsDone(MatchedRoomsEvent matchedRoomsEvent){}		
		public void onGetOnlineUsersDone(AllUsersEvent eventObj){}		
		public void onSetCustomUserDataDone(LiveUserInfoEvent eventObj){}
	}
