/*
 * Plays Google Play turn-based matches between two players sharing one temporary store. Each test
 * gets its own store directory through GPG_STORE and a zero score, and Dispose removes both
 * environment settings and the directory. GPG_PLAYER chooses which player is signed in when As
 * starts a new Session, so switching players between steps lets one player hand the match to the
 * other. Boards are shown turned around for the second player: tag digits map to nine minus
 * themselves, so 406 appears as 503.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GooglePlayTests : IDisposable
{
	readonly string store = Path.Combine(Path.GetTempPath(), "gpg-test-" + Guid.NewGuid().ToString("N"));

	public GooglePlayTests()
	{
		Environment.SetEnvironmentVariable("GPG_STORE", store);
		GPGSEventListener.score = 0;
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("GPG_STORE", null);
		Environment.SetEnvironmentVariable("GPG_PLAYER", null);
		if (Directory.Exists(store)) Directory.Delete(store, true);
	}

	static Session As(string player, params string[] lines)
	{
		Environment.SetEnvironmentVariable("GPG_PLAYER", player);
		// Every As session starts from the network games panel.
		return new Session().Do("tap NetworkGames.png").Do(lines);
	}

	[Fact]
	public void AutoMatchAndActiveGamesPassTheBoardTurnedAround()
	{
		Session a = As("a", "tap AutoMatch buttons_EN_on.png", "wait 1.5");
		Assert.Equal(PieceColor.White, Session.Model.gameSettings().colorPlayer1);
		Assert.True(Session.Model.isPlayer1Turn);
		a.Do("drag 305 406", "wait 1.5");

		Session b = As("b", "tap AutoMatch buttons_EN_on.png", "wait 1");
		Assert.Equal(PieceColor.Black, Session.Model.gameSettings().colorPlayer1);
		// a's man on 406 shows here on 503, and the square 305 it left shows as 604.
		Assert.Equal(new byte[] { 4, 0 }, new[] { Session.On("503"), Session.On("604") });
		Assert.Equal("Black", Session.PieceOn("503").tag);
		Assert.True(Session.Model.isPlayer1Turn);
		b.Do("drag 303 404", "wait 1.5");

		As("a", "tap ActiveGames buttons_EN_on.png", "wait 1");
		// b's step from 303 to 404 reaches a as 606 to 505.
		Assert.Equal(new byte[] { 2, 4, 0 }, new[] { Session.On("406"), Session.On("505"), Session.On("606") });
		Assert.True(Session.Model.isPlayer1Turn);
		Assert.Equal("White", Session.PieceOn("406").tag);
	}

	[Fact]
	public void AHandOverWhoseBoardHasTakenPiecesEndsInTheWin()
	{
		Session a = As("a", "tap AutoMatch buttons_EN_on.png", "wait 1.5");
		// Arrange also moves the unused pieces off the board, so the match handed over has only
		// these two men.
		Session.Arrange("w103", "b305");
		a.Do("drag 103 204", "wait 1.5");
		// For b the black man shows on 604 and the white one on 705; taking it ends the match, b
		// is the winner and the score rises by 3.
		Session b = As("b", "tap AutoMatch buttons_EN_on.png", "wait 1", "drag 604 806", "wait 1");
		Assert.Contains("chekker black won!.png", Session.Images());
		Assert.Contains(" finished", b.output.ToString());
		Assert.Equal(3, GPGSEventListener.score);
	}

	[Fact]
	public void ActiveGamesWithNoMatchOnThisPlayersTurnOpensNothing()
	{
		Session s = As("a", "tap ActiveGames buttons_EN_on.png");
		Assert.Contains("[gpg] no match waits for your turn", s.output.ToString());
		Assert.Equal(1, Engine.loadedLevel);
	}

	[Fact]
	public void AWinFinishesTheMatchAndAddsThreeToTheScore()
	{
		for (int game = 1; game <= 2; game++)
		{
			Session s = As("a", "tap AutoMatch buttons_EN_on.png", "wait 1.5");
			Session.Arrange("w305", "b406");
			s.Do("drag 305 507", "wait 1");
			Assert.Contains("chekker white won!.png", Session.Images());
			Assert.Contains("[gpg] match " + Manager.Instance.GPGTBMultiplayerEventListener.currentMatch.matchId + " finished", s.output.ToString());
			// The score is static and grows by 3 with each win, so after the two games the
			// leaderboard lists 6 for a.
			Assert.Equal(3 * game, GPGSEventListener.score);
		}
		Session board = As("a", "tap LeaderBoard buttons_EN_on.png");
		Assert.Contains("[gpg]   a 6", board.output.ToString());
	}

	[Fact]
	public void TheBannerShowsInPanelsAndGamesAndHidesOnTheMainMenu()
	{
		// Two seconds give the banner time to be created on the main menu.
		Session s = new Session().Do("wait 2");
		Assert.NotNull(RevMobBanner.created);
		s.Do("tap 2Players buttons.png");
		Assert.True(RevMobBanner.created.shown);
		s.Do("tap button_close_01_off.png");
		Assert.False(RevMobBanner.created.shown);
		s.Do("tap 1Player buttons.png", "tap button_play_01_off.png");
		Assert.True(RevMobBanner.created.shown);
	}
}
