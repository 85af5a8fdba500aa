/*
 * An accepted sendMove (result 0) disables local movement until
 * NotificationListener.onMoveCompleted enables it for the opponent's move. The other results are
 * only logged.
 */
using UnityEngine;
	using com.shephertz.app42.gaming.multiplayer.client.events;
	using com.shephertz.app42.gaming.multiplayer.client;
	using com.shephertz.app42.gaming.multiplayer.client.listener;

	public class TurnBasedRoom : TurnBasedRoomListener
	{
		public void  onSendMoveDone(byte result){
			
			Debug.Log(" onSendMoveDone Res = " + result);
			if(result == 0)
			{
				Manager.Instance.gameProvider.DisableMovement();
			}
		}		
		public void onStartGameDone(byte result){
			
			Debug.Log(" onStartGameDone Res = " + result);			
		}		
		public void onStopGameDone(byte result){
			Debug.Log(" onStopGameDone Res = " + result);
		}		
		public void onGetMoveHistoryDone(byte result, MoveEvent[] moves){}
}
