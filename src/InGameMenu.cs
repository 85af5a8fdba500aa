/*
 * Runs the in-game overlay for a checkers match: a top bar with settings, an optional undo button
 * and a countdown, plus an end-of-game result panel and a give-in confirmation panel. Awake picks
 * the sprite atlas for the device and language before Start builds the main bar and prepares a new
 * game through the manager's game provider. Each panel is built lazily by CreateButtons for the
 * current value of menu, and HandleMenu then shows or hides the sprites of every group that
 * exists. The undo path replays the last two turns backwards with timed iTween moves while
 * movement and the undo button are locked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Menu states; CreateButtons builds the sprites for one state and HandleMenu switches visibility
/// to it.
/// </summary>
public enum GameMenu {Main, Settings, End,GiveIn}

public class InGameMenu : MonoBehaviour {

	
	/// <summary>
	/// Must be set before CreateButtons or HandleMenu is called, since both switch on it.
	/// </summary>
	private GameMenu menu;
	
	/// <summary>
	/// Winner colour read by the End branch of HandleMenu to pick which of the seven result sprites
	/// to reveal.
	/// </summary>
	private PieceColor pieceColor;
	
	public UIToolkit menuToolKit;
	
	private UIButton btBack;
	private UIButton btHome;
	private UIButton btHomeSettings;
	private UIButton btSettings;
	private UIButton btReplay;
	private UIButton btBlackWon;
	private UIButton btWhiteWon;
	private UIButton btDraw;
	private UIButton btSoundControl;
	private UIButton btReplayInGame;
	private UIButton btWon;
	
	private UISprite bgResuilt;
	private UISprite spGiveIn;
	private UISprite spGiveInTxt;


	
	private UIToggleButton tgSound;
	
	/// <summary>
	/// Vertical offset shared by the back button (top right) and the settings button (top left), so
	/// both sit on the same row.
	/// </summary>
	public static float btSettingPos;
	
	private UISprite whitePiece;
	private UISprite blackPiece;
	private UISprite bluePiece;
	private UISprite greenPiece;
	private UISprite orangePiece;
	private UISprite pinkPiece;
	private UISprite yellowPiece;
		
	private UIText text;
	private UITextInstance txtTimer;
	
	private UIButton btYes;
	private UIButton btNo;

	
	
	//piece for move back
	public static GameObject deadPiece;
	/// <summary>
	/// Static, so other scripts can reach the piece being moved back during an undo.
	/// </summary>
	public static GameObject pieceToMove;
	private GameObject simpleMoveObj;
	
	/// <summary>
	/// Turn being undone; held as a field so the second pass of BackMove can reuse it if the
	/// history is already empty.
	/// </summary>
	private Turn t;
	/// <summary>
	/// Open/closed state of the settings drawer: 1 after a press that opens it, reset to 0 on the
	/// next press.
	/// </summary>
	private int settingCounter;
	
	public string whoWon = string.Empty;

	private int backBtCounter = 1;

	/// <summary>
	/// Awake runs before Start, so the atlas chosen here is in place when Start creates the UIText
	/// and buttons on menuToolKit.
	/// </summary>
	private void Awake(){

		Singleton<Manager>.Instance.getDevice();

		SetUIToolKit ();
	}

	/// <summary>
	/// Builds only the Main group; End and GiveIn are created on first use by ShowEndManu and
	/// ShowGiveInMenu.
	/// </summary>
	void Start () {

       
		// The text instance that txtTimer is added to in CreateButtons; it must exist before
		// CreateButtons runs.
		text = new UIText(menuToolKit,Singleton<Manager>.Instance.menuToolKitStr,"1234_0.png");
		menu = GameMenu.Main;
		
		CreateButtons();
		
		Singleton<Manager>.Instance.gameProvider.prepareNewGame(Singleton<Manager>.Instance.gameProvider.gameSettings());


		//StartCorine timer
		if(EnableTimer())
			StartCoroutine("Timer");
	}

	/// <summary>
	/// Counts down one whole second per iteration and shows the remaining time; started only when
	/// EnableTimer allows it, and stopped by HandleMenu when the End panel opens.
	/// </summary>
	IEnumerator Timer(){
		
		// timerAI is in minutes, so a value of 2 gives 120 seconds and the first tick shows 119 s
		// as "1.59".
		float timer = Singleton<Manager>.Instance.gameProvider.timerAI * 60;
		
		while (timer > 0) {
			
			yield return new WaitForSeconds(1);
			
			timer --;
			TimeSpan t = TimeSpan.FromSeconds(timer);
			// Seconds are not zero-padded: 65 seconds remaining displays as "1.5".
			txtTimer.text = string.Empty + t.Minutes + "." + t.Seconds;
			
			// The end screen fires once, on the tick that reaches 0; player 2's colour is shown as
			// the winner.
			if(timer <= 0){
				Singleton<Manager>.Instance.InGameMenuOb.ShowEndManu(Singleton<Manager>.Instance.gameProvider.gameSettings().colorPlayer2);
			}
		}
	}
	
	/// <summary>
	/// Adds the sprites for the current menu value only; calling it twice for the same state adds a
	/// second copy, which is why callers check bgResuilt or spGiveIn for null first.
	/// </summary>
	void CreateButtons(){
		
		
		switch(menu){
			
		case GameMenu.Main:




			// The undo button is only offered against the AI at depth 3 or lower; otherwise btBack
			// stays null and every later use checks for that.
			if( AIPlayer.aiDepth <= 3 && Singleton<Manager>.Instance.gameProvider.gameModel().gameSettings().typeOfGame == TypeOfGame.AI)
			{
				//btBack
				btBack = UIButton.create(menuToolKit, "button_back_01.png", "button_back_02.png");
				btBack.positionFromTopRight(btSettingPos,0.01f);
				btBack.onTouchUpInside += HandleBackBt;
			}
			else 
			{
				btBack = null;
			}
			
			//btSetting
			btSettings = UIButton.create(menuToolKit, "button_settings_01.png", "button_settings_02.png");
			btSettings.positionFromTopLeft(btSettingPos,0.01f);
			btSettings.onTouchUpInside += HandleSettingBt;
			//btHomeSettingMenu
			btHomeSettings = UIButton.create(menuToolKit, "button_home_01.png", "button_home_02.png");
			// Parented to btSettings, so positionFromLeft offsets (1.5, 3, 4.5) place the drawer
			// buttons in a row beside the settings button; all start hidden until HandleSettingBt
			// opens the drawer.
			btHomeSettings.parentUIObject = btSettings;
			btHomeSettings.positionFromLeft(1.5f);
			btHomeSettings.onTouchUpInside += HandleHomeBt;
			btHomeSettings.hidden = true;
		
			//btReplayInGameMenu
			btReplayInGame = UIButton.create(menuToolKit, "button_replay_01.png", "button_replay_02.png");
			btReplayInGame.parentUIObject = btSettings;
			btReplayInGame.positionFromLeft(3f);
			btReplayInGame.onTouchUpInside += HandleBtReplayInGame;
			btReplayInGame.hidden = true;
			//tgSoundMenu
			tgSound = UIToggleButton.create(menuToolKit, "button_sound_01.png", "button_sound_02.png","button_sound_01.png");
			tgSound.parentUIObject = btSettings;
			tgSound.positionFromLeft(4.5f);
			tgSound.onToggle += HandleSoundTGBt;
			tgSound.hidden = true;
			

			//timerText
			txtTimer = text.addTextInstance(string.Empty);
			txtTimer.positionFromTop(0.02f);
			
			break;
		case GameMenu.Settings:
			break;
		case GameMenu.End:

			//bgResulit
			bgResuilt =menuToolKit.addSprite("bg_result.png",0,0,5);
			bgResuilt.positionCenter ();
			//btHomeEndMenue
			btHome = UIButton.create(menuToolKit, "button_home_01.png", "button_home_02.png");
			btHome.parentUIObject = bgResuilt;
			btHome.positionFromBottomLeft(0.12f,0.2f);
			btHome.onTouchUpInside += HandleHomeBt;
			//btReplayEndMenu
			
			btReplay = UIButton.create(menuToolKit, "button_replay_01.png", "button_replay_02.png");
			btReplay.parentUIObject = bgResuilt;
			btReplay.positionFromBottomRight (0.12f,0.2f);
			btReplay.onTouchUpInside += HandleoReplayBt;
			//btwon
			btWon = UIButton.create(menuToolKit, "won!.png", "won!.png");
			btWon.parentUIObject = bgResuilt;
			btWon.positionFromTopRight(0.2f,0.1f);
			btWon.hidden = true;
			//btDraw
			btDraw = UIButton.create(menuToolKit, "draw!.png", "draw!.png");
			btDraw.parentUIObject = bgResuilt;
			btDraw.positionFromTop (0.2f);
			btDraw.hidden = true;
			//white won
			whitePiece = menuToolKit.addSprite("chekker white won!.png",0,0);
			whitePiece.parentUIObject = bgResuilt;
			whitePiece.positionFromTopLeft(0.1f,0.25f);
			whitePiece.hidden = true;
			//black won
			blackPiece = menuToolKit.addSprite("chekker black won!.png",0,0);
			blackPiece.parentUIObject = bgResuilt;
			blackPiece.positionFromTopLeft(0.1f,0.25f);
			blackPiece.hidden = true;
			//blue won
			bluePiece = menuToolKit.addSprite("blue chekker won!.png",0,0);
			bluePiece.parentUIObject = bgResuilt;
			bluePiece.positionFromTopLeft(0.1f,0.25f);
			bluePiece.hidden = true;
			//green won
			greenPiece = menuToolKit.addSprite("green chekker won!.png",0,0);
			greenPiece.parentUIObject = bgResuilt;
			greenPiece.positionFromTopLeft(0.1f,0.25f);
			greenPiece.hidden = true;
			//orangefWON
			orangePiece = menuToolKit.addSprite("orange chekker won!.png",0,0);
			orangePiece.parentUIObject = bgResuilt;
			orangePiece.positionFromTopLeft(0.1f,0.25f);
			orangePiece.hidden = true;
			//pink won
			pinkPiece = menuToolKit.addSprite("pink chekker won!.png",0,0);
			pinkPiece.parentUIObject = bgResuilt;
			pinkPiece.positionFromTopLeft(0.1f,0.25f);
			pinkPiece.hidden = true;
			//yellow won
			yellowPiece = menuToolKit.addSprite("yellow chekker won!.png",0,0);
			yellowPiece.parentUIObject = bgResuilt;
			yellowPiece.positionFromTopLeft(0.1f,0.25f);
			yellowPiece.hidden = true;
			
			break;

		case GameMenu.GiveIn:

			//bgResulit
			spGiveIn =menuToolKit.addSprite("bg_result.png",0,0,5);
			spGiveIn.positionCenter ();

			//spGiveInTxt
			spGiveInTxt = menuToolKit.addSprite("give_in.png",0,0,1);
			spGiveInTxt.parentUIObject = spGiveIn;
			spGiveInTxt.positionFromTop(0.2f);

			btYes = UIButton.create(menuToolKit, "button_yes_off.png", "button_yes_on.png");
			btYes.parentUIObject = spGiveIn;
			btYes.positionFromBottomLeft(0.12f,0.1f);
			btYes.onTouchUpInside += HandleBtYes;

			btNo = UIButton.create(menuToolKit, "button_no_off.png", "button_no_on.png");
			btNo.parentUIObject = spGiveIn;
			btNo.positionFromBottomRight (0.12f,0.1f);
			btNo.onTouchUpInside += HandleBtNo;
			
			break;
			
		}
	}

	/// <summary>
	/// Declining hands control back to the board and restores the main bar.
	/// </summary>
	private void HandleBtNo (UIButton obj)
	{
		Singleton<Manager>.Instance.gameProvider.EnableMovement();
		menu = GameMenu.Main;
		HandleMenu();
	}

	/// <summary>
	/// Giving in shows player 2's colour as the winner, as the timer does when it runs out.
	/// </summary>
	private void HandleBtYes (UIButton obj)
	{
		menu = GameMenu.End;
		ShowEndManu(Singleton<Manager>.Instance.gameProvider.gameSettings().colorPlayer2);

		Singleton<Manager>.Instance.gameRules.PlayWinLoseSFX( Singleton<Manager>.Instance.gameProvider.gameModel() );
	}

	private void HandleBtReplayInGame (UIButton obj)
	{
		Singleton<Manager>.Instance.InGameMenuOb.ResetGame ();
	}

	/// <summary>
	/// A selected toggle means music is off; stopMusic on the provider keeps that choice so
	/// HandleSettingBt can restore the toggle's look.
	/// </summary>
	private void HandleSoundTGBt (UIToggleButton sender, bool selected)
	{
		if(selected){

			Singleton<Manager>.Instance.gameProvider.stopMusic = true;
			Singleton<Manager>.Instance.SoundManager.StopBackgroundMusic ();
		}
		else{
			
			Singleton<Manager>.Instance.gameProvider.stopMusic = false;
			Singleton<Manager>.Instance.SoundManager.ResumeBackgroundMusic ();
		}
	}

	/// <summary>
	/// Undo is accepted only on player 1's turn with more than one turn recorded, since BackMove
	/// reverts two turns.
	/// </summary>
	private void HandleBackBt(UIButton obj)
	{
		GameModel gameModel = Singleton<Manager>.Instance.gameProvider.gameModel();
		if (gameModel.turnHistory.Count > 1 && gameModel.isPlayer1Turn)
		{
			backBtCounter++;
			StartCoroutine ("BackMove");
		}
	}

	/// <summary>
	/// Two passes undo the latest turn each time, normally the AI's reply and then the player's
	/// move, animating each reverted move with a 0.5 s pause.
	/// </summary>
	private IEnumerator BackMove(){
	
		
		print("gjajds");
		

		GameModel gameModel = Singleton<Manager>.Instance.gameProvider.gameModel();
		List<GameObject> deadPieces = Singleton<Manager>.Instance.gameProvider.deadPieces;
		for(int j=0; j<2; j++)
		{
			//turn history
			if (gameModel.turnHistory.Count > 0)
				t =	( gameModel.turnHistory[gameModel.turnHistory.Count-1] );
			
			// List.Reverse works in place, so the turn's moves are undone from last to first.
			t.moves.Reverse();
			
			for (int i = 0; i < t.moves.Count; i++)
			{
				// A capture first returns the most recently captured piece to the square it was
				// taken on, then moves the capturing piece back.
				if(t.moves[i].killedPos !=  Position.PositionNone){
					btBack.disabled = true;
					// Captured pieces are assumed to be stacked in order, so the last entry
					// belongs to the newest capture being undone.
					deadPiece = Singleton<Manager>.Instance.gameProvider.deadPieces[Singleton<Manager>.Instance.gameProvider.deadPieces.Count-1];
					GameObject deadPieceStartPos = GameObManager.boardTriggers[t.moves[i].killedPos];
					MoveBackWithItween( deadPiece,deadPieceStartPos);
					// The 0.5 s wait outlasts the 0.4 s tween, so each animation finishes before
					// the next one starts.
					yield return new WaitForSeconds(0.5f); 
					if(GameObManager.pieces.ContainsKey(t.moves[i].endPos)){
						GameObject simpleMoveObj = GameObManager.pieces[t.moves[i].endPos];
						pieceToMove = simpleMoveObj;
						GameObject simpleMoveTo = GameObManager.boardTriggers[t.moves[i].startPos];
						// The model is reverted and the turn and dead piece dropped from their
						// lists before the animation plays.
						gameModel.RevertMove(t.moves[i]);
						gameModel.turnHistory.Remove(t);
						deadPieces.Remove(deadPieces[deadPieces.Count-1]);
						MoveBackWithItween(simpleMoveObj,simpleMoveTo);
						yield return new WaitForSeconds(0.5f);
					}
				}
				else {
					
					if(GameObManager.pieces.ContainsKey(t.moves[i].endPos)){
						pieceToMove = GameObManager.pieces[t.moves[i].endPos];
						GameObject simpleMoveTo = GameObManager.boardTriggers[t.moves[i].startPos];
						gameModel.RevertMove(t.moves[i]);
						gameModel.turnHistory.Remove(t);
						MoveBackWithItween(pieceToMove,simpleMoveTo);
						yield return new WaitForSeconds(0.5f); 
					}
				}
				
			}
		}
		// Flag on the provider set once both passes have run.
		Singleton<Manager>.Instance.gameProvider.enableBackBt = true;
	}


	/// <summary>
	/// Restores the captured piece's tag from its object name, disables undo, and tweens from to
	/// the square of to.
	/// </summary>
	private void MoveBackWithItween(GameObject from, GameObject to){
	


	// Only the four names listed get their tag restored; any other name leaves the tag unchanged.
	if(deadPiece != null){
		switch (deadPiece.name)
		{
		case "White":
			deadPiece.tag = "White";
			break;
		case "Black":
			deadPiece.tag = "Black";
			break;
		case "WhiteKing":
			deadPiece.tag = "WhiteKing";
			break;
		case "BlackKing":
			deadPiece.tag = "BlackKing";
			break;
		}
	}
		btBack.disabled = true;
		// The piece is set to z −8 before the tween, and the tween ends 0.2 below the target
		// square's z.
		from.transform.position = new Vector3(from.transform.position.x,from.transform.position.y,-8f);
		Vector3 toPos = to.transform.position;
		// Linear 0.4 s move; the completion callback is sent to this object and does nothing.
		iTween.MoveTo(from, iTween.Hash("x", toPos.x,"y",toPos.y,"z",toPos.z-0.2f,"time", 0.4f,"easetype", iTween.EaseType.linear,  "oncomplete", "SimpleMoveObjComplete", "oncompletetarget", gameObject));
	}

	private void SimpleMoveObjComplete ()
	{
		
	}


	/// <summary>
	/// Public entry that runs ChangeBackSprites as a coroutine on this component.
	/// </summary>
	public void StartCoruntineToChangeSprites(byte _pieceSprite, Position pos){

		StartCoroutine(ChangeBackSprites(_pieceSprite,pos));
	}

	/// <summary>
	/// After a half-second delay, resets the piece at pos to its plain or king sprite for the
	/// owner's colour, then unlocks undo and movement and reruns GameAnalysis.
	/// </summary>
	private IEnumerator ChangeBackSprites(byte _pieceSprite,Position pos){
			
		GameModel gameModel = Singleton<Manager>.Instance.gameProvider.gameModel();
		yield return new WaitForSeconds(0.5f);
		// The byte is read as a Piece.PieceType; values matching none of the four cases change
		// nothing but still reach the unlock below.
		switch ((Piece.PieceType)_pieceSprite)
		{
		case Piece.PieceType.White:
			GameObManager.pieces[pos].GetComponent<SpriteRenderer>().sprite = Singleton<Manager>.Instance.gameProvider.SpriteChecker(gameModel.gameSettings().colorPlayer1,false);
			// Kid games also restart the piece's animation; only the non-king cases do this.
			if(Singleton<Manager>.Instance.gameProvider.isKidGame){
				GameObManager.pieces[pos].GetComponent<Animator>().Play(Singleton<Manager>.Instance.gameProvider.AnimationNameChecker(gameModel.gameSettings().colorPlayer1,false,false));
			}
			GameObManager.pieces[pos].tag = "White";
			break;
		case Piece.PieceType.WhiteKing:
			GameObManager.pieces[pos].GetComponent<SpriteRenderer>().sprite = Singleton<Manager>.Instance.gameProvider.SpriteChecker(gameModel.gameSettings().colorPlayer1,true);
			GameObManager.pieces[pos].tag = "WhiteKing";		
			break;
		case Piece.PieceType.Black:
			GameObManager.pieces[pos].GetComponent<SpriteRenderer>().sprite = Singleton<Manager>.Instance.gameProvider.SpriteChecker(gameModel.gameSettings().colorPlayer2,false);

			if(Singleton<Manager>.Instance.gameProvider.isKidGame){
				GameObManager.pieces[pos].GetComponent<Animator>().Play(Singleton<Manager>.Instance.gameProvider.AnimationNameChecker(gameModel.gameSettings().colorPlayer2,false,false));
			}
			GameObManager.pieces[pos].tag = "Black";
			break;
		case Piece.PieceType.BlackKing:
			GameObManager.pieces[pos].GetComponent<SpriteRenderer>().sprite = Singleton<Manager>.Instance.gameProvider.SpriteChecker(gameModel.gameSettings().colorPlayer2,true);

			GameObManager.pieces[pos].tag = "BlackKing";
			break;
		}
	
		// Second pause before re-enabling the back button, movement and game analysis.
		yield return new WaitForSeconds(0.5f);
		btBack.disabled = false;
		Singleton<Manager>.Instance.gameProvider.EnableMovement();
		Singleton<Manager>.Instance.gameRules.GameAnalysis(gameModel.turnHistory,GameObManager.triggedWithMe);
	}

	/// <summary>
	/// Movement is re-enabled and pieces are animated back before the scene reloads two seconds
	/// later.
	/// </summary>
	public void ResetGame(){
		
		Singleton<Manager>.Instance.gameProvider.EnableMovement();

		Singleton<Manager>.Instance.gameRules.BackToPosAnim();
		StartCoroutine("RestartGame");
	}
	
	/// <summary>
	/// Hides the result panel first, then starts the reset through the manager's menu reference.
	/// </summary>
	private void HandleoReplayBt(UIButton obj){

		menu = GameMenu.Main;
		HandleMenu();
		Singleton<Manager>.Instance.InGameMenuOb.ResetGame ();
	}
	
	/// <summary>
	/// The two-second delay leaves time for the BackToPosAnim animation before scene "2d" is
	/// reloaded.
	/// </summary>
	private IEnumerator RestartGame(){
	
		yield return new WaitForSeconds(2);
		Application.LoadLevel("2d");
	}

	/// <summary>
	/// Stops the provider's coroutines and the music before loading scene index 1.
	/// </summary>
	private void HandleHomeBt(UIButton obj){

		Singleton<Manager>.Instance.gameProvider.StopAllCour();
		Singleton<Manager>.Instance.SoundManager.StopBackgroundMusic();
		Application.LoadLevel(1);
	}

	/// <summary>
	/// Creates the give-in panel the first time and only switches visibility after that.
	/// </summary>
	public void ShowGiveInMenu(){
	
		if(spGiveIn==null){
			menu = GameMenu.GiveIn;
			CreateButtons();
			HandleMenu();
			
		}
		else{
			
			menu = GameMenu.GiveIn;
			HandleMenu();
		}
	}
	
	/// <summary>
	/// Draw result: shares the match closing and panel setup with the winner version, then swaps
	/// the winner label for the draw label.
	/// </summary>
	public void ShowEndManu(){



		// Google Play matches are closed on the service before the result is shown; an AppWarp game
		// has no match.
		if(Singleton<Manager>.Instance.gameProvider.gameSettings().typeOfGame == TypeOfGame.OnlineGame && !GlobalContext.isOnlineGame){
	
			//end Match
			GPGTurnBasedMultiplayer.finishMatchWithoutData(Singleton<Manager>.Instance.GPGTBMultiplayerEventListener.currentMatch.matchId);
		}


		Singleton<Manager>.Instance.gameProvider.DisableMovement();

		if(bgResuilt==null){
			menu = GameMenu.End;
			CreateButtons();
			HandleMenu();
		
		}
		else{

			menu = GameMenu.End;
			HandleMenu();
		}
		
			
		// These hides must come after HandleMenu, whose End branch has just revealed btWon and a
		// colour sprite.
		btWon.hidden = true;
		blackPiece.hidden = true;
		whitePiece.hidden = true;
		greenPiece.hidden = true;
		bluePiece.hidden = true;
		orangePiece.hidden = true;
		yellowPiece.hidden = true;
		pinkPiece.hidden = true;
		
		btHomeSettings.hidden = true;
		tgSound.hidden = true;

		btDraw.hidden = false;
	
	}

	/// <summary>
	/// Winner result; _col chooses which coloured piece appears on the panel.
	/// </summary>
	public void ShowEndManu(PieceColor _col){

		if(Singleton<Manager>.Instance.gameProvider.gameSettings().typeOfGame == TypeOfGame.OnlineGame && !GlobalContext.isOnlineGame){
			
			//end Match
			GPGTurnBasedMultiplayer.finishMatchWithoutData(Singleton<Manager>.Instance.GPGTBMultiplayerEventListener.currentMatch.matchId);
		}


		Singleton<Manager>.Instance.gameProvider.DisableMovement();
		// Stored before HandleMenu so its End branch reveals the right colour sprite.
		pieceColor = _col;
		if(bgResuilt==null){
			menu = GameMenu.End;
			CreateButtons();	
			HandleMenu();
	
		}
		else{
			
			menu = GameMenu.End;
		
			HandleMenu();
		}
	}
	
	/// <summary>
	/// Each press toggles the drawer: the first opens the home, sound and replay buttons, the next
	/// closes them and resets the counter.
	/// </summary>
	private void HandleSettingBt (UIButton obj)
	{
		settingCounter++;
		
		if (settingCounter == 1)
		{
			btHomeSettings.hidden = false;
			
			// Brings the toggle's look in line with the stored music state before showing it.
			if (Singleton<Manager>.Instance.gameProvider.stopMusic)
			{
				tgSound.selected = true;
				tgSound.hidden = false;
			}
			else
			{
				tgSound.hidden = false;
			}
			
			btReplayInGame.hidden = false;
		}
		else 
		{
			btHomeSettings.hidden = true;
			tgSound.hidden = true;
			btReplayInGame.hidden = true;
			
			settingCounter = 0;
		}


		// Online games never show in-game replay, so the sound toggle moves into the replay
		// button's slot at offset 3.
		if(Singleton<Manager>.Instance.gameProvider.gameSettings().typeOfGame == TypeOfGame.OnlineGame){

			btReplayInGame.hidden = true;
			tgSound.positionFromLeft(3f);
		}
		
	}
	
	/// <summary>
	/// Sets visibility for the current menu; groups not yet built are skipped by null checks,
	/// except GiveIn, which needs its panel created first.
	/// </summary>
	void HandleMenu(){
		
		switch(menu){

		case GameMenu.Main:
			//show 
			btSettings.hidden = false;


			//hide
			if(bgResuilt!=null){
				// End-panel sprites exist only after the first ShowEndManu, hence the null check
				// on bgResuilt.
				bgResuilt.hidden = true;
				btHome.hidden = true;
				btReplay.hidden = true;
				btWon.hidden = true;
				btDraw.hidden = true;
				
				
				blackPiece.hidden = true;
				whitePiece.hidden = true;
				greenPiece.hidden = true;
				bluePiece.hidden = true;
				orangePiece.hidden = true;
				yellowPiece.hidden = true;
				pinkPiece.hidden = true;
			}
			
			btHomeSettings.hidden = true;
			tgSound.hidden = true;
			
			// btBack is null when undo is not offered at this AI depth or game type.
			if(btBack!=null)
				btBack.hidden = false;
			
			// Give-in sprites exist only after the first ShowGiveInMenu.
			if(spGiveIn!=null){

				spGiveIn.hidden = true;
				spGiveInTxt.hidden = true;

				btYes.hidden = true;
				btNo.hidden = true;
			
			}


			break;
		case GameMenu.End:


			// The game is over, so the countdown stops and can't name a second winner.
			StopCoroutine("Timer");
			// The in-game bar and settings drawer are hidden behind the result panel.
			btSettings.hidden = true;
			if(btBack != null  && btBack.hidden  == false)
				btBack.hidden = true;


			btHomeSettings.hidden = true;
			tgSound.hidden = true;
			btReplayInGame.hidden = true;
			
			
			// btWon is shown here and hidden again by the draw version of ShowEndManu.
			btWon.hidden = false;
			
			// Colours without a case here reveal no piece sprite.
			switch (pieceColor){
			
			case PieceColor.Black:
				blackPiece.hidden = false;

				break;
			case PieceColor.White:
				whitePiece.hidden = false;
				break;
			case PieceColor.Blue:
				bluePiece.hidden = false;
				break;
			case PieceColor.Green:
				greenPiece.hidden = false;
				break;
			case PieceColor.Orange:
				orangePiece.hidden = false;
				break;
			case PieceColor.Yellow:
				yellowPiece.hidden = false;
				break;
			case PieceColor.Pink:
				pinkPiece.hidden = false;
				break;
			}

			if(spGiveIn!=null){
				
				spGiveIn.hidden = true;
				spGiveInTxt.hidden = true;
				
				btYes.hidden = true;
				btNo.hidden = true;
			}

			// Online games offer no replay, so the home button is centred along the panel's
			// bottom.
			if(Singleton<Manager>.Instance.gameProvider.gameSettings().typeOfGame == TypeOfGame.OnlineGame){
			
				btReplay.hidden = true;
				btHome.positionFromBottom (0.12f);
			}
			break;
		
		case GameMenu.Settings:
			
			btHomeSettings.hidden = false;
			break;

		case GameMenu.GiveIn:
			
			btSettings.hidden = true;
			
			if(btBack != null && btBack.hidden == false){
		
				print ("baaaaaack");
				btBack.hidden = true;
			
			}

			
			btHomeSettings.hidden = true;
			tgSound.hidden = true;
			btReplayInGame.hidden = true;
			
			
			// spGiveIn is assumed to exist here; ShowGiveInMenu creates it before switching to
			// this state.
			spGiveIn.hidden = false;
			spGiveInTxt.hidden = false;
			
			btYes.hidden = false;
			btNo.hidden = false;
			
			break;
		}
	}
	
	/// <summary>
	/// Picks the atlas by device type; an unmatched device string leaves menuToolKit's existing
	/// atlas and material unchanged.
	/// </summary>
	private void SetUIToolKit(){
		
		switch(Singleton<Manager>.Instance.menuToolKitStr){
			
		case Consts.IPHONE_HD:
			setLangIphone();
			break;
		case Consts.IPAD:
			setLangIPad();
			break;
		case Consts.IPAD_HD:
			setLangIPadHD();
			break;
			
		}
	}

	public void setLangIphone(){
		
		// The texture config name and the Resources material share one path per language; an
		// unknown or unset "Lang" falls back to the English atlas.
		switch (PlayerPrefs.GetString ("Lang")) {
			
		case "EN":
			menuToolKit.texturePackerConfigName = "iphone/InGameMenu_Iphone";
			menuToolKit.material = Resources.Load("iphone/InGameMenu_Iphone", typeof(Material)) as Material;
			break;
			
		case "RU":
			
			menuToolKit.texturePackerConfigName = "iphone/InGameMenu_IphoneRU";
			menuToolKit.material = Resources.Load("iphone/InGameMenu_IphoneRU", typeof(Material)) as Material;
			
			print ("InGameMenu_IphoneRU");
			
			break;
			
		case "CN":
			menuToolKit.texturePackerConfigName = "iphone/InGameMenu_IphoneCN";
			menuToolKit.material = Resources.Load("iphone/InGameMenu_IphoneCN", typeof(Material)) as Material;
			
			print ("InGameMenu_IphoneCN");
			break;
			
		default:
			menuToolKit.texturePackerConfigName = "iphone/InGameMenu_Iphone";
			menuToolKit.material = Resources.Load("iphone/InGameMenu_Iphone", typeof(Material)) as Material;
			
			print (" InGameMenu_Iphone");
			break;
		}
	}
	
	public void setLangIPad(){
		
		switch (PlayerPrefs.GetString ("Lang")) {

		case "EN":
			menuToolKit.texturePackerConfigName = "ipad/ENInGameIpad";
			menuToolKit.material = Resources.Load("ipad/ENInGameIpad", typeof(Material)) as Material;
			break;
		
		case "RU":
			
			menuToolKit.texturePackerConfigName = "ipad/RUInGameIpad";
			menuToolKit.material = Resources.Load("ipad/RUInGameIpad", typeof(Material)) as Material;
		
			print ("RUInGameIpad");
			
			break;
			
		case "CN":
			menuToolKit.texturePackerConfigName = "ipad/CNInGameIpad";
			menuToolKit.material = Resources.Load("ipad/CNInGameIpad", typeof(Material)) as Material;

			print ("CNInGameIpad");
			break;
			
		default:
			menuToolKit.texturePackerConfigName = "ipad/ENInGameIpad";
			menuToolKit.material = Resources.Load("ipad/ENInGameIpad", typeof(Material)) as Material;
			
			print (" ENInGameIpad");
			break;
		}
	
	}
	
	void setLangIPadHD(){
		
		switch (PlayerPrefs.GetString ("Lang")) {
			
		case "EN":
			menuToolKit.texturePackerConfigName = "ipadRetina/ENInGameIpadRetina";
			menuToolKit.material = Resources.Load("ipadRetina/ENInGameIpadRetina", typeof(Material)) as Material;
			break;
			
		case "RU":
			
			menuToolKit.texturePackerConfigName = "ipadRetina/RUInGameIpadRetina";
			menuToolKit.material = Resources.Load("ipadRetina/RUInGameIpadRetina", typeof(Material)) as Material;
			
			print ("RUInGameIpadRetina");
			
			break;
			
		case "CN":
			menuToolKit.texturePackerConfigName = "ipadRetina/CNInGameIpadRetina";
			menuToolKit.material = Resources.Load("ipadRetina/CNInGameIpadRetina", typeof(Material)) as Material;
			
			print ("CNInGameIpadRetina");
			break;
			
		default:
			menuToolKit.texturePackerConfigName = "ipadRetina/ENInGameIpadRetina";
			menuToolKit.material = Resources.Load("ipadRetina/ENInGameIpadRetina", typeof(Material)) as Material;
			
			print (" ENInGameIpadRetina");
			break;
		}
		
	}

	/// <summary>
	/// The countdown runs only in games against the AI with a nonzero timerAI; a value of 0 means
	/// no timer.
	/// </summary>
	private bool EnableTimer(){

		bool val = false;

		if (Singleton<Manager>.Instance.gameProvider.gameSettings().typeOfGame == TypeOfGame.AI && Singleton<Manager>.Instance.gameProvider.timerAI != 0) {
		
			val = true;
		}
		return val;
	}
}
