/*
 * Collider callbacks keyed by this object's tag, read both as an int and as a Position. Entering
 * records the other object's tag and object unless an entry already exists. Leaving sets this
 * Position as the move origin in GameObManager and the game provider, caches its legal moves from
 * the game model, then removes both entries. Colliders tagged Dead or zDead are ignored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Triggers : GameObManager {
	
	private void OnTriggerExit(Collider col){
		if(col.tag == "Dead" || col.tag == "zDead")
			return;		
		
		GameModel game = Manager.Instance.gameProvider.gameModel();		
		GameObManager.MovesFrom = new Position(gameObject.tag);
		Manager.Instance.gameProvider.movesFrom = new Position(gameObject.tag);
		GameObManager._legalMoves = game.GetLegalMoves(GameObManager.MovesFrom);
		GameObManager.triggedWithMe.Remove (Convert.ToInt32(transform.tag));
		GameObManager.pieces.Remove(new Position(transform.tag));
	}
	
	private void OnTriggerEnter(Collider other){		
				
		if(other.tag == "Dead" || other.tag == "zDead")
			return;
		
		if(!GameObManager.triggedWithMe.ContainsKey(Convert.ToInt32 (gameObject.tag)))
			GameObManager.triggedWithMe.Add(Convert.ToInt32 (gameObject.tag), other.tag);
		
		if(!GameObManager.pieces.ContainsKey(new Position(gameObject.tag)))
			GameObManager.pieces.Add(new Position(transform.tag), other.gameObject);
	}
}
