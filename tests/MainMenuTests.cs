/*
 * Drives the main menu through scripted sessions: each test builds a Session, feeds it tap
 * commands naming an image, and then checks the image names and text Session reports, the loaded
 * level, PlayerPrefs and the settings passed to the started game. A "#n" suffix picks the nth
 * element showing that image, and a bare name is taken as "#1", as the hidden-element test's
 * output shows. Results are read through static members such as Engine.loadedLevel and
 * Session.Model after Do returns.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	[Fact]
	public void StartShowsTheMainMenuOnTheScreensAtlas()
	{
		new Session();
		Assert.Equal(1, Engine.loadedLevel);
		Assert.Equal(new[] { "bg.png", "Checkers.png", "1Player buttons.png", "2Players buttons.png", "NetworkGames.png", "Settings buttons.png", "Childrens buttons.png" }, Session.Images());
		Assert.Equal("iphone/MainMenuIphone", ((UIToolkit)Object.FindObjectOfType(typeof(UIToolkit))).texturePackerConfigName);
		// A 1024x768 screen switches to the ipad atlas, while the default session uses the iphone
		// one.
		new Session(1024, 768);
		Assert.Equal("ipad/ENMainMenuIpad", ((UIToolkit)Object.FindObjectOfType(typeof(UIToolkit))).texturePackerConfigName);
	}

	[Fact]
	public void ComputerPanelSetsDifficultyTimerAndStartsAnAIGame()
	{
		Session s = new Session().Do("tap 1Player buttons.png");
		Assert.Contains("one_01.png", Session.Images());
		Assert.Contains("off.png", Session.Images());
		// Two right taps on the first arrow pair move the difficulty from one_01 to three_01,
		// which becomes aiDepth 3 once play is tapped.
		s.Do("tap arrowR.png#1", "tap arrowR.png#1");
		Assert.Contains("three_01.png", Session.Images());
		// The timer steps by 5: one tap shows 5, two more show 15 and a left tap drops it to 10,
		// the timerAI the game receives.
		s.Do("tap arrowR.png#3");
		Assert.Equal("5", Session.Text());
		s.Do("tap arrowR.png#3", "tap arrowR.png#3");
		Assert.Equal("15", Session.Text());
		s.Do("tap arrowL.png#3");
		Assert.Equal("10", Session.Text());
		// Giving player 1 black here also yields a game in which player 1 does not move first.
		s.Do("tap arrowR.png#2");
		Assert.Contains("Checker black.png", Session.Images());
		s.Do("tap button_play_01_off.png");
		Assert.Equal(2, Engine.loadedLevel);
		GameSettings settings = Session.Model.gameSettings();
		Assert.Equal(TypeOfGame.AI, settings.typeOfGame);
		Assert.Equal(3, AIPlayer.aiDepth);
		Assert.Equal(10, Manager.Instance.gameProvider.timerAI);
		Assert.Equal(PieceColor.Black, settings.colorPlayer1);
		Assert.Equal(PieceColor.White, settings.colorPlayer2);
		Assert.False(settings.isPlayer1First);
	}

	[Fact]
	public void CloseGoesBackToTheMainMenu()
	{
		new Session().Do("tap 1Player buttons.png", "tap button_close_01_off.png");
		Assert.Contains("NetworkGames.png", Session.Images());
		Assert.DoesNotContain("one_01.png", Session.Images());

		// One timer tap before close and one after still show 5, so the earlier tap is not carried
		// into the reopened panel.
		new Session().Do("tap 1Player buttons.png", "tap arrowR.png#3", "tap button_close_01_off.png", "tap 1Player buttons.png", "tap arrowR.png#3");
		Assert.Equal("5", Session.Text());
		// Kids mode, chosen before the panel opens, stays in force across close and reopen, since
		// only kid colours are shown.
		new Session().Do("tap Childrens buttons.png", "tap 2Players buttons.png", "tap arrowR.png#2", "tap arrowR.png#2", "tap arrowR.png#2", "tap button_close_01_off.png", "tap 2Players buttons.png", "tap arrowR.png#2");
		Assert.Equal(new[] { "Checker blue.png", "Checker orange.png" }, Session.Images().Where(i => i.StartsWith("Checker")));
	}

	[Fact]
	public void TwoPlayersAlwaysHoldDifferentColours()
	{
		Session s = new Session().Do("tap 2Players buttons.png");
		Assert.Equal(new[] { "Checker white.png", "Checker black.png" }, Session.Images().Where(i => i.StartsWith("Checker")));
		// Moving player 1 to black pushes player 2 to white, so the two colours never match.
		s.Do("tap arrowR.png#1");
		Assert.Equal(new[] { "Checker black.png", "Checker white.png" }, Session.Images().Where(i => i.StartsWith("Checker")));
		s.Do("tap button_play_01_off.png");
		GameSettings settings = Session.Model.gameSettings();
		Assert.Equal(TypeOfGame.Local, settings.typeOfGame);
		Assert.Equal(PieceColor.Black, settings.colorPlayer1);
		Assert.Equal(PieceColor.White, settings.colorPlayer2);
	}

	[Fact]
	public void KidsModePicksKidColoursAndAnimatesTheKidsGame()
	{
		Session s = new Session().Do("tap Childrens buttons.png", "tap 2Players buttons.png");
		Assert.Equal(new[] { "Checker blue.png", "Checker green.png" }, Session.Images().Where(i => i.StartsWith("Checker")));
		// In kids mode the arrow moves player 1 from blue to orange while player 2 keeps green.
		s.Do("tap arrowR.png#1");
		Assert.Equal(new[] { "Checker orange.png", "Checker green.png" }, Session.Images().Where(i => i.StartsWith("Checker")));
		s.Do("tap button_play_01_off.png");
		Assert.Equal(PieceColor.Orange, Session.Model.gameSettings().colorPlayer1);
		Assert.Equal("Sounds/KidsMusic", Manager.Instance.SoundManager.music.clip.name);
		// Pieces tagged White get an enabled Animator whose state is named after player 1's
		// colour.
		Animator animator = GameObject.FindGameObjectsWithTag("White")[0].GetComponent<Animator>();
		Assert.True(animator.enabled);
		Assert.Equal("Orange", animator.state);
	}

	[Fact]
	public void SettingsStoreShouldKillLanguageAndSound()
	{
		// The first ok_01 toggle stores ShouldKill as 1, which later shows up as shouldKill in the
		// game settings.
		Session s = new Session().Do("tap Settings buttons.png", "tap ok_01.png#1");
		Assert.Equal(1, PlayerPrefs.GetInt("ShouldKill"));
		// The language button cycles eng, ru, ki: tapping eng stores RU and tapping ki stores EN.
		s.Do("tap language_eng.png");
		Assert.Equal("RU", PlayerPrefs.GetString("Lang"));
		s.Do("tap language_ru.png", "tap language_ki.png");
		Assert.Equal("EN", PlayerPrefs.GetString("Lang"));
		// A further tap returns to RU, so the menu reloads with the RU iphone atlas; the second
		// ok_01 tap leaves the started game's music not playing.
		s.Do("tap language_eng.png", "tap ok_01.png#2", "tap button_close_01_off.png");
		Assert.Equal("iphone/MainMenuIphoneRU", ((UIToolkit)Object.FindObjectOfType(typeof(UIToolkit))).texturePackerConfigName);
		s.Do("tap 2Players buttons.png", "tap button_play_01_off.png");
		Assert.True(Session.Model.gameSettings().shouldKill);
		Assert.False(Manager.Instance.SoundManager.music.isPlaying);
	}

	[Fact]
	public void TappingAHiddenElementDoesNothing()
	{
		// Arrows are hidden until a panel opens, so the tap is only reported in s.output and the
		// main menu stays.
		Session s = new Session().Do("tap arrowL.png");
		Assert.Contains("no such visible element: arrowL.png#1", s.output.ToString());
		Assert.Contains("1Player buttons.png", Session.Images());
	}

	[Fact]
	public void TestTouchFollowsTheMouseAtItsOwnDepth()
	{
		new Session();
		GameObject box = new GameObject("box");
		box.transform.position = new Vector3(1, 1, 2);
		box.AddComponent<BoxCollider>();
		box.AddComponent<TestTouch>();
		// The grab point sits 0.2 right of and 0.1 above the box centre; that offset is kept, so
		// the pointer at 3.2, 0.1 puts the box at 3, 0 while z stays at 2.
		Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(1.2f, 1.1f, 0));
		Engine.mouseHeld = true;
		Engine.Frame();
		Assert.False(Screen.showCursor);
		Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(3.2f, 0.1f, 0));
		Engine.Frame();
		Assert.Equal(3f, box.transform.position.x, 3);
		Assert.Equal(0f, box.transform.position.y, 3);
		Assert.Equal(2f, box.transform.position.z, 3);
		Engine.mouseHeld = false;
		Engine.Frame();
		Assert.True(Screen.showCursor);
	}
}
