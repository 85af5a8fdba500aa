/*
 * Runs a checkers match on the Unity side. prepareNewGame builds the GameModel and its two
 * players. startGame, called from GameObManager.Start, finds 12 pieces per side by tag, skins
 * them, sets background and music, and schedules the first nextMove. Each turn comes back through
 * playerMadeTurn, which records it and then either flips the turn and asks the model again or
 * replays an AI turn step by step in MoveAI. Pieces are locked by adding a leading z to their tags
 * and unlocked by stripping it. The board can be packed into a 32-entry array of dark squares and
 * unpacked back to positions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

/// <summary>
/// Implements GameModelDelegate, so the model reports turns through playerMadeTurn and gameOver.
/// Because Awake calls DontDestroyOnLoad, this instance and its fields outlive restartGame.
/// </summary>
public class GameModelProvider: MonoBehaviour, GameModelDelegate
{
		//Model
		private GameModel _gameModel;

		/// <summary>
		/// Null until WaitForRevMobStartSession creates it two seconds after Start, so startGame
		/// only shows it if that has already happened.
		/// </summary>
		public RevMobBanner banner;

	public List<GameObject> deadPieces;
	public Sprite whiteSprite;
	public Sprite whiteKingSprite;
	public Sprite blackSprite;
	public Sprite blackKingSprite;
	public Sprite blueSprite;
	public Sprite blueKingSprite;
	public Sprite greenSprite;
	public Sprite greenKingSprite;
	public Sprite orangeSprite;
	public Sprite orangeKingSprite;
	public Sprite pinkSprite;
	public Sprite pinkKingSprite;
	public Sprite yellowSprite;
	public Sprite yellowKingSprite;


	public Sprite kidsBackground;
	public Sprite kidsBackgroundIphone;
	public bool isIphone5;

	/// <summary>
	/// Filled by tag lookup in startGame. Every loop over these arrays reads indices 0 to 11, so
	/// each side needs at least 12 objects with that tag at that moment.
	/// </summary>
	public GameObject[] whitePieces;
	public GameObject[] blackPieces;
	public bool isKidGame;
	
	public bool stopMusic;
	public byte timerAI;
	public Position movesFrom;

	private string animationNameBlinking;
	private string animationNameDeath;
	/// <summary>
	/// Last object passed to ShakeKidsPieces.
	/// </summary>
	public GameObject pieceToStopShaking;
	public bool enableBackBt;
	
	public GameModel gameModel(){
		return _gameModel;
	}
	public GameSettings gameSettings() {
		return _gameModel.gameSettings ();
	}
	
	//Start For Local
		void Awake(){
		// Keeps this provider alive when restartGame reloads the board scene, so _gameModel and
		// the piece arrays persist until prepareNewGame and startGame replace them.
		DontDestroyOnLoad(this);
		
		// Starts the ad session with the per-platform ID table and this object's name; the banner
		// itself is made later in WaitForRevMobStartSession.
		revmob = RevMob.Start(REVMOB_APP_IDS, name);
		}
	
	// check if revmob is ok
	void Start()
	{
		PlayGameServices.enableDebugLog(true);
		StartCoroutine("WaitForRevMobStartSession");
	}
	
	IEnumerator WaitForRevMobStartSession()
	{
		// Gives the ad session two seconds before using it; if starting it failed, revmob is null
		// and no banner is made.
		yield return new WaitForSeconds(2f);
		if (revmob !=null)
		{ 
			revmob.SetTestingMode(RevMob.Test.DISABLED);
			banner = revmob.CreateBanner();
		}
	}
	
	private static readonly Dictionary<string, string> REVMOB_APP_IDS = new Dictionary<string, string>{
		{"Android", "YOUR_REVMOB_ANDROID_APP_ID"},
		{"IOS", "YOUR_REVMOB_IOS_APP_ID"}
	};
	private RevMob revmob;
		
		/// <summary>
		/// Must run before startGame, which reads gameSettings() through the new model. Only the
		/// AIAI case assigns player colors here, and a game type not listed leaves both players
		/// unset.
		/// </summary>
		public void prepareNewGame(GameSettings settings){        
				_gameModel = new GameModel (settings);   
		switch (settings.typeOfGame){
		
		case TypeOfGame.Local:
			_gameModel.player1 = new LocalPlayer();
			_gameModel.player2 = new LocalPlayer();
			break;
		case TypeOfGame.AI:
			_gameModel.player1 = new LocalPlayer();
			_gameModel.player2 = new AIPlayer();
			break;
		case TypeOfGame.OnlineGame:
			_gameModel.player1 = new LocalPlayer();
			_gameModel.player2 = new OnlinePlayer();  // online player
			break;
		case TypeOfGame.AIAI:
			_gameModel.player1 = new AIPlayer();
			_gameModel.player1.color = settings.colorPlayer1;
			_gameModel.player2 = new AIPlayer();      
			_gameModel.player2.color = settings.colorPlayer2;
			break;
		}
		_gameModel.isPlayer1Turn = settings.isPlayer1First;
	}     
	
	public void startGame (){
		whitePieces = GameObject.FindGameObjectsWithTag("White");
		blackPieces = GameObject.FindGameObjectsWithTag("Black");
		
		// Delays nextMove by one second, so it runs after this method has finished skinning pieces
		// and setting up the board.
		StartCoroutine("firstTurn");
		
		deadPieces = new List<GameObject>();
		// Set the sprites in case of kids
		for(int i = 0; i < 12; ++i)
		{	
			// Kid games outside online play switch on the animator and play the color's base clip
			// (setSprite true); every other game sets the static regular sprite for each side's
			// color.
			if(isKidGame && gameSettings().typeOfGame != TypeOfGame.OnlineGame)
			{
				whitePieces[i].GetComponent<Animator>().enabled = true;
				whitePieces[i].GetComponent<Animator>().Play(AnimationNameChecker(gameSettings().colorPlayer1,false,true));
				blackPieces[i].GetComponent<Animator>().enabled = true;
				blackPieces[i].GetComponent<Animator>().Play(AnimationNameChecker(gameSettings().colorPlayer2,false,true));
			}
			
			else
			{
				whitePieces[i].GetComponent<SpriteRenderer>().sprite = SpriteChecker(gameSettings().colorPlayer1,false);
				blackPieces[i].GetComponent<SpriteRenderer>().sprite = SpriteChecker(gameSettings().colorPlayer2,false);
			}
	
		}
	
		// With the iPhone HD menu string and isIphone5, kid games get the phone background and no
		// rescale. Other kid games get the standard kids background and ScaleBackGround, and
		// non-kid or online games only rescale.
		if (Manager.Instance.menuToolKitStr == Consts.IPHONE_HD && isKidGame && isIphone5 &&
		    gameSettings().typeOfGame != TypeOfGame.OnlineGame)
		{
			GameObject.FindGameObjectWithTag("board").GetComponent<SpriteRenderer>().sprite = kidsBackgroundIphone;
			StartCoroutine("AnimatePiecesBlinking");
		}
		else if(isKidGame && gameSettings().typeOfGame != TypeOfGame.OnlineGame)
		{
			GameObject.FindGameObjectWithTag("board").GetComponent<SpriteRenderer>().sprite = kidsBackground;
			StartCoroutine("AnimatePiecesBlinking");
			ScaleBackGround();
		}
		else 
		{ 
			ScaleBackGround();
		}
		
		// Non-kid games play the classical track, kid games outside online play the kids track,
		// and kid online games play nothing; stopMusic silences both.
		if(!isKidGame && !stopMusic)
		{
			Manager.Instance.SoundManager.PlayBeethoven();
		}
		else if(!stopMusic && gameSettings().typeOfGame != TypeOfGame.OnlineGame)
		{
			Manager.Instance.SoundManager.PlayKidsMusic();
		}
		
		StartCoroutine("DisableMovmentForOnline");
		if (Manager.Instance.gameProvider.banner != null)
		{
			banner.Show();
		}
	}
		
	/// <summary>
	/// Walks the indices in order. For index i it keeps looping while that white and black pair is
	/// alive and uncrowned: every 5 seconds a random white piece plays its blink clip, and 3
	/// seconds later the black piece at the same random index does. It moves to i+1 only once pair
	/// i is tagged Dead or King.
	/// </summary>
	private IEnumerator AnimatePiecesBlinking()
	{
		for(int i = 0; i < 12; ++i)
		{
			while(whitePieces != null && whitePieces[i].tag != "Dead" && blackPieces[i].tag != "Dead" && whitePieces[i].tag != "WhiteKing" && blackPieces[i].tag !=  "BlackKing")
			{
				int random = Random.Range(0,12);
				
				yield return new WaitForSeconds(5f);
				
				Animator anim = whitePieces[random].GetComponent<Animator>();
				
				anim.Play(AnimationNameChecker(gameSettings().colorPlayer1,false,false));
				
				yield return new WaitForSeconds(3f);
				
				anim = blackPieces[random].GetComponent<Animator>();
				
				anim.Play(AnimationNameChecker(gameSettings().colorPlayer2,false,false));
				
				
			}
		}
	}
	
	public void AnimateDeadPieces(GameObject pieceToAnimate)
	{
		// Matches on the object name, so a piece renamed WhiteKing or BlackKing by MoveAI plays no
		// death clip, though the death sound still plays.
		if(pieceToAnimate.name == "White")
		{
			pieceToAnimate.GetComponent<Animator>().Play(AnimationNameChecker(gameSettings().colorPlayer1,true,false));
			
		}
		else if(pieceToAnimate.name == "Black")
		{
			pieceToAnimate.GetComponent<Animator>().Play(AnimationNameChecker(gameSettings().colorPlayer2,true,false));
		}
		
		Manager.Instance.SoundManager.PlayDeathSFX();
	}
	
	/// <summary>
	/// Resolves an Animator state name. Dead gives the color's death clip; otherwise setSprite true
	/// gives its base clip and false its blink clip, e.g. (Blue, false, true) gives Consts.BLUE.
	/// Black, White and any other color fall through to the fixed fallback string.
	/// </summary>
	public string AnimationNameChecker(PieceColor _pieceCol, bool dead, bool setSprite)
	{
		
		if(!dead)
		{	
			switch (_pieceCol)
			{
			case PieceColor.Blue:
				return setSprite ? Consts.BLUE : Consts.BLUE_ANIM;
			case PieceColor.Green:
				return setSprite ? Consts.GREEN : Consts.GREEN_ANIM ;
			case PieceColor.Orange:
				return setSprite ? Consts.ORANGE : Consts.ORANGE_ANIM ;
			case PieceColor.Yellow:
				return setSprite ? Consts.YELLOW : Consts.YELLOW_ANIM ;
			case PieceColor.Pink:
				return setSprite ? Consts.PINK : Consts.PINK_ANIM ;
			}
		}
		
		else
		{
			switch (_pieceCol)
			{
			case PieceColor.Blue:
				return Consts.BLUE_DEATH ;
			case PieceColor.Green:
				return Consts.GREEN_DEATH ;
			case PieceColor.Orange:
				return Consts.ORANGE_DEATH ;
			case PieceColor.Yellow:
				return Consts.YELLOW_DEATH;
			case PieceColor.Pink:
				return Consts.PINK_DEATH ;
			}
		}
		
		return "Balls";

	}
	/// <summary>
	/// Maps each of the seven colors to its regular or king sprite from the inspector fields; any
	/// other value returns null.
	/// </summary>
	public Sprite SpriteChecker(PieceColor _pieceCol, bool kingChecking)
	{
		if(!kingChecking)
		{
			switch (_pieceCol)
			{
			case PieceColor.Black:
				return blackSprite;
			case PieceColor.White:
				return whiteSprite;
			case PieceColor.Blue:
				return blueSprite;
			case PieceColor.Green:
				return greenSprite;
			case PieceColor.Orange:
				return orangeSprite;
			case PieceColor.Yellow:
				return yellowSprite;
			case PieceColor.Pink:
				return pinkSprite;
			}
		}
		else
		{
			switch (_pieceCol)
			{
			case PieceColor.Black:
				return blackKingSprite;
			case PieceColor.White:
				return whiteKingSprite;
			case PieceColor.Blue:
				return blueKingSprite;
			case PieceColor.Green:
				return greenKingSprite;
			case PieceColor.Orange:
				return orangeKingSprite;
			case PieceColor.Yellow:
				return yellowKingSprite;
			case PieceColor.Pink:
				return pinkKingSprite;
			}
		}
		
		
		return null;
	}
	
	/// <summary>
	/// After half a second, online games first apply the pending match data, then lock all pieces
	/// if it is not player 1's turn.
	/// </summary>
	private IEnumerator DisableMovmentForOnline()
	{
		yield return new WaitForSeconds(0.5f);
		if(gameSettings().typeOfGame == TypeOfGame.OnlineGame)
		{
			Manager.Instance.GPGTBMultiplayerEventListener.ApplyMatchData();
		}

		if(gameSettings().typeOfGame == TypeOfGame.OnlineGame && !gameModel().isPlayer1Turn)
		{
			Manager.Instance.gameProvider.DisableMovement();
		}
		
	}
	//any types
	private IEnumerator firstTurn(){
		// Used for every turn, not just the first: startGame and playerMadeTurn both start it, so
		// each nextMove comes one second after its trigger.
		yield return new WaitForSeconds (1f);
		_gameModel.nextMove ();
	}
	
	//local
	public void restartGame(){
		// Reloads the board scene; this provider survives it through DontDestroyOnLoad.
		Application.LoadLevel("2d");
	}

	
	//local
	public void playerMadeTurn(Player player, Turn turn){
		// Every turn goes into the history first. A local turn flips isPlayer1Turn and schedules
		// the next nextMove. An AI turn goes to MoveAI, which animates it and flips the turn
		// itself. An online turn is only recorded.
		_gameModel.addTurn (turn);
			
		if (player is LocalPlayer) {
			   
				_gameModel.isPlayer1Turn = !_gameModel.isPlayer1Turn;

            StartCoroutine("firstTurn");            


		} 
		else if (player is AIPlayer) {
				// Starting a coroutine by name allows one argument, here the list of steps in the
				// turn.
				StartCoroutine("MoveAI",turn.moves);
			
		} 
		else if(player is OnlinePlayer) {
		}
	}
	
	//local
	public void gameOver(GameState state){
	}

	
	public void ShakeKidsPieces(GameObject go)
	{
		pieceToStopShaking = go;
		
		Manager.Instance.SoundManager.PlayShakingSFX();
		// Shakes up to 0.1 units on each axis for 2 seconds.
		iTween.ShakePosition(go,iTween.Hash("amount", new Vector3(0.1f,0.1f,0.1f), "time",2));
	}
	
	/// <summary>
	/// Replays an AI turn one step at a time. Each step tweens the piece at startPos to the trigger
	/// at endPos in 0.5 seconds, crowns it on the far row, removes any captured piece, then waits
	/// one second. Afterwards it unlocks pieces, flips the turn, reruns GameAnalysis and asks the
	/// model for the next move.
	/// </summary>
	IEnumerator MoveAI(List<Move> _moves)
	{
		for (int i = 0; i < _moves.Count; ++i) 
		{	
			GameObject AImove = GameObManager.pieces[_moves[i].startPos];
			
			GameObject AImoveEnd = GameObManager.boardTriggers[_moves[i].endPos];
			
			// Sets z to -8 before the tween, which then moves it to the trigger's own z.
			AImove.transform.position = new Vector3(AImove.transform.position.x, AImove.transform.position.y, -8f);
			
			Vector3 tempVec = AImoveEnd.transform.position;
			
			// Check if it was a regular
			if (AImove.tag == "zBlack")
			{
				// Strips the lock prefix that DisableMovement added, but only for black tags.
				AImove.tag = "Black"; 
			}
			// Check if it was a King
			else if(AImove.tag == "zBlackKing")
			{
				AImove.tag = "BlackKing"; 
			}
			
			// The oncomplete message calls PlaySFXAI on this provider when the slide ends, so that
			// method name must not change.
			iTween.MoveTo(AImove,iTween.Hash("x",tempVec.x,"y",tempVec.y,"z",tempVec.z, "time",0.5f,"easetype", iTween.EaseType.linear, "oncomplete", "PlaySFXAI","oncompletetarget", gameObject ));
			
			// This check if there a king transformation --> this should be here because it checks the end pos row
			if(_moves[i].endPos.row == 0 && !_gameModel.isPlayer1Turn)
			{
				// Row 0 crowns when it is not player 1's turn, and row rows-1 crowns when it is.
				// The animator is switched off so that the king sprite set below is what shows.
				if(AImove.GetComponent<Animator>().enabled)
				{
					AImove.GetComponent<Animator>().enabled = false;
				}
				AImove.gameObject.GetComponent<SpriteRenderer>().sprite = Manager.Instance.gameProvider.SpriteChecker(gameSettings().colorPlayer2,true);
				AImove.gameObject.tag = "BlackKing";
				AImove.gameObject.name = "BlackKing";
			}
			
			else if(_moves[i].endPos.row == _gameModel.rows - 1 && _gameModel.isPlayer1Turn)
			{
				if(AImove.GetComponent<Animator>().enabled)
				{
					AImove.GetComponent<Animator>().enabled = false;
				}
				AImove.gameObject.GetComponent<SpriteRenderer>().sprite = Manager.Instance.gameProvider.SpriteChecker(gameSettings().colorPlayer1,true);
				AImove.gameObject.tag = "WhiteKing";
				AImove.gameObject.name = "WhiteKing";
			}
			
			// After the move is completed -->  this check if there a piece was to be killed
			if(_moves[i].killedPos != Position.PositionNone )
			{
				// Check if the pos really exists
				if(GameObManager.pieces.ContainsKey(_moves[i].killedPos ))
				{	
					// Every later line reaches the captured object through pieces[killedPos], so
					// removing it from pieces must stay last.
					deadPieces.Add(GameObManager.pieces[_moves[i].killedPos ]);
					
					if(isKidGame)
					{
						Manager.Instance.gameProvider.AnimateDeadPieces(GameObManager.pieces[_moves[i].killedPos ]);
					}
					
					GameObManager.killedPieces.Remove(GameObManager.pieces[_moves[i].killedPos ]);
					
					yield return new WaitForSeconds(0.5f);
					
					// If it is not player 1's turn, the piece flies to y 8.34 with x in -2.5..6;
					// otherwise it flies to y -8.34 with x in -6..2.6.
					if(!_gameModel.isPlayer1Turn)
					{
						iTween.MoveTo(GameObManager.pieces[_moves[i].killedPos ],iTween.Hash("x",Random.Range(-2.5f,6f),"y", 8.34f,"z", Random.Range(-7,-9), "time",1 ,"easetype", iTween.EaseType.linear));
					}
					else
					{
						iTween.MoveTo(GameObManager.pieces[_moves[i].killedPos ],iTween.Hash("x",Random.Range(-6f,2.6f),"y" , -8.34f,"z", Random.Range(-7,-9), "time",1 ,"easetype", iTween.EaseType.linear));
					}
					
					// The Dead tag can also end AnimatePiecesBlinking's loop for the index holding
					// this piece.
					GameObManager.pieces[_moves[i].killedPos ].tag = "Dead";
					
					GameObManager.pieces.Remove(_moves[i].killedPos );
					
					// triggedWithMe is keyed by the numeric form of the position tag.
					GameObManager.triggedWithMe.Remove(System.Convert.ToInt32(_moves[i].killedPos.ToTag()));
				}
			}
			yield return new WaitForSeconds(1f);
		}
		print("AI Calling Game Ruls");
		EnableMovement ();
		// The turn flips only after every step is animated, and GameAnalysis then sees the new
		// turn and the updated occupancy.
		_gameModel.isPlayer1Turn = !_gameModel.isPlayer1Turn;
		Manager.Instance.gameRules.GameAnalysis(_gameModel.turnHistory, GameObManager.triggedWithMe);
		_gameModel.nextMove ();
	}
	
	
	
	/// <summary>
	/// Target of iTween's oncomplete message in MoveAI.
	/// </summary>
	void PlaySFXAI()
	{
		Manager.Instance.SoundManager.PlayPieceMoveSFX();
	}
	
	public void EnableMovementAfterAI(float delay)
	{
		StartCoroutine("IEnableMovementAfterAI", delay);
	}
	
	/// <summary>
	/// After the delay, pieces are unlocked only when gameRules.pieceCanAttack is empty. Online
	/// games relock at once, so they stay locked here.
	/// </summary>
	IEnumerator IEnableMovementAfterAI(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		if(Manager.Instance.gameRules.pieceCanAttack.Count == 0)
		{	
		EnableMovement();
			
			if(gameSettings().typeOfGame == TypeOfGame.OnlineGame)
			{
				DisableMovement();
			}
		}
		
			
	}
	
	public void CallGameAnalyse(float delay, Turn turn, List<Move> moves)
	{
		StartCoroutine(iCallGameAnalyse(delay, turn, moves));
	}

	/// <summary>
	/// Empties the caller's list at once, before the delay. The player is chosen from isPlayer1Turn
	/// before playerMadeTurn can flip it. Analysis runs between an unlock and a relock, so all
	/// pieces end up locked.
	/// </summary>
	IEnumerator iCallGameAnalyse(float delay, Turn turn, List<Move> moves)
	{
		moves.Clear();
		yield return new WaitForSeconds(delay);
		Player player = gameModel().isPlayer1Turn ? gameModel().player1 : gameModel().player2;
		playerMadeTurn (player, turn);
		EnableMovement ();
		Manager.Instance.gameRules.GameAnalysis(gameModel().turnHistory, GameObManager.triggedWithMe);
		DisableMovement ();
		
	}
	
	/// <summary>
	/// Locks pieces by prefixing their tags with z, e.g. Black becomes zBlack and WhiteKing becomes
	/// zWhiteKing. A pair at index i is skipped if either tag already starts with z, so tags never
	/// gain a second prefix.
	/// </summary>
	public void DisableMovement()
	{
		print ("Disable Movement");
		for( int i = 0; i < 12 ; ++i){
			if(whitePieces[i].gameObject.tag.Substring(0,1) != "z" && blackPieces[i].gameObject.tag.Substring(0,1) != "z")
			{
			whitePieces[i].gameObject.tag = "z" + whitePieces[i].gameObject.tag ;
			blackPieces[i].gameObject.tag = "z" + blackPieces[i].gameObject.tag;
			}
		}
	}
	
	/// <summary>
	/// TrimStart removes every leading z, so one call undoes any number of prefixes; in AI games it
	/// also sets the back button flag.
	/// </summary>
	public void EnableMovement()
	{	
		print ("Enable Movement");
		for( int i = 0; i < 12 ; ++i){
			whitePieces[i].gameObject.tag = whitePieces[i].gameObject.tag.TrimStart ('z');
			blackPieces[i].gameObject.tag = blackPieces[i].gameObject.tag.TrimStart ('z');
		}
		
		if(gameSettings().typeOfGame == TypeOfGame.AI)
		{
			enableBackBt = true;
		}
		
	}
	
	/// <summary>
	/// Stops every coroutine on this provider, including the blinking loop and any pending
	/// firstTurn or MoveAI.
	/// </summary>
	public void StopAllCour()
	{
		StopAllCoroutines();
	}


	/// <summary>
	/// Stretches the board vertically by a tenth of the camera size, e.g. CameraSize 10 gives scale
	/// (1, 1) and 12 gives (1, 1.2); the width stays 1.
	/// </summary>
	private void ScaleBackGround()
	{
		GameObject board = GameObject.FindGameObjectWithTag("board");
		print("ff "+board);
		float scaleMul = Manager.Instance.CameraSize * 0.10f;

		print("fwewe " + scaleMul + " fg " + Manager.Instance.CameraSize);
		board.transform.localScale = new Vector2(1f,scaleMul);
		
		print(scaleMul);	
	}
	
	List<int> listBytes;
	/// <summary>
	/// Copies the 32 entries last written by UpdateBoardData into a fresh list of ints.
	/// </summary>
	public List<int> GetBoardData()
	{
		listBytes = new List<int>();
		
		for( int i = 0 ; i < pieces.Length ; ++i)
		{
			listBytes.Add (pieces[i]);
		}
		
		return listBytes;
	}

	/// <summary>
	/// Both counts are recomputed by every UpdateBoardData call.
	/// </summary>
	int whitePiecesCount = 0;
	int blackPiecesCount = 0;
	/// <summary>
	/// One entry per dark square; each block of four indices shares one cell value, running from 7
	/// down to 0.
	/// </summary>
	private byte[] pieces = new byte[32];
	/// <summary>
	/// Packs the squares where row + cell is even into pieces[] at index (7 - cell) * 4 + row / 2.
	/// It writes the piece id there, or 0 when gamePosition lacks the square; e.g. (0,0) goes to
	/// index 28 and (1,7) to index 0. The 32 such squares fill indices 0 to 31 exactly once. It
	/// then counts ids 4 and 5 as black and ids 2 and 3 as white.
	/// </summary>
	public void UpdateBoardData (Dictionary<Position, byte> gamePosition)
	{
		Position position;
		
		for (int i = 0; i < 8; i++)
		{
			for (int j = 0; j < 8; j++)
			{
				position = new Position(i,j);
				
				// calculate 
				int index = ((7 - j) * 4 + i / 2);
				
				// for the regular board we are only interested in the black tiles
				
				if ((i + j)%2 == 0)
				{
					// Check if there are pieces in this postion
					if(gamePosition.ContainsKey(position))
					{
						byte pieceId = gamePosition[position];
						
						pieces[index] = pieceId;
					}
					
					// else no pieces we iposition there is emptiness
					else
					{
						pieces[index] = 0;
					}
				}
			}
		} // for (i...).....
		
		whitePiecesCount = 0;
		blackPiecesCount = 0;
		
		for( int i = 0 ; i < 32 ; ++i)
		{
			if(pieces[i] == 4 || pieces[i] == 5)
			{
				blackPiecesCount++;
			}
			
			else if(pieces[i] == 2 || pieces[i] == 3)
			{
				whitePiecesCount++;
			}
		}
	}

	/// <summary>
	/// Inverts the packing in UpdateBoardData through an intermediate number (row+1)*100 +
	/// (cell+1). For example, index 0 gives 208, so (1, 7), and index 28 gives 101, so (0, 0). Only
	/// the array's length is used.
	/// </summary>
	public List<Position> indexToPositionList ( int[] byteData )
	{
		List<Position> listPositions = new List<Position>() ;	
		
		// Index to Position
		for(int i = 0 ; i < byteData.Length ; ++i)
		{
			// index -> position string
			int iPos = (((i % 4 + 1)*2 - (Mathf.FloorToInt(i/4) % 2))*100 + (8 - Mathf.FloorToInt(i/4))); 
			
			int row = Mathf.FloorToInt(iPos/100) - 1;
			int cell = iPos%100 - 1;
			
			Position position = new Position( row , cell);
			
			listPositions.Add(position);
		}
		
		return listPositions;
	}

}

/// <summary>
/// Row and cell holder for one end of a move in the JSON form of a turn; EndPos and KilledPos have
/// the same shape.
/// </summary>
public class StartPos
{
	public StartPos()
	{
	}
	
	public int cell {get; set;}
	public int row {get; set;}
}

public class EndPos
{
	public EndPos()
	{
	}
	
	public int cell {get; set;}
	public int row {get; set;}
}

public class KilledPos
{
	public KilledPos()
	{

	}

	public int cell {get; set;}
	public int row {get; set;}
}

/// <summary>
/// One step of a turn, with its three squares and a king flag.
/// </summary>
public class MoveJson
{
	public MoveJson ()
	{
	}

	public StartPos startPos {get; set;}
	public EndPos endPos {get; set;}
	public KilledPos killedPos {get; set;}
	public bool isKing {get; set;}
}

/// <summary>
/// A turn as data: the side, its steps, and the 32-entry board list that GetBoardData returns.
/// </summary>
public class TurnJson
{
	public TurnJson ()
	{
	}

	public bool isWhite {get; set;}
	public List<MoveJson> moves {get; set;}

	public List<int> boardData{get; set;}
}
