/*
 * Holds the shared board lookups for a match. Awake rebuilds static tables that map positions to
 * the 32 trigger squares and to the live pieces, and Start starts the game when the object is an
 * exact GameObManager. When a piece jumps, KilledPiece walks the diagonal between the two squares
 * to find the captured one, and KillPieces removes it from the board and from those tables. The
 * tables are static, so every instance and subclass reads and resets the same data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameObManager : MonoBehaviour {
	
	protected static List<GameObject> triggers;
	public static Dictionary<Position,GameObject> boardTriggers;
	protected static Position MovesFrom;
	protected static Position MovesTo;
	
	public static Dictionary<int,string> triggedWithMe;// Exp = (1, WhitePiece)
	public static Dictionary<Position,GameObject> pieces;
	public static Dictionary<GameObject,string> killedPieces;

	protected Player player;
	
	//Multi
	protected static UnityEngine.Vector3 lastPos;
	
	protected static System.Collections.ArrayList _legalMoves;
	public  static System.Collections.ArrayList _attackMoves;
	
	public Sprite whitePieceSp;
	public Sprite blackPieceSp;
	
	protected static int killedPiece;
	
	/// <summary>
	/// Each Awake, a subclass's included, replaces all static tables. Triggers are found by the
	/// names Trigger1 to Trigger32 and keyed by a Position parsed from their tags; triggedWithMe
	/// starts with a 0 key holding an empty string.
	/// </summary>
	void Awake(){
		triggers = new List<GameObject>(32);
		triggedWithMe = new Dictionary<int,string>(33);
		triggedWithMe.Add (0,string.Empty);
		pieces = new Dictionary<Position, GameObject>();
		killedPieces = new Dictionary<GameObject,string>();
		boardTriggers = new Dictionary<Position,GameObject>();
		
		for (int i = 1; i <= 32; i++) {
			triggers.Add(GameObject.Find("Trigger" + i));
		}
		
		foreach (GameObject trigger in triggers) {
			boardTriggers.Add(new Position(trigger.tag), trigger);
		}
		
		_legalMoves = new System.Collections.ArrayList();
		_attackMoves = new System.Collections.ArrayList();
	}
	
	void Start () {
		// The exact type check stops subclasses from starting the game a second time.
		if(GetType().Equals(typeof(GameObManager))){
			Manager.Instance.gameProvider.startGame();
		}
	}
	
	/// <summary>
	/// Squares are numbers of the form row*100 + cell. For a move spanning more than one cell, it
	/// walks the diagonal and takes the first square present in triggedWithMe, e.g. 305 to 507
	/// checks 406. If none is found, killedPiece stays 0.
	/// </summary>
	public void KilledPiece(int from, int to) {
		GameModel model = Singleton<Manager>.Instance.gameProvider.gameModel();
		killedPiece = 0;
		int cellDiff = (to % 100) - (from % 100);
		int rowDiff = (to - to % 100)/100 - (from - from % 100) / 100;
		int cellStep = cellDiff > 0 ? 1 : -1;
		
		int rowStep = rowDiff > 0 ? 1 : -1;
		
		if(Mathf.Abs(cellDiff) > 1)
		{
			for (int i = 1; i < Mathf.Abs(cellDiff); i++) {
				int index = from + (rowStep * i * 100) + (cellStep * i);
				
				if (triggedWithMe.ContainsKey (index)) {

					killedPiece = index;
					break;
				}
			}
		}
		
		// check if its a regular move
		if(pieces.ContainsKey(new Position(killedPiece.ToString())))
		{
			KillPieces(killedPiece.ToString(), model.isPlayer1Turn);
			
		}
	}
	
	
	
	/// <summary>
	/// The captured piece is recorded, animated in kid games, flown off the board, tagged Dead and
	/// finally dropped from pieces and triggedWithMe. The removal must come last because the
	/// earlier steps look it up in pieces.
	/// </summary>
	public void KillPieces(string killedPieceTag, bool isWhitePlayer)
	{
		if(pieces.ContainsKey(new Position(killedPieceTag)))
		{
			Manager.Instance.gameProvider.deadPieces.Add(pieces[new Position(killedPieceTag)]);
			
			if(Singleton<Manager>.Instance.gameProvider.isKidGame)
			{
				Manager.Instance.gameProvider.AnimateDeadPieces(pieces[new Position(killedPieceTag)]);
			}
			
			killedPieces.Remove(pieces[new Position(killedPieceTag)]);
			
			if(!isWhitePlayer)
			{
				iTween.MoveTo(pieces[new Position(killedPieceTag)],iTween.Hash("x",Random.Range(-2.5f,6f),"y", 8.34f,"z", Random.Range(-7,-9), "time",1 ,"easetype", iTween.EaseType.linear));
			}
			else
			{	
				iTween.MoveTo(pieces[new Position(killedPieceTag)],iTween.Hash("x",Random.Range(-6f,2.6f),"y",-8.34f,"z", Random.Range(-7,-9), "time",1 ,"easetype", iTween.EaseType.linear));
			}
			pieces[new Position(killedPieceTag)].tag = "Dead";
			
			
			
			pieces.Remove(new Position(killedPieceTag));
			triggedWithMe.Remove(System.Convert.ToInt32(killedPieceTag));
		}
	}
}
