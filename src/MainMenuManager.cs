/*
 * Builds and drives the main menu of a checkers game on a UIToolkit sprite layer: a main screen
 * plus a shared panel that hosts the two-player, versus-computer, settings and online screens.
 * Awake picks the sprite atlas and material from the device type and the saved language. Start
 * then builds the main screen and the shared panel with its arrows, start and close buttons and
 * piece sprites, all hidden. Each sub screen's own widgets are built the first time it opens, and
 * HandleMenu then shows the ones for the current value of menu and wires the arrow buttons.
 * Choices go into gameSettings, the shared game provider and PlayerPrefs, and a start button
 * passes gameSettings to prepareNewGame and loads scene index 2.
 */
using UnityEngine;

/// <summary>
/// Screens the menu can show; the menu field holds the current one, and both CreateButtons and
/// HandleMenu switch on it.
/// </summary>
public enum MainMenu {Main, playerVsPlayer, PlayerVsComp, Settings, OnlineGame}

/// <summary>
/// Unity component whose state lives in its own fields, apart from what it writes to the Manager
/// singleton, AIPlayer.aiDepth and PlayerPrefs.
/// </summary>
public class MainMenuManager : MonoBehaviour
{

	/// <summary>
	/// Sprite layer that every widget here is added to; Awake sets its atlas config and material,
	/// and Unity runs Awake before Start adds any sprite.
	/// </summary>
	public UIToolkit menuToolKit;
 
 	/// <summary>
 	/// Full-screen background, sized in CreateButtons to Screen.width by Screen.height; the
 	/// main-screen buttons are positioned relative to it.
 	/// </summary>
 	private UISprite MenuBackground;
	private UISprite spPlayerVsPlayer;
	private UISprite spPlayerVsComp;
	private UISprite spBackGround;
	private UISprite spLogo;
	/// <summary>
	/// Panel that hosts every sub screen; it stays hidden on the main screen and HandleMenu shows
	/// it for the other four, so all sub-screen widgets are parented to it.
	/// </summary>
	private UISprite spShared;
	private UIButton btOnePlayer;
	private UIButton btPlayerVsPlayer;
	private UIButton btOnlineGame; 
	private UIButton btSetting;
	private UIToggleButton btKidGame;
	private UIButton btEnableSound;
	private UIButton btStartGame;
	private UIButton btClose;
	private UIButton btPieceFrameWhite;
	private UIButton btPieceFrameBlack;
	private UIButton btWhiteChecker;
	private UIButton btBlackChecker;
	/// <summary>
	/// Four arrow buttons shared by the two-player and versus-computer screens; HandleMenu binds
	/// their handlers on each entry and HandleBtClose removes them.
	/// </summary>
	private UIButton btArrowLFirst;
	private UIButton btArrowRSec;
	private UIButton btArrowLThird;
	private UIButton btArrowRForth;
	private UIButton btAutoMatch;
	private UIButton btLeaderBoard;
	private UIButton btActiveGames;
	private UIToggleButton btShoudKill;
	
	/// <summary>
	/// Three language flags stacked at one spot, indexed 0 EN, 1 RU, 2 CN; only the current
	/// language's flag is shown.
	/// </summary>
	private UIButton[] langPics = new UIButton[3];
	/// <summary>
	/// Five difficulty numbers stacked at one spot; the one at index clickCounterAI - 1 is the
	/// visible one.
	/// </summary>
	private UIButton[] aiStrength = new UIButton[5];
	/// <summary>
	/// In each row, index 0 is the black sprite and 1 the white one; the kid arrays hold Blue,
	/// Green, Orange, Pink and Yellow at indices 0 to 4.
	/// </summary>
	private UISprite[] whiteBlackPiecesP1 = new UISprite[2];
	private UISprite[] whiteBlackPiecesP2 = new UISprite[2];
	private UISprite[] kidsPiecesP1 = new UISprite[5];
	private UISprite[] kidsPiecesP2 = new UISprite[5];
	private UISprite spDiff;
	private UISprite spYourColor;
	private UISprite spTimer;
	private UISprite spOff;

	/// <summary>
	/// Arrows for the versus-computer timer, which steps through off, 5, 10 and 15 using
	/// timerCounterArrow.
	/// </summary>
	private UIButton btArrowPVAiL;
	private UIButton btArrowPVAiR;
	/// <summary>
	/// Timer step from 1 (off) to 4 (15); HandleBtClose resets it to 1 together with timerAI.
	/// </summary>
	private byte timerCounterArrow = 1;

	private UISprite firstPlayerCol;
	private UISprite secPlayerCol;
	/// <summary>
	/// Timer number on the versus-computer screen, created from text, so Start must build text
	/// before that screen first opens.
	/// </summary>
	private UITextInstance txtTimer;
	private UIText text;

	private UISprite spShouldKill;
	private UISprite spSettingLang;
	private UISprite spSound;
	
	private UIButton btOk;
	private UIToggleButton tgSound;

	/// <summary>
	/// Difficulty level from 1 to 5; the first two arrows on the versus-computer screen move it,
	/// and it becomes AIPlayer.aiDepth when the game starts.
	/// </summary>
	private byte clickCounterAI = 1;
	private byte timerCounter;
	/// <summary>
	/// Position from 1 to 5 in the kid colour order Blue, Green, Orange, Pink, Yellow; 1 and 2
	/// match the default Blue and Green given to players 1 and 2.
	/// </summary>
	private byte kidsPieceCounterPlayer1 = 1;
	private byte kidsPieceCounterPlayer2 = 2;
	private string lang;
	/// <summary>
	/// Language index, 0 EN, 1 RU, 2 CN; HandleLangChange advances it and wraps after CN.
	/// </summary>
	private int clickCounter;
	private bool shouldKill = false;
	private int shouldKillPerfs = 0;
	/// <summary>
	/// Current screen; its default value is Main, so the first CreateButtons call from Start builds
	/// the main screen and the shared panel.
	/// </summary>
	private MainMenu menu;
	/// <summary>
	/// Created fresh each time the two-player or versus-computer screen opens, filled by the colour
	/// handlers and passed to prepareNewGame on start.
	/// </summary>
	private GameSettings gameSettings;

	/// <summary>
	/// The manager detects the device only when no device string is set yet; SetUIToolKit switches
	/// on that string to pick the atlas.
	/// </summary>
	void Awake(){

		if(Singleton<Manager>.Instance.menuToolKitStr.Length==0)
			Singleton<Manager>.Instance.getDevice();
		SetUIToolKit();
	}
	
	// Use this for initialization
	void Start ()
	{
		// Font text for the timer label, built before CreateButtons so the versus-computer case
		// can add txtTimer to it.
		text = new UIText(menuToolKit, Singleton<Manager>.Instance.menuToolKitStr, "123_0.png");
		// The computer timer starts at off, matching timerCounterArrow's initial 1.
		Singleton<Manager>.Instance.gameProvider.timerAI = 0;
		CreateButtons();
	}
	
	/// <summary>
	/// Builds the widgets for the screen in menu only. Callers check one of a sub screen's fields
	/// for null before calling, so each case runs once. The Main case must run first because the
	/// others parent to spShared. Sub-screen widgets start hidden, apart from aiStrength[0], and
	/// HandleMenu shows the right ones.
	/// </summary>
	private void CreateButtons(){

		switch(menu){

			case MainMenu.Main:
				MenuBackground = menuToolKit.addSprite("bg.png", 0,0,5);
				MenuBackground.setSize(Screen.width, Screen.height);
				
				spLogo = menuToolKit.addSprite ("Checkers.png");
				spLogo.parentUIObject = MenuBackground;
				spLogo.positionFromTop (0.05f);

				btOnePlayer = UIButton.create(menuToolKit, "1Player buttons.png", "1Player buttons.png", 0, 0);
				btOnePlayer.parentUIObject = MenuBackground;
				btOnePlayer.positionFromCenter (-0.2f, -0.25f);
				btOnePlayer.onTouchUpInside += HandleoPlayerVsComp;

				btPlayerVsPlayer = UIButton.create(menuToolKit, "2Players buttons.png", "2Players buttons.png", 0, 0);
				btPlayerVsPlayer.parentUIObject = MenuBackground;
				btPlayerVsPlayer.positionFromCenter (-0.2f, 0.25f);
				btPlayerVsPlayer.onTouchUpInside += HandlePlayerVsPlayer;

				btOnlineGame = UIButton.create(menuToolKit, "NetworkGames.png", "NetworkGames.png", 0, 0);
				btOnlineGame.parentUIObject = MenuBackground;
				btOnlineGame.positionFromCenter (0.08f, -0.25f);
				btOnlineGame.onTouchUpInside += HandleOnlineGameBt;

				btSetting = UIButton.create(menuToolKit, "Settings buttons.png", "Settings buttons.png", 0, 0);
				btSetting.parentUIObject = MenuBackground;
				btSetting.positionFromCenter (0.08f, 0.25f);
				btSetting.onTouchUpInside += HandleBtSettings;

				btKidGame = UIToggleButton.create(menuToolKit, "Childrens buttons.png", "Childrens buttons on.png", "Childrens buttons on.png", 0, 0);
				btKidGame.parentUIObject = MenuBackground;
				btKidGame.positionFromCenter(0.35f, 0.00f);
				btKidGame.selected = Singleton<Manager>.Instance.gameProvider.isKidGame;
				btKidGame.onToggle += HandleonToggleKidBt;
				
				// The banner is hidden on the main screen; HandleMenu shows it on the two-player,
				// versus-computer and settings screens.
				if(Singleton<Manager>.Instance.gameProvider.banner!=null)
					Singleton<Manager>.Instance.gameProvider.banner.Hide();

				// The panel is built hidden here, together with the close, start, arrow and piece
				// widgets that the two-player and versus-computer screens both reuse.
				spShared = menuToolKit.addSprite ("clear_bg_2_player.png");
				spShared.parentUIObject = MenuBackground;
				spShared.positionFromTop (0.35f);
				spShared.hidden = true;
				
				btClose = UIButton.create(menuToolKit, "button_close_01_off.png", "button_close_01_on.png", 0, 0);
				btClose.parentUIObject = spShared;
				btClose.positionFromTopRight(0.03f, 0.05f);
				btClose.onTouchUpInside += HandleBtClose;	
				btClose.hidden = true;
				
				btArrowLFirst = UIButton.create(menuToolKit, "arrowL.png", "arrowL.png", 0, 0);
				btArrowLFirst.parentUIObject = spShared;
				// Touch offsets of 30 widen the tappable area around the small arrow sprite.
				btArrowLFirst.normalTouchOffsets = new UIEdgeOffsets(30);
				btArrowLFirst.highlightedTouchOffsets = new UIEdgeOffsets(30);
				btArrowLFirst.hidden = true;
				btArrowLFirst.positionFromTopRight(0.21f, 0.25f);

				
				btArrowRSec = UIButton.create(menuToolKit, "arrowR.png", "arrowR.png", 0, 0);
				btArrowRSec.parentUIObject = spShared;
				btArrowRSec.normalTouchOffsets = new UIEdgeOffsets(30);
				btArrowRSec.highlightedTouchOffsets = new UIEdgeOffsets(30);
				btArrowRSec.hidden = true;
				btArrowRSec.positionFromTopRight(0.21f, 0.05f);	
				
				btArrowLThird = UIButton.create(menuToolKit, "arrowL.png", "arrowL.png", 0, 0);
				btArrowLThird.parentUIObject = spShared;
				btArrowLThird.normalTouchOffsets = new UIEdgeOffsets(30);
				btArrowLThird.highlightedTouchOffsets = new UIEdgeOffsets(30);
				btArrowLThird.hidden = true;
				btArrowLThird.positionFromTopRight(0.41f, 0.25f);	
				
				btArrowRForth = UIButton.create(menuToolKit, "arrowR.png", "arrowR.png", 0, 0);
				btArrowRForth.parentUIObject = spShared;
				btArrowRForth.normalTouchOffsets = new UIEdgeOffsets(30);
				btArrowRForth.highlightedTouchOffsets = new UIEdgeOffsets(30);
				btArrowRForth.hidden = true;
				btArrowRForth.positionFromTopRight(0.41f, 0.05f);

				btStartGame = UIButton.create(menuToolKit, "button_play_01_off.png", "button_play_01_on.png", 0, 0);
				btStartGame.parentUIObject = spShared;
				btStartGame.positionFromBottom(0.05f);
				btStartGame.hidden = true;
		
				btArrowPVAiL = UIButton.create(menuToolKit, "arrowL.png", "arrowL.png", 0, 0);
				btArrowPVAiL.parentUIObject = spShared;
				btArrowPVAiL.normalTouchOffsets = new UIEdgeOffsets(30);
				btArrowPVAiL.highlightedTouchOffsets = new UIEdgeOffsets(30);
				btArrowPVAiL.hidden = true;
				btArrowPVAiL.positionFromTopRight(0.61f, 0.25f);	
				
				
				btArrowPVAiR = UIButton.create(menuToolKit, "arrowR.png", "arrowR.png", 0, 0);
				btArrowPVAiR.parentUIObject = spShared;
				btArrowPVAiR.normalTouchOffsets = new UIEdgeOffsets(30);
				btArrowPVAiR.highlightedTouchOffsets = new UIEdgeOffsets(30);
				btArrowPVAiR.hidden = true;
				btArrowPVAiR.positionFromTopRight(0.61f, 0.05f);

				// Both colour sprites of a row sit at the same spot, and a colour is displayed by
				// showing one and hiding the other. Row 0.18 pairs with the first two arrows and
				// row 0.38 with the third and fourth.
				whiteBlackPiecesP1[0] = menuToolKit.addSprite("Checker black.png");
				whiteBlackPiecesP1[0].parentUIObject = spShared;	
				whiteBlackPiecesP1[0].positionFromTopRight(0.18f, 0.12f);
				whiteBlackPiecesP1[0].hidden = true;
				
				whiteBlackPiecesP1[1] = menuToolKit.addSprite("Checker white.png");
				whiteBlackPiecesP1[1].parentUIObject = spShared;	
				whiteBlackPiecesP1[1].positionFromTopRight(0.18f, 0.12f);
				whiteBlackPiecesP1[1].hidden = true;

				whiteBlackPiecesP2[0] = menuToolKit.addSprite("Checker black.png");
				whiteBlackPiecesP2[0].parentUIObject = spShared;	
				whiteBlackPiecesP2[0].positionFromTopRight(0.38f, 0.12f);
				whiteBlackPiecesP2[0].hidden = true;
				
				whiteBlackPiecesP2[1] = menuToolKit.addSprite("Checker white.png");
				whiteBlackPiecesP2[1].parentUIObject = spShared;	
				whiteBlackPiecesP2[1].positionFromTopRight(0.38f, 0.12f);
				whiteBlackPiecesP2[1].hidden = true;

				// Kid colours in counter order: the sprite index is the counter minus 1.
				kidsPiecesP1[0] = menuToolKit.addSprite("Checker blue.png");
				kidsPiecesP1[0].parentUIObject = spShared;	
				kidsPiecesP1[0].positionFromTopRight(0.18f, 0.12f);
				kidsPiecesP1[0].hidden = true;
				
				kidsPiecesP1[1] = menuToolKit.addSprite("Checker green.png");
				kidsPiecesP1[1].parentUIObject = spShared;	
				kidsPiecesP1[1].positionFromTopRight(0.18f, 0.12f);
				kidsPiecesP1[1].hidden = true;

				kidsPiecesP1[2] = menuToolKit.addSprite("Checker orange.png");
				kidsPiecesP1[2].parentUIObject = spShared;	
				kidsPiecesP1[2].positionFromTopRight(0.18f, 0.12f);
				kidsPiecesP1[2].hidden = true;
				
				kidsPiecesP1[3] = menuToolKit.addSprite("Checker pink.png");
				kidsPiecesP1[3].parentUIObject = spShared;	
				kidsPiecesP1[3].positionFromTopRight(0.18f, 0.12f);
				kidsPiecesP1[3].hidden = true;
				
				kidsPiecesP1[4] = menuToolKit.addSprite("Checker yellow.png");
				kidsPiecesP1[4].parentUIObject = spShared;	
				kidsPiecesP1[4].positionFromTopRight(0.18f, 0.12f);
				kidsPiecesP1[4].hidden = true;

				kidsPiecesP2[0] = menuToolKit.addSprite("Checker blue.png");
				kidsPiecesP2[0].parentUIObject = spShared;	
				kidsPiecesP2[0].positionFromTopRight(0.38f, 0.12f);
				kidsPiecesP2[0].hidden = true;
				
				kidsPiecesP2[1] = menuToolKit.addSprite("Checker green.png");
				kidsPiecesP2[1].parentUIObject = spShared;	
				kidsPiecesP2[1].positionFromTopRight(0.38f, 0.12f);
				kidsPiecesP2[1].hidden = true;

				kidsPiecesP2[2] = menuToolKit.addSprite("Checker orange.png");
				kidsPiecesP2[2].parentUIObject = spShared;	
				kidsPiecesP2[2].positionFromTopRight(0.38f, 0.12f);
				kidsPiecesP2[2].hidden = true;
				
				kidsPiecesP2[3] = menuToolKit.addSprite("Checker pink.png");
				kidsPiecesP2[3].parentUIObject = spShared;	
				kidsPiecesP2[3].positionFromTopRight(0.38f, 0.12f);
				kidsPiecesP2[3].hidden = true;
				
				kidsPiecesP2[4] = menuToolKit.addSprite("Checker yellow.png");
				kidsPiecesP2[4].parentUIObject = spShared;	
				kidsPiecesP2[4].positionFromTopRight(0.38f, 0.12f);
				kidsPiecesP2[4].hidden = true;
				
				break;
			
			
			case MainMenu.playerVsPlayer:
			firstPlayerCol = menuToolKit.addSprite ("1Player color.png");
			firstPlayerCol.parentUIObject = spShared;
			firstPlayerCol.positionFromTopLeft(0.2f, 0.05f);
			firstPlayerCol.hidden = true;
			
			secPlayerCol = menuToolKit.addSprite ("2Player color.png");
			secPlayerCol.parentUIObject = spShared;
			secPlayerCol.positionFromTopLeft(0.4f, 0.05f);
			secPlayerCol.hidden = true;

				break;
			
			
			case MainMenu.PlayerVsComp:
			// Labels for difficulty, the player's colour and the timer, plus the "off" sprite that
			// is shown in place of the timer number while timerAI is 0.
			spDiff = menuToolKit.addSprite ("Difficulty.png");
			spDiff.parentUIObject = spShared;
			spDiff.positionFromTopLeft(0.2f, 0.05f);
			spDiff.hidden = true;
			
			spYourColor = menuToolKit.addSprite ("your color.png");
			spYourColor.parentUIObject = spShared;
			spYourColor.positionFromTopLeft(0.4f, 0.05f);
			spYourColor.hidden = true;
			
			spTimer = menuToolKit.addSprite ("timer.png");
			spTimer.parentUIObject = spShared;
			spTimer.positionFromTopLeft(0.6f, 0.05f);
			spTimer.hidden = true;
			
			spOff = menuToolKit.addSprite ("off.png");
			spOff.parentUIObject = spShared;
			spOff.positionFromTopRight(0.6f, 0.09f);
			spOff.hidden = true;
		
			
			// Only level 1 is built visible, matching clickCounterAI starting at 1.
			aiStrength[0] = UIButton.create(menuToolKit, "one_01.png", "one_01.png", 0, 0);
			aiStrength[0].hidden = false;
			aiStrength[0].parentUIObject = spShared;
			aiStrength[0].positionFromTopRight(0.18f, 0.125f);	
			
			aiStrength[1] = UIButton.create(menuToolKit, "two_01.png", "two_01.png", 0, 0);
			aiStrength[1].parentUIObject = spShared;
			aiStrength[1].hidden = true;
			aiStrength[1].positionFromTopRight(0.18f, 0.125f);	
			
			aiStrength[2] = UIButton.create(menuToolKit, "three_01.png", "three_01.png", 0, 0);
			aiStrength[2].parentUIObject = spShared;
			aiStrength[2].hidden = true;
			aiStrength[2].positionFromTopRight(0.18f, 0.125f);	
			
			aiStrength[3] = UIButton.create(menuToolKit, "four_01.png", "four_01.png", 0, 0);
			aiStrength[3].parentUIObject = spShared;
			aiStrength[3].hidden = true;
			aiStrength[3].positionFromTopRight(0.18f, 0.125f);	
			
			aiStrength[4] = UIButton.create(menuToolKit, "five_01.png", "five_01.png", 0, 0);
			aiStrength[4].parentUIObject = spShared;
			aiStrength[4].hidden = true;
			aiStrength[4].positionFromTopRight(0.18f, 0.125f);	
			
			// Starts empty and hidden; the timer arrows fill it and show it.
			txtTimer = text.addTextInstance(string.Empty, 0,0 );
			txtTimer.parentUIObject = spShared;
			txtTimer.hidden = true;
			txtTimer.positionFromTopRight(0.55f, 0.1f);	
		
			
			break;
		
			case MainMenu.Settings:
			
				spShouldKill = menuToolKit.addSprite ("Should kill.png");
				spShouldKill.parentUIObject = spShared;
				spShouldKill.positionFromTopLeft(0.2f, 0.05f);
				spShouldKill.hidden = true;
				
				spSettingLang = menuToolKit.addSprite ("setting language.png");
				spSettingLang.parentUIObject = spShared;
				spSettingLang.positionFromTopLeft(0.4f, 0.05f);
				spSettingLang.hidden = true;
				
				spSound = menuToolKit.addSprite ("sound.png");
				spSound.parentUIObject = spShared;
				spSound.positionFromTopLeft(0.6f, 0.05f);
				spSound.hidden = true;

				
				
				langPics[0] = UIButton.create(menuToolKit, "language_eng.png", "language_eng.png", 0, 0);
				langPics[0].onTouchUpInside += HandleLangChange;
				langPics[0].parentUIObject = spShared;
				langPics[0].positionFromTopRight(0.4f, 0.07f);	
				langPics[0].hidden = true;
				
				langPics[1] = UIButton.create(menuToolKit, "language_ru.png", "language_ru.png", 0, 0);
				langPics[1].onTouchUpInside += HandleLangChange;
				langPics[1].parentUIObject = spShared;
				langPics[1].positionFromTopRight(0.4f, 0.07f);	
				langPics[1].hidden = true;
				
				langPics[2] = UIButton.create(menuToolKit, "language_ki.png", "language_ki.png", 0, 0);
				langPics[2].onTouchUpInside += HandleLangChange;
				langPics[2].parentUIObject = spShared;
				langPics[2].positionFromTopRight(0.4f, 0.07f);	
				langPics[2].hidden = true;
			
				// The kill-rule toggle starts from the saved ShouldKill preference, where 1 means
				// selected.
				btShoudKill = UIToggleButton.create(menuToolKit, "ok_01.png", "ok_02.png", "ok_02.png", 0, 0);
				btShoudKill.parentUIObject = spShared;
				btShoudKill.positionFromTopRight(0.2f, 0.07f);
				btShoudKill.onToggle += HandleShouldKillChoose;
				btShoudKill.normalTouchOffsets = new UIEdgeOffsets(30);
				btShoudKill.highlightedTouchOffsets = new UIEdgeOffsets(30);
				btShoudKill.selected = PlayerPrefs.GetInt("ShouldKill")==1?true:false;
				btShoudKill.hidden = true;

				tgSound = UIToggleButton.create(menuToolKit, "ok_01.png", "ok_02.png", "ok_02.png", 0, 0);
				tgSound.parentUIObject = spShared;
				tgSound.positionFromTopRight(0.58f, 0.07f);
				tgSound.normalTouchOffsets = new UIEdgeOffsets(30);
				tgSound.highlightedTouchOffsets = new UIEdgeOffsets(30);
				tgSound.hidden = true;
				// The sound toggle starts selected instead of reading a saved value; HandleTGSound
				// maps it onto stopMusic.
				tgSound.selected = true;
				tgSound.onToggle += HandleTGSound;
				break;
				
			case MainMenu.OnlineGame :
				// The online buttons stay hidden until HandleMenu shows them; each opens a Play
				// Games service screen.
				btAutoMatch = UIButton.create(menuToolKit, "AutoMatch buttons_EN_on.png", "AutoMatch buttons_EN_off.png", 0, 0);
				btAutoMatch.parentUIObject = spShared;
				btAutoMatch.positionFromTop(0.12f);
				btAutoMatch.hidden = true;
				btAutoMatch.onTouchUpInside += HandleAutoMatch; 
				
				btLeaderBoard = UIButton.create(menuToolKit, "LeaderBoard buttons_EN_on.png", "LeaderBoard buttons_EN_off.png", 0, 0);
				btLeaderBoard.parentUIObject = spShared;
				btLeaderBoard.positionFromTop(0.405f);
				btLeaderBoard.hidden = true;
				btLeaderBoard.onTouchUpInside += HandleBtLeaderBoard;
				
				btActiveGames = UIButton.create(menuToolKit, "ActiveGames buttons_EN_on.png", "ActiveGames buttons_EN_off.png", 0, 0);
				btActiveGames.parentUIObject = spShared;
				btActiveGames.positionFromTop(0.69f);
				btActiveGames.hidden = true;
				btActiveGames.onTouchUpInside += HandleBtActiveGames;
				break;
				
		}
	}

	/// <summary>
	/// Opens the turn-based games inbox of Google Play Games services.
	/// </summary>
	private void HandleBtActiveGames (UIButton obj)
	{
		Singleton<Manager>.Instance.SoundManager.PlayPieceMoveSFX();
		GPGTurnBasedMultiplayer.showInbox();
	}

	/// <summary>
	/// Shows the all-time leaderboard and logs the score last recorded by GPGSEventListener.
	/// </summary>
	private void HandleBtLeaderBoard (UIButton obj)
	{
		Singleton<Manager>.Instance.SoundManager.PlayPieceMoveSFX();
		PlayGameServices.showLeaderboard("YOUR_LEADERBOARD_ID", GPGLeaderboardTimeScope.AllTime);
		print("GPGSEventListener.score = "+GPGSEventListener.score);
	}
	

	/// <summary>
	/// Opens the turn-based player picker, passing 1 as both bounds.
	/// </summary>
	private void HandleAutoMatch (UIButton obj)
	{
		Singleton<Manager>.Instance.SoundManager.PlayPieceMoveSFX();
		GPGTurnBasedMultiplayer.showPlayerSelector(1, 1);
	}

	/// <summary>
	/// Stores kid mode on the shared provider; HandleMenu and the colour handlers read it there to
	/// choose between kid colours and black and white.
	/// </summary>
	private void HandleonToggleKidBt( UIToggleButton sender, bool selected )
	{		
			Singleton<Manager>.Instance.SoundManager.PlayPieceMoveSFX();
			Singleton<Manager>.Instance.gameProvider.isKidGame = selected;
			
			
	}


	/// <summary>
	/// Music stops when the toggle is cleared; the value is printed before it is stored.
	/// </summary>
	private void HandleTGSound( UIToggleButton sender, bool selected )
	{	
		print(!selected);			
		Singleton<Manager>.Instance.gameProvider.stopMusic = !selected;	
	}
	
	/// <summary>
	/// spShouldKill stays null until the Settings case of CreateButtons has run, so it serves as
	/// the built-once check.
	/// </summary>
	private void HandleBtSettings (UIButton obj)
	{
		Singleton<Manager>.Instance.SoundManager.PlayPieceMoveSFX();
		if(spShouldKill == null){
			menu = MainMenu.Settings;
			CreateButtons();
			HandleMenu();
		}
		else{
			menu = MainMenu.Settings;
			HandleMenu();
		}
		
	}

	/// <summary>
	/// Shows the online screen, building it on first use through the btAutoMatch null check, then
	/// starts Play Games sign-in if no player is signed in.
	/// </summary>
	private void HandleOnlineGameBt (UIButton obj)
	{
		Singleton<Manager>.Instance.SoundManager.PlayPieceMoveSFX();
		if(btAutoMatch == null){
			menu = MainMenu.OnlineGame;
			CreateButtons();
			HandleMenu();
		}
		else{
			menu = MainMenu.OnlineGame;
			HandleMenu();
		}
		if (!PlayGameServices.isSignedIn())
		{
			PlayGameServices.authenticate();
		}
	}

	/// <summary>
	/// Returns to the main screen. If the Lang preference is non-empty it first loads scene index
	/// 1. The menu reads Lang only in Awake, so a language change shows only once this component is
	/// created again.
	/// </summary>
	private void HandleBtClose (UIButton obj)
	{
		if(PlayerPrefs.GetString("Lang").Length!=0){
	    	Application.LoadLevel(1);
		}
		Singleton<Manager>.Instance.SoundManager.PlayPieceMoveSFX();
		clickCounterAI =1;
		// HandleMenu adds arrow handlers on every entry into a sub screen, so they are removed
		// here. This keeps the next screen from also running the previous screen's handlers. In
		// C#, removing a handler that was never added does nothing.
		btArrowLFirst.onTouchUpInside -= HandleArrowLFirstPVP;
		btArrowLFirst.onTouchUpInside -= HandleBtArrowLFirstPVAI;
		btArrowRSec.onTouchUpInside -= HandleArrowRSecPVP;
		btArrowRSec.onTouchUpInside -= HandleBtArrowRSecPVAI;
		btArrowLThird.onTouchUpInside -= HandleArrowLFirstPVP;
		btArrowLThird.onTouchUpInside -= HandleArrowThirdPVPLeft;
		btArrowRForth.onTouchUpInside -= HandleArrowForthPVPRight;
		btArrowPVAiL.onTouchUpInside -= HandleBTArrowPVAIL;
		btArrowPVAiR.onTouchUpInside -= HandleBTArrowPVAIR;
		
		// The timer and difficulty go back to their starting values, so the next versus-computer
		// visit begins at level 1 with the timer off. HideBtsFroMainMenu, reached through
		// HandleMenu, hides the widgets that showed the old values.
		Singleton<Manager>.Instance.gameProvider.timerAI = 0;
		timerCounterArrow = 1;
		menu = MainMenu.Main;
		HandleMenu();
	}
	


	/// <summary>
	/// Starts a local two-player game. The kill rule is read from PlayerPrefs at this point, so a
	/// change on the settings screen applies to the next game started.
	/// </summary>
	private void HandleStartGameBt (UIButton obj)
	{
		Singleton<Manager>.Instance.SoundManager.PlayPieceMoveSFX();
		print("2v2");
		gameSettings.typeOfGame = TypeOfGame.Local;
		gameSettings.shouldKill = PlayerPrefs.GetInt("ShouldKill")==1?true:false;
		Singleton<Manager>.Instance.gameProvider.prepareNewGame(gameSettings);
		Application.LoadLevel(2);
	}
	
	
	/// <summary>
	/// Shows the widgets for menu and wires the shared buttons to that screen's handlers. It
	/// creates nothing, so callers run CreateButtons first for a screen not yet built.
	/// </summary>
	private void HandleMenu(){
		switch(menu){

			case MainMenu.Main:
				MenuBackground.hidden = false;
				btPlayerVsPlayer.hidden = false;
				btOnePlayer.hidden = false;
				btSetting.hidden = false;
				btKidGame.hidden = false;
				btKidGame.selected = Singleton<Manager>.Instance.gameProvider.isKidGame;
				btOnlineGame.hidden = false;
				spLogo.hidden = false;
				
				
				// Sub screens move the chosen main button to the top, so its place in the grid is
				// set again here.
				btPlayerVsPlayer.positionFromCenter (-0.2f, 0.25f);
				btSetting.positionFromCenter (0.08f, 0.25f);
				btOnePlayer.positionFromCenter (-0.2f, -0.25f);
				btOnlineGame.positionFromCenter (0.08f, -0.25f);
				
				
				// Hides everything any sub screen may have shown, skipping the widgets of screens
				// not yet built.
				HideBtsFroMainMenu();
				// Going back to the main menu resets the kid colour counters, player 1's to Blue and
				// player 2's to Green. The difficulty counter is reset in HandleBtClose.
				kidsPieceCounterPlayer1 = 1;
				kidsPieceCounterPlayer2 = 2;

				break;
				
			case MainMenu.playerVsPlayer:
				HideMainMenuBt();
				MenuBackground.hidden = false;
				spShared.hidden = false;
				btPlayerVsPlayer.hidden = false;
				btPlayerVsPlayer.positionFromTop(0.02f);
				btClose.hidden = false;
				
				btStartGame.hidden = false;
				btStartGame.positionFromBottom(0.1f);
				// One start button serves both game screens, so the versus-computer handler is
				// removed before the two-player one is added.
				btStartGame.onTouchUpInside -= HandleStartGameVsComp;
				btStartGame.onTouchUpInside += HandleStartGameBt;
				
				firstPlayerCol.hidden = false;
				secPlayerCol.hidden = false;
				// The starting display is white for player 1 and black for player 2, or Blue and
				// Green in kid mode. This matches the defaults HandlePlayerVsPlayer puts in
				// gameSettings and the kid counters 1 and 2.
				if(!Singleton<Manager>.Instance.gameProvider.isKidGame){
				
					whiteBlackPiecesP1[1].hidden = false;
					whiteBlackPiecesP2[0].hidden = false;
				}
				else{
					kidsPiecesP1[0].hidden = false;
					kidsPiecesP2[1].hidden = false;
				}
				
				// On this screen the first two arrows choose player 1's colour and the other two
				// choose player 2's.
				btArrowLFirst.hidden = false;		
				btArrowLFirst.onTouchUpInside += HandleArrowLFirstPVP;
				
				btArrowRSec.hidden = false;		
				btArrowRSec.onTouchUpInside += HandleArrowRSecPVP;	
				
				btArrowLThird.hidden = false;		
				btArrowLThird.onTouchUpInside += HandleArrowThirdPVPLeft;
				
				btArrowRForth.hidden = false;		
				btArrowRForth.onTouchUpInside += HandleArrowForthPVPRight;	
				
				if(Singleton<Manager>.Instance.gameProvider.banner!=null)
					Singleton<Manager>.Instance.gameProvider.banner.Show();
				break;
			
			case MainMenu.PlayerVsComp:
				HideMainMenuBt();
				spShared.hidden = false;
				btOnePlayer.hidden = false;
				btOnePlayer.positionFromTop(0.02f);
				btClose.hidden = false;
				
				btStartGame.hidden = false;
				btStartGame.positionFromBottom(0.1f);
				// Mirror of the two-player case: the two-player start handler is removed first.
				btStartGame.onTouchUpInside -= HandleStartGameBt;
				btStartGame.onTouchUpInside += HandleStartGameVsComp;	
				
				spDiff.hidden = false;
				spYourColor.hidden = false;
				spTimer.hidden = false;
				spOff.hidden = false;
				// Only the second piece row is used here, and it shows player 1's colour: white by
				// default, Blue in kid mode.
				if(!Singleton<Manager>.Instance.gameProvider.isKidGame){
					whiteBlackPiecesP2[1].hidden = false;
				}
				else{
					kidsPiecesP2[0].hidden = false;
				}
		
				// Here the first two arrows step the difficulty, the next two the player's colour
				// and the last two the timer.
				btArrowLFirst.hidden = false;		
				btArrowLFirst.onTouchUpInside += HandleBtArrowLFirstPVAI;
				
				btArrowRSec.hidden = false;		
				btArrowRSec.onTouchUpInside += HandleBtArrowRSecPVAI;	
				
				btArrowLThird.hidden = false;		
				btArrowLThird.onTouchUpInside += HandleArrowThirdPVPLeft;
				
				btArrowRForth.hidden = false;		
				btArrowRForth.onTouchUpInside += HandleArrowForthPVPRight;					
				
				btArrowPVAiL.hidden = false;		
				btArrowPVAiL.onTouchUpInside += HandleBTArrowPVAIL;
				
				btArrowPVAiR.hidden = false;		
				btArrowPVAiR.onTouchUpInside += HandleBTArrowPVAIR;
				
				aiStrength[0].hidden = false;

				if(Singleton<Manager>.Instance.gameProvider.banner!=null)Singleton<Manager>.Instance.gameProvider.banner.Show();
				break;
			
			case MainMenu.Settings:
				HideMainMenuBt();
				spShared.hidden = false;
				spShouldKill.hidden = false;
				spSettingLang.hidden = false;
				spSound.hidden = false;
				// Shows the flag of the saved language and aligns clickCounter with it.
				SetLangInSettings();
				
				btShoudKill.hidden = false;
				tgSound.hidden = false;
				btClose.hidden = false;
				btSetting.hidden = false;
				btSetting.positionFromTop(0.02f);
				
				if(Singleton<Manager>.Instance.gameProvider.banner!=null)
					Singleton<Manager>.Instance.gameProvider.banner.Show();
				break;
				
			case MainMenu.OnlineGame:
				btClose.hidden = false;
				spShared.hidden = false;
				HideMainMenuBt();
				btAutoMatch.hidden = false;
				btLeaderBoard.hidden = false;
				btActiveGames.hidden = false;
				
				
				btOnlineGame.hidden = false;
				btOnlineGame.positionFromTop(0.02f);
				
				break;
				
		}
	}

	/// <summary>
	/// Steps the timer down one setting, writing the value to both the label and
	/// gameProvider.timerAI.
	/// </summary>
	void HandleBTArrowPVAIL (UIButton obj)
	{

			// The timer steps are 0 (off), 5, 10 and 15 minutes. timerCounterArrow runs from 1 to
			// 4, one step each. Example: pressing right three times gives 5, then 10, then 15.
			switch (timerCounterArrow) {
			case 4:
				txtTimer.text = "10";
				Singleton<Manager>.Instance.gameProvider.timerAI = 10;
				timerCounterArrow--;
				break;
			case 3:
				txtTimer.text = "5";
				Singleton<Manager>.Instance.gameProvider.timerAI = 5;
				timerCounterArrow--;
				break;
			// From 5 the timer switches off and the counter goes back to 1, where pressing left
			// again does nothing.
			case 2:
				spOff.hidden = false;
				txtTimer.hidden = true;
				Singleton<Manager>.Instance.gameProvider.timerAI = 0;
				txtTimer.text = "0";
				timerCounterArrow--;
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Steps the timer up one setting; at counter 4 (15), further presses do nothing.
	/// </summary>
	void HandleBTArrowPVAIR (UIButton obj)
	{
		switch (timerCounterArrow) {
			// Leaving off: the "off" sprite is hidden and the number is shown.
			case 1:
				spOff.hidden = true;
				txtTimer.text = "5";
				Singleton<Manager>.Instance.gameProvider.timerAI = 5;
				txtTimer.hidden = false;
				timerCounterArrow++;
				break;
			case 2:
				txtTimer.text = "10";
				Singleton<Manager>.Instance.gameProvider.timerAI = 10;
				timerCounterArrow++;
				break;
			case 3:
				// From 10 the timer goes up to 15, its top, and the counter to 4. The first left
				// press after that gives 10.
				Singleton<Manager>.Instance.gameProvider.timerAI = 15;
				txtTimer.text = "15";
				timerCounterArrow++;
				break;
			default:
				break;
		}

	}
	

	
	/// <summary>
	/// Hides the current difficulty number and shows the next one; at level 5 a press does nothing.
	/// Example: at level 2, "two" is hidden, "three" is shown and the level becomes 3.
	/// </summary>
	private void HandleBtArrowRSecPVAI (UIButton obj)
	{
		switch(clickCounterAI){
			case 1:
			aiStrength[0].hidden = true;
			aiStrength[1].hidden = false;
			clickCounterAI++;
			break;
			case 2:

			aiStrength[1].hidden = true;
			aiStrength[2].hidden = false;
			clickCounterAI++;
			break;
			case 3:
			aiStrength[2].hidden = true;
			aiStrength[3].hidden = false;
			clickCounterAI++;
			break;
			case 4:
			aiStrength[3].hidden = true;
			aiStrength[4].hidden = false;
			clickCounterAI++;
			break;

			default:
				break;
		}
	
	
	}
	
	
	/// <summary>
	/// Mirror of HandleBtArrowRSecPVAI going down; at level 1 a press does nothing.
	/// </summary>
	private void HandleBtArrowLFirstPVAI (UIButton obj)
	{
		print("clickCounterAI = "+clickCounterAI);
		switch(clickCounterAI){
			case 5:	
			aiStrength[4].hidden = true;
			aiStrength[3].hidden = false;
			clickCounterAI--;
				break;
			case 4:
			aiStrength[3].hidden = true;
			aiStrength[2].hidden = false;
			clickCounterAI--;	
			break;
			case 3:
			aiStrength[2].hidden = true;
			aiStrength[1].hidden = false;
			clickCounterAI--;
			break;
			case 2:
			aiStrength[1].hidden = true;
			aiStrength[0].hidden = false;
			clickCounterAI--;

			break;
			default:
				break;
		}
	
	}
	
	
	/// <summary>
	/// First arrow on the two-player screen: in black-and-white mode it makes player 1 white, and
	/// in kid mode it steps player 1's colour back in the kid order.
	/// </summary>
	private void HandleArrowLFirstPVP (UIButton obj)
	{
		if(!Singleton<Manager>.Instance.gameProvider.isKidGame)
			ChangeToWhitePieceSprite();
		else
			KidsPieceColorChooseLeftPlayer1(kidsPiecesP1);
	}
	

	/// <summary>
	/// Second arrow: player 1 becomes black, or moves to the next kid colour.
	/// </summary>
	private void HandleArrowRSecPVP (UIButton obj)
	{
		if(!Singleton<Manager>.Instance.gameProvider.isKidGame)
			ChangeToBlackPieceSprite();
		else
			KidsPieceColorChooseRightPlayer1(kidsPiecesP1);
	}
	
	
	
	/// <summary>
	/// Third arrow, used on both game screens. In black-and-white mode it calls
	/// ChangeToBlackPieceSprite, whose effect depends on menu. In kid mode the versus-computer
	/// screen moves player 1's counter but draws on the second row, which is where that screen
	/// shows player 1's colour.
	/// </summary>
	private void HandleArrowThirdPVPLeft (UIButton obj)
	{
		if(!Singleton<Manager>.Instance.gameProvider.isKidGame)
			ChangeToBlackPieceSprite();
		else if(menu == MainMenu.playerVsPlayer)
			KidsPieceColorChooseLeftPlayer2(kidsPiecesP2);
		else
			KidsPieceColorChooseLeftPlayer1(kidsPiecesP2);
	}
	
	/// <summary>
	/// Fourth arrow, the forward counterpart of HandleArrowThirdPVPLeft with the same screen split.
	/// </summary>
	private void HandleArrowForthPVPRight (UIButton obj)
	{
		if(!Singleton<Manager>.Instance.gameProvider.isKidGame)
			ChangeToWhitePieceSprite();
		else if(menu == MainMenu.playerVsPlayer)
			KidsPieceColorChooseRightPlayer2(kidsPiecesP2);
		else
			KidsPieceColorChooseRightPlayer1(kidsPiecesP2);
	}
	
	
	/// <summary>
	/// On the two-player screen, player 1 becomes black and player 2 white, and only the arrows
	/// leading back to the other choice stay visible. On the versus-computer screen, player 1
	/// becomes white, shown by the white sprite in the second row.
	/// </summary>
	private void ChangeToBlackPieceSprite(){
		
		if(menu == MainMenu.playerVsPlayer){
			whiteBlackPiecesP2[0].hidden = true;
			whiteBlackPiecesP2[1].hidden = false;
			btArrowRSec.hidden = true;
			btArrowLFirst.hidden = false;
			
			btArrowLThird.hidden = true;
			btArrowRForth.hidden = false;
			
			
			whiteBlackPiecesP1[0].hidden = false;
			whiteBlackPiecesP1[1].hidden = true;
			gameSettings.colorPlayer1 = PieceColor.Black;
			gameSettings.colorPlayer2 = PieceColor.White;
		}
		else{
			print("ChangeToBlackPieceSprite");
			whiteBlackPiecesP2[0].hidden = true;
			whiteBlackPiecesP2[1].hidden = false;
			gameSettings.colorPlayer1 = PieceColor.White;
			gameSettings.colorPlayer2 = PieceColor.Black;
		}
		
		// Whichever side holds white moves first. Example: on the two-player screen, player 1
		// black gives false, so player 2 starts.
		gameSettings.isPlayer1First  = gameSettings.colorPlayer1==PieceColor.White ? true : false;
	}
	
	/// <summary>
	/// Mirror of ChangeToBlackPieceSprite: on the two-player screen player 1 becomes white and
	/// player 2 black; on the versus-computer screen player 1 becomes black, shown by the black
	/// sprite in the second row.
	/// </summary>
	private void ChangeToWhitePieceSprite(){
		if(menu == MainMenu.playerVsPlayer){
			whiteBlackPiecesP1[0].hidden = true;
			whiteBlackPiecesP1[1].hidden = false;
			btArrowRSec.hidden = false;
			btArrowLFirst.hidden = true;
			
			btArrowLThird.hidden = false;
			btArrowRForth.hidden = true;
			
			whiteBlackPiecesP2[0].hidden = false;
			whiteBlackPiecesP2[1].hidden = true;
			gameSettings.colorPlayer1 = PieceColor.White;
			gameSettings.colorPlayer2 = PieceColor.Black;
		}else{
			whiteBlackPiecesP2[0].hidden = false;
			whiteBlackPiecesP2[1].hidden = true;
			gameSettings.colorPlayer1 = PieceColor.Black;
			gameSettings.colorPlayer2 = PieceColor.White;
		}
		gameSettings.isPlayer1First  = gameSettings.colorPlayer1==PieceColor.White ? true : false;
	}
	
	/// <summary>
	/// Moves player 1 one step forward in the kid order, hiding the old sprite and showing the new
	/// one. A colour held by colorPlayer2 is skipped by jumping into the next case, which bumps the
	/// counter again. Example: player 1 Blue (1), player 2 Green: the counter goes to 2, Green is
	/// taken, so case 2 runs, the counter becomes 3 and Orange is shown.
	/// </summary>
	private void KidsPieceColorChooseRightPlayer1(UISprite[] _kidsPieces){
		switch(kidsPieceCounterPlayer1){
			
		case 1:
			kidsPieceCounterPlayer1++;
			_kidsPieces[0].hidden = true;
			if(gameSettings.colorPlayer2 == PieceColor.Green){
				goto case 2;
			}
			else{
				_kidsPieces[1].hidden = false;
				gameSettings.colorPlayer1 = PieceColor.Green;
				// On the versus-computer screen the computer's colour is set along with the
				// player's, and each pair assigned here holds two different colours.
				if(menu == MainMenu.PlayerVsComp)
					gameSettings.colorPlayer2 = PieceColor.Yellow;
			}
			break;
		case 2:
			kidsPieceCounterPlayer1++;
			
			_kidsPieces[1].hidden = true;
			if(gameSettings.colorPlayer2 == PieceColor.Orange ){
				goto case 3;
			}
			else{
				_kidsPieces[2].hidden = false;
				gameSettings.colorPlayer1 = PieceColor.Orange;
				if(menu == MainMenu.PlayerVsComp)
					gameSettings.colorPlayer2 = PieceColor.Blue;
			}
			break;
		case 3:
			kidsPieceCounterPlayer1++;
			
			_kidsPieces[2].hidden = true;
			if(gameSettings.colorPlayer2 == PieceColor.Pink ){
				goto case 4;
			}
			else{
				_kidsPieces[3].hidden = false;
				gameSettings.colorPlayer1 = PieceColor.Pink;
				if(menu == MainMenu.PlayerVsComp)
					gameSettings.colorPlayer2 = PieceColor.Green;
			}
			break;
		case 4:
			// The last step happens only when Yellow is free; otherwise the counter stays at 4 and
			// nothing changes.
			if(gameSettings.colorPlayer2 == PieceColor.Yellow){
			}
			else{
				kidsPieceCounterPlayer1++;
				_kidsPieces[3].hidden = true;
				_kidsPieces[4].hidden = false;
				gameSettings.colorPlayer1 = PieceColor.Yellow;
				if(menu == MainMenu.PlayerVsComp)
					gameSettings.colorPlayer2 = PieceColor.Orange;
			}
			break;
		default:
			break;
		}
	
	}
	
	/// <summary>
	/// Moves player 1 one step back in the kid order, skipping colorPlayer2's colour by the same
	/// jump into the next case. Example: player 1 Pink (4), player 2 Orange: the counter goes to 3,
	/// Orange is taken, so case 3 runs, the counter becomes 2 and Green is shown.
	/// </summary>
	private void KidsPieceColorChooseLeftPlayer1(UISprite[] _kidsPieces){
		switch(kidsPieceCounterPlayer1){

		
			case 5:
			kidsPieceCounterPlayer1--;
			
			_kidsPieces[4].hidden = true;
			if(gameSettings.colorPlayer2 == PieceColor.Pink){
				goto case 4;
			}
			else{
				_kidsPieces[3].hidden = false;
				gameSettings.colorPlayer1 = PieceColor.Pink;
				if(menu == MainMenu.PlayerVsComp)
					gameSettings.colorPlayer2 = PieceColor.Blue;
			}
			break;
		case 4:
			kidsPieceCounterPlayer1--;
			
			_kidsPieces[3].hidden = true;
			if(gameSettings.colorPlayer2 == PieceColor.Orange){
				goto case 3;
			}
			else{
				_kidsPieces[2].hidden = false;
				gameSettings.colorPlayer1 = PieceColor.Orange;
				if(menu == MainMenu.PlayerVsComp)
					gameSettings.colorPlayer2 = PieceColor.Green;
			}
			break;
		case 3:
			kidsPieceCounterPlayer1--;
			
			_kidsPieces[2].hidden = true;
			if(gameSettings.colorPlayer2 == PieceColor.Green ){
				goto case 2;
			}
			else{
				_kidsPieces[1].hidden = false;
				gameSettings.colorPlayer1 = PieceColor.Green;
				if(menu == MainMenu.PlayerVsComp)
					gameSettings.colorPlayer2 = PieceColor.Yellow;
			}
			break;
		case 2:
			// Blue is the first colour, so if player 2 holds it the counter stays at 2.
			if(gameSettings.colorPlayer2 == PieceColor.Blue)
			{
				break;
			}
			else{
				kidsPieceCounterPlayer1--;
				_kidsPieces[1].hidden = true;
				_kidsPieces[0].hidden = false;
				gameSettings.colorPlayer1 = PieceColor.Blue;
				if(menu == MainMenu.PlayerVsComp)
					gameSettings.colorPlayer2 = PieceColor.Yellow;
			}
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Same stepping as KidsPieceColorChooseRightPlayer1, but for player 2: it skips colorPlayer1's
	/// colour and leaves player 1's settings untouched.
	/// </summary>
	private void KidsPieceColorChooseRightPlayer2(UISprite[] _kidsPieces){
		print("kidsPieceCounterPlayer2  = "+ kidsPieceCounterPlayer2+" gameSettings.colorPlayer1 = "+gameSettings.colorPlayer1);
		switch(kidsPieceCounterPlayer2){
			
		case 1:
			kidsPieceCounterPlayer2++;
			_kidsPieces[0].hidden = true;
			if(gameSettings.colorPlayer1 == PieceColor.Green){
				goto case 2;
			}
			else{
				_kidsPieces[1].hidden = false;
				gameSettings.colorPlayer2 = PieceColor.Green;
			}
			break;
		case 2:
			kidsPieceCounterPlayer2++;
			_kidsPieces[1].hidden = true;
			if(gameSettings.colorPlayer1 == PieceColor.Orange){
				goto case 3;
			}
			else{
				_kidsPieces[2].hidden = false;
				gameSettings.colorPlayer2 = PieceColor.Orange;
			}
			break;
		case 3:
			kidsPieceCounterPlayer2++;
			_kidsPieces[2].hidden = true;
			if(gameSettings.colorPlayer1 == PieceColor.Pink){
				goto case 4;
			}
			else{
				_kidsPieces[3].hidden = false;
				gameSettings.colorPlayer2 = PieceColor.Pink;
			}
			break;
		case 4:
			// Yellow is the last colour, so if player 1 holds it the counter stays at 4.
			if(gameSettings.colorPlayer1 == PieceColor.Yellow){
			}
			else{
				kidsPieceCounterPlayer2++;
				_kidsPieces[3].hidden = true;
				_kidsPieces[4].hidden = false;
				gameSettings.colorPlayer2 = PieceColor.Yellow;
			}
			break;
		default:
			break;
		}
	
	}
	
	/// <summary>
	/// Same backward stepping as KidsPieceColorChooseLeftPlayer1, but for player 2, skipping
	/// colorPlayer1's colour.
	/// </summary>
	private void KidsPieceColorChooseLeftPlayer2(UISprite[] _kidsPieces){
		print("kidsPieceCounterPlayer2  = "+ kidsPieceCounterPlayer2+" gameSettings.colorPlayer1 = "+gameSettings.colorPlayer1);
		switch(kidsPieceCounterPlayer2){
		case 5:
			kidsPieceCounterPlayer2--;
			_kidsPieces[4].hidden = true;
			if(gameSettings.colorPlayer1 == PieceColor.Pink){
				goto case 4;
			}
			else{
				_kidsPieces[3].hidden = false;
				gameSettings.colorPlayer2 = PieceColor.Pink;
				
			}
			break;
		case 4:
		kidsPieceCounterPlayer2--;
			_kidsPieces[3].hidden = true;
		if(gameSettings.colorPlayer1 == PieceColor.Orange){
				goto case 3;
		}
		else{
			_kidsPieces[2].hidden = false;
			gameSettings.colorPlayer2 = PieceColor.Orange;
			}
			break;
			case 3:
		kidsPieceCounterPlayer2--;
			_kidsPieces[2].hidden = true;
		if(gameSettings.colorPlayer1 == PieceColor.Green){
				goto case 2;
		}
		else{
			_kidsPieces[1].hidden = false;
			gameSettings.colorPlayer2 = PieceColor.Green;
			}
			break;
			case 2:
		// If player 1 holds Blue the counter stays at 2 and only a log line is printed.
		if(gameSettings.colorPlayer1 == PieceColor.Blue){
				print("break");
		}
		else{
			kidsPieceCounterPlayer2--;
			print("Blue");
			_kidsPieces[1].hidden = true;
			_kidsPieces[0].hidden = false;
			gameSettings.colorPlayer2 = PieceColor.Blue;
			}
			break;
		default:
			break;
		}
	}
	


	
	public void HandleLangChange( UIButton sender )
	{
		// The language cycles EN, then RU, then CN, then back to EN. clickCounter starts at the
		// saved language, set in SetLangInSettings, so the first press picks the next one.
		clickCounter++;
		switch(clickCounter){
		case 1:
			langPics[0].hidden = true;
			langPics[1].hidden = false;
			lang = "RU";
			print("RU");
			break;
		case 2:
			langPics[1].hidden = true;
			langPics[2].hidden = false;
			lang = "CN";
			print("CN");
			break;
		case 3:
			langPics[2].hidden = true;
			langPics[0].hidden = false;
			print("Change lang to En");
			lang = "EN";
			clickCounter = 0;
			break;
		default:
			break;
		
		}
		// Every press saves the language, but the textures change only when Awake runs again.
		PlayerPrefs.SetString("Lang", lang);
	}
	
	private void HandleStartGameVsComp (UIButton obj)
	{
		Singleton<Manager>.Instance.SoundManager.PlayPieceMoveSFX();
		// The difficulty level becomes AIPlayer.aiDepth, with level 5 also set to 4. Example:
		// level 3 gives 3, and levels 4 and 5 both give 4.
		AIPlayer.aiDepth = clickCounterAI;
		
		if(clickCounterAI==5)
			AIPlayer.aiDepth = 4;
		
		gameSettings.typeOfGame = TypeOfGame.AI;
		gameSettings.shouldKill = PlayerPrefs.GetInt("ShouldKill")==1?true:false;
		Singleton<Manager>.Instance.gameProvider.prepareNewGame(gameSettings);
		Application.LoadLevel(2);
	}
	
	private void HandleShouldKillChoose(UIToggleButton sender, bool selected)
	{	
		// Saves the kill rule as 1 or 0. The toggle's initial state and both start handlers read
		// this preference, not the fields set here.
		PlayerPrefs.SetInt("ShouldKill", shouldKillPerfs = selected?1:0);
		print("Player Perf Should kill = " +PlayerPrefs.GetInt("ShouldKill"));
		shouldKill = selected;
		
	}
	
	/// <summary>
	/// Opens the versus-computer screen, building it once through the spDiff null check, then
	/// starts gameSettings over: player 1 is white against black, or Blue against Green in kid
	/// mode, and moves first.
	/// </summary>
	private void HandleoPlayerVsComp (UIButton obj)
	{
		Singleton<Manager>.Instance.SoundManager.PlayPieceMoveSFX();
		
		if(spDiff==null){
			menu = MainMenu.PlayerVsComp;
			CreateButtons();
			HandleMenu();
		}
		
		else{
			menu = MainMenu.PlayerVsComp;
			HandleMenu();
		}
		gameSettings = new GameSettings();
		
		if(!Singleton<Manager>.Instance.gameProvider.isKidGame){
			gameSettings.colorPlayer1 = PieceColor.White;
			gameSettings.colorPlayer2 = PieceColor.Black;	
		}
		else{
			gameSettings.colorPlayer1 = PieceColor.Blue;
			gameSettings.colorPlayer2 = PieceColor.Green;	
		}
		gameSettings.isPlayer1First = true;
	}
	
	/// <summary>
	/// Opens the two-player screen, building it once through the firstPlayerCol null check, and
	/// resets gameSettings to the same defaults as HandleoPlayerVsComp.
	/// </summary>
	void HandlePlayerVsPlayer (UIButton obj)
	{
		Singleton<Manager>.Instance.SoundManager.PlayPieceMoveSFX();
		
		if(firstPlayerCol==null){
			menu = MainMenu.playerVsPlayer;
			CreateButtons();
			HandleMenu();
		}
		
		else{
			menu = MainMenu.playerVsPlayer;
			HandleMenu();
		}
		gameSettings = new GameSettings();
		if(!Singleton<Manager>.Instance.gameProvider.isKidGame){
			gameSettings.colorPlayer1 = PieceColor.White;
			gameSettings.colorPlayer2 = PieceColor.Black;	
		}
		else{
			gameSettings.colorPlayer1 = PieceColor.Blue;
			gameSettings.colorPlayer2 = PieceColor.Green;	
		}
		gameSettings.isPlayer1First = true;
	}
	
	/// <summary>
	/// Shows the flag for the saved Lang; an empty or unknown value shows the English flag.
	/// </summary>
	private void SetLangInSettings(){
		switch(PlayerPrefs.GetString("Lang")){
			case "EN":
			langPics[0].hidden = false;
			break;
			case "RU":
			langPics[1].hidden = false;
			clickCounter = 1;
			break;
			case "CN":
			langPics[2].hidden = false;
			clickCounter = 2;
			break;
			default:
			langPics[0].hidden = false;
			break;
		}	
	}
	
	/// <summary>
	/// Chooses the atlas family from the device string; any string other than the three known
	/// constants gets the iPhone assets.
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
		default:
			setLangIphone();
			break;
		}
	}
	/// <summary>
	/// Each language has its own atlas, and the config name and the material are taken from the
	/// same resource path. An empty or unknown Lang falls back to English.
	/// </summary>
	public void setLangIphone(){
		switch(PlayerPrefs.GetString("Lang")){
		case "EN":
			menuToolKit.texturePackerConfigName = "iphone/MainMenuIphone";
			menuToolKit.material = Resources.Load("iphone/MainMenuIphone", typeof(Material)) as  Material;
			break;
		case "RU":
			menuToolKit.texturePackerConfigName = "iphone/MainMenuIphoneRU";
			menuToolKit.material = Resources.Load("iphone/MainMenuIphoneRU", typeof(Material)) as  Material;
			print("MainMenuIphoneRU");
			break;
		case "CN":
			menuToolKit.texturePackerConfigName = "iphone/MainMenuIphoneCN";
			menuToolKit.material = Resources.Load("iphone/MainMenuIphoneCN", typeof(Material)) as  Material;
			print("MainMenuIphoneRU");
			break;
		default:
			menuToolKit.texturePackerConfigName = "iphone/MainMenuIphone";
			menuToolKit.material = Resources.Load("iphone/MainMenuIphone", typeof(Material)) as  Material;
			print(" MainMenuIphone");
			break;
		}
	}
	
	/// <summary>
	/// Same selection as setLangIphone, from the ipad folder.
	/// </summary>
	public void setLangIPad(){
		switch(PlayerPrefs.GetString("Lang")){
		case "EN":
			menuToolKit.texturePackerConfigName = "ipad/ENMainMenuIpad";
			menuToolKit.material = Resources.Load("ipad/ENMainMenuIpad", typeof(Material)) as  Material;
			break;
		case "RU":
			menuToolKit.texturePackerConfigName = "ipad/RUMainMenuIpad";
			menuToolKit.material = Resources.Load("ipad/RUMainMenuIpad", typeof(Material)) as  Material;
			print("RUMainMenuIpad");
			break;
		case "CN":
			menuToolKit.texturePackerConfigName = "ipad/CNMainMenuIpad";
			menuToolKit.material = Resources.Load("ipad/CNMainMenuIpad", typeof(Material)) as  Material;
			print("CNMainMenuIpad");
			break;
		default:
			menuToolKit.texturePackerConfigName = "ipad/ENMainMenuIpad";
			menuToolKit.material = Resources.Load("ipad/ENMainMenuIpad", typeof(Material)) as  Material;
			print(" ENMainMenuIpad");
			break;
		}
	}
	/// <summary>
	/// Same selection as setLangIphone, from the ipadRetina folder.
	/// </summary>
	public void setLangIPadHD(){
		switch(PlayerPrefs.GetString("Lang")){
		case "EN":
			menuToolKit.texturePackerConfigName = "ipadRetina/ENMainMenuIpadRetina";
			menuToolKit.material = Resources.Load("ipadRetina/ENMainMenuIpadRetina", typeof(Material)) as  Material;
			break;
		case "RU":
			menuToolKit.texturePackerConfigName = "ipadRetina/RUMainMenuIpadRetina";
			menuToolKit.material = Resources.Load("ipadRetina/RUMainMenuIpadRetina", typeof(Material)) as  Material;
			print("RUMainMenuIpadRetina");
			break;
		case "CN":
			menuToolKit.texturePackerConfigName = "ipadRetina/CNMainMenuIpadRetina";
			menuToolKit.material = Resources.Load("ipadRetina/CNMainMenuIpadRetina", typeof(Material)) as  Material;
			print("CNMainMenuIpadRetina");
			break;
		default:
			menuToolKit.texturePackerConfigName = "ipadRetina/ENMainMenuIpadRetina";
			menuToolKit.material = Resources.Load("ipadRetina/ENMainMenuIpadRetina", typeof(Material)) as  Material;
			print(" ENMainMenuIpadRetina");
			break;
		}		
	}
	
	/// <summary>
	/// Hides the main grid; each sub screen then shows its own main button again at the top.
	/// </summary>
	private void HideMainMenuBt(){
		btPlayerVsPlayer.hidden = true;
		btOnePlayer.hidden = true;
		btKidGame.hidden = true;
		btOnlineGame.hidden = true;
		btSetting.hidden = true;
		spLogo.hidden = true;
	}

	/// <summary>
	/// The null checks cover sub screens that were never opened, whose widgets CreateButtons has
	/// not built; the shared panel widgets exist after Start.
	/// </summary>
	private void HideBtsFroMainMenu(){
		btClose.hidden = true;
		if(spYourColor!=null){
			spDiff.hidden = true;
			spTimer.hidden = true;
			spYourColor.hidden = true;
			aiStrength[0].hidden = true;
			aiStrength[1].hidden = true;
			aiStrength[2].hidden = true;
			aiStrength[3].hidden = true;
			aiStrength[4].hidden = true;
			spOff.hidden = true;
			txtTimer.hidden = true; 
		}
		if(firstPlayerCol!=null){
			firstPlayerCol.hidden = true;
			secPlayerCol.hidden = true;
		}
		
		btArrowLFirst.hidden = true;
		btArrowRSec.hidden = true;
		
		btArrowLThird.hidden = true;
		btArrowRForth.hidden = true;
		
		btArrowPVAiL.hidden = true;
		btArrowPVAiR.hidden = true;
		
		btStartGame.hidden = true;
		spShared.hidden = true;
		// Hides every colour sprite in both rows, so the next game screen starts from a blank
		// display and shows only its defaults.
		for(int i=0; i < 2;i++){
			whiteBlackPiecesP1[i].hidden = true;
			whiteBlackPiecesP2[i].hidden = true;
		}
		for(int i=0; i < 5;i++){
			kidsPiecesP1[i].hidden = true;
			kidsPiecesP2[i].hidden = true;
		}
		if(spShouldKill!=null){
			spShouldKill.hidden = true;
			spSettingLang.hidden = true;
			spSound.hidden = true;
			
			tgSound.hidden = true;
			btShoudKill.hidden = true;
			langPics[0].hidden = true;
			langPics[1].hidden = true;
			langPics[2].hidden = true;
		}
		
		// The banner is hidden on the main screen and shown again by the sub screens.
		if(Singleton<Manager>.Instance.gameProvider.banner!=null)
			Singleton<Manager>.Instance.gameProvider.banner.Hide();
		
		if(btAutoMatch!=null){
			btAutoMatch.hidden = true;
			btLeaderBoard.hidden = true;
			btActiveGames.hidden = true;
		}
			
	}
}
