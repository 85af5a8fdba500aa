/*
 * Drives the game scene through Session commands ("tap" an image, "drag" between square tags,
 * "wait" simulated seconds) and checks both the model and the piece objects. Model squares hold
 * the codes of "..wWbB": 2 for a white man, 3 a white king, 4 a black man, 5 a black king, and 0
 * for an empty square. Many tests use Session.Arrange to set up a small position before playing
 * moves, so each rule is tested in isolation. Pieces whose tag carries a "z" prefix are those the
 * side may not move at that moment.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameLevelTests
{
	static Session TwoPlayers(params string[] before)
	{
		// Extra commands run first, so settings can be changed before the two-player game opens;
		// the 1.5 s wait lets the level load.
		return new Session().Do(before).Do("tap 2Players buttons.png", "tap button_play_01_off.png", "wait 1.5");
	}

	[Fact]
	public void TwoPlayersMoveInTurnsAndACaptureTakesThePiece()
	{
		Session s = TwoPlayers().Do("drag 305 406");
		Assert.Equal(2, Session.On("406"));
		Assert.Equal(0, Session.On("305"));
		Assert.Contains("4    .   .   w   .", Host.Board());
		Assert.Equal(GameModel.BoardText(Session.Model.currentBoard()), Host.Board().Take(8));
		Assert.False(Session.Model.isPlayer1Turn);
		// Black steps 604 to 505, then White's man on 406 jumps it and lands on 604.
		s.Do("wait 1", "drag 604 505", "wait 1", "drag 406 604", "wait 1");
		Assert.Equal(2, Session.On("604"));
		Assert.Equal(0, Session.On("505"));
		Assert.False(GameObManager.pieces.ContainsKey(new Position("505")));
		// Both plain and "z"-prefixed black tags are counted, because a colour's pieces can carry
		// either depending on whose turn it is.
		Assert.Equal(11, GameObject.FindGameObjectsWithTag("Black").Length + GameObject.FindGameObjectsWithTag("zBlack").Length);
		Assert.Equal(3, Session.Model.turnHistory.Count);
	}

	[Fact]
	public void AnIllegalDropSnapsBack()
	{
		// 305 to 505 is no diagonal step, and 604 to 503 moves a black piece while it is still
		// White's turn; both drops are refused.
		TwoPlayers().Do("drag 305 505", "drag 604 503");
		Assert.Equal(2, Session.On("305"));
		Assert.Equal(4, Session.On("604"));
		Assert.Equal(Vector3Of("305"), Session.PieceOn("305").transform.position);
		Assert.Equal(Vector3Of("604"), Session.PieceOn("604").transform.position);
		Assert.Empty(Session.Model.turnHistory);
	}

	static Vector3 Vector3Of(string tag)
	{
		Position p = new Position(tag);
		// Same depth as Arrange gives pieces, so positions compare exactly.
		return Host.Square(p.row, p.cell) + new Vector3(0, 0, -0.1f);
	}

	[Fact]
	public void HoldingAPieceMarksItsSquaresInTwoPlayerGamesButNotAtDifficultyFour()
	{
		TwoPlayers();
		// Holding for 0.6 s is long enough to mark the squares the man can reach.
		Host.Hold("305", 0.6f);
		Assert.Equal(new[] { "404", "406" }, Hints());
		// The arrow taps raise the one-player difficulty before play; at that level holding a
		// piece shows no squares.
		new Session().Do("tap 1Player buttons.png", "tap arrowR.png#1", "tap arrowR.png#1", "tap arrowR.png#1", "tap button_play_01_off.png", "wait 1.5");
		Host.Hold("305", 0.6f);
		Assert.Empty(Hints());
	}

	static string[] Hints()
	{
		// Hint squares are Triggers objects with visible renderers; tags are sorted so the
		// comparison does not depend on object order.
		return Engine.objects.Select(o => o.GetComponent<Triggers>()).Where(t => t != null && t.renderer.enabled).Select(t => t.tag).OrderBy(t => t).ToArray();
	}

	[Fact]
	public void ACaptureChainLocksTheOtherPiecesUntilItEnds()
	{
		Session s = TwoPlayers();
		Session.Arrange("w305", "w101", "b406", "b606", "b802");
		// 305 takes 406 and lands on 507, from where 606 can be taken, so the chain stays open and
		// White keeps the turn.
		s.Do("drag 305 507");
		Assert.Equal("White", Session.PieceOn("507").tag);
		Assert.Equal("zWhite", Session.PieceOn("101").tag);
		Assert.True(Session.Model.isPlayer1Turn);
		// The other white man is locked while the chain runs, so this drag is refused.
		s.Do("drag 101 202");
		Assert.Equal(2, Session.On("101"));
		// 507 takes 606 and lands on 705; both taken squares empty and the two captures form one
		// turn.
		s.Do("drag 507 705", "wait 1");
		Assert.Equal(new byte[] { 2, 0, 0 }, new[] { Session.On("705"), Session.On("406"), Session.On("606") });
		Assert.Equal(2, Session.Model.turnHistory[0].moves.Count);
		Assert.False(Session.Model.isPlayer1Turn);
	}

	[Fact]
	public void AManOnTheFarRowIsCrownedAndAKingTakesAlongTheDiagonal()
	{
		Session s = TwoPlayers();
		Session.Arrange("w604", "w101", "b705", "b707", "b406", "b208");
		// Taking 705 lands the man on the far row at 806, where it is crowned.
		s.Do("drag 604 806", "wait 1");
		Assert.Equal("WhiteKing", Session.PieceOn("806").tag);
		// 806 takes 707 and lands on 608; the tag, name and sprite all change to the king's.
		s.Do("drag 806 608", "wait 1");
		GameObject king = Session.PieceOn("608");
		Assert.Equal(new[] { "WhiteKing", "WhiteKing", "whiteKing" }, new[] { king.tag, king.name, king.GetComponent<SpriteRenderer>().sprite.name });
		Assert.Equal(3, Session.On("608"));
		GameObject victim = Session.PieceOn("406");
		// After Black's step, the king goes from 608 to 204 along the diagonal, taking 406 from a
		// distance.
		s.Do("drag 208 107", "wait 1", "drag 608 204", "wait 1");
		Assert.Equal(3, Session.On("204"));
		Assert.Equal(0, Session.On("406"));
		Assert.Equal("Dead", victim.tag.TrimStart('z'));
	}

	[Fact]
	public void WithShouldKillOnlyThePiecesThatCanTakeMove()
	{
		// The settings tap turns on the rule named in the test, after which a piece that can take
		// must take.
		Session s = new Session().Do("tap Settings buttons.png", "tap ok_01.png#1", "tap button_close_01_off.png");
		s.Do("tap 2Players buttons.png", "tap button_play_01_off.png", "wait 1.5", "drag 305 406", "wait 1", "drag 608 507", "wait 1.5");
		// White's 406 can take 507, so the step 303 to 404 is refused under that rule.
		s.Do("drag 303 404");
		Assert.Equal(2, Session.On("303"));
		s.Do("drag 406 608", "wait 1");
		Assert.Equal(2, Session.On("608"));
		Assert.Equal(0, Session.On("507"));
	}

	[Fact]
	public void TheComputerRepliesAndTakesWhenItMust()
	{
		Session s = new Session().Do("tap Settings buttons.png", "tap ok_01.png#1", "tap button_close_01_off.png", "tap 1Player buttons.png");
		// Four arrow taps after choosing one player give a search depth of 4.
		s.Do("tap arrowR.png#1", "tap arrowR.png#1", "tap arrowR.png#1", "tap arrowR.png#1", "tap button_play_01_off.png", "wait 1.5");
		Assert.Equal(4, AIPlayer.aiDepth);
		Session.Arrange("w305", "w101", "b507", "b802");
		// Stepping to 406 puts the man beside black's 507, which must take it and lands on 305;
		// four seconds let the computer reply.
		s.Do("drag 305 406", "wait 4");
		Assert.Equal(4, Session.On("305"));
		Assert.Equal(0, Session.On("406"));
		Assert.Equal("Black", Session.PieceOn("305").tag);
		Assert.True(Session.Model.isPlayer1Turn);
		Assert.Equal(2, Session.Model.turnHistory.Count);
	}

	[Fact]
	public void UndoTakesBackTheComputersReplyAndThePlayersMove()
	{
		Session s = new Session().Do("tap 1Player buttons.png", "tap button_play_01_off.png", "wait 1.5", "drag 305 406", "wait 4");
		Assert.Equal(2, Session.Model.turnHistory.Count);
		// One back tap reverts both the computer's reply and the player's move, leaving the
		// starting board and an empty history.
		s.Do("tap button_back_01.png", "wait 3");
		Assert.Equal(new GameModel(new GameSettings()).currentBoard(), Session.Model.currentBoard());
		Assert.Empty(Session.Model.turnHistory);
		Assert.Equal("White", Session.PieceOn("305").tag);
		Assert.Equal("white", Session.PieceOn("305").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(Vector3Of("305").x, Session.PieceOn("305").transform.position.x);
	}

	[Fact]
	public void TheTimerCountsDownAndEndsTheGame()
	{
		// The third arrow choice adds a clock; read as minutes and seconds, 4.58 is what is left
		// of five minutes after the 2 s waited, and the 300 s wait runs it out.
		Session s = new Session().Do("tap 1Player buttons.png", "tap arrowR.png#3", "tap button_play_01_off.png", "wait 2");
		Assert.Equal("4.58", Session.Text());
		s.Do("wait 300");
		Assert.Contains("bg_result.png", Session.Images());
		Assert.Contains("won!.png", Session.Images());
		Assert.Contains("chekker black won!.png", Session.Images());

		s = new Session().Do("tap 1Player buttons.png", "tap arrowR.png#3", "tap button_play_01_off.png", "wait 2");
		Session.Arrange("w305", "b406");
		// Taking the last black piece ends the game before the clock runs out, so White wins and
		// Black's win never appears.
		s.Do("drag 305 507", "wait 300");
		Assert.Contains("chekker white won!.png", Session.Images());
		Assert.DoesNotContain("chekker black won!.png", Session.Images());
	}

	[Fact]
	public void TheSideWithNoMoveLosesAndADrawRuleEndsInADraw()
	{
		Session s = TwoPlayers();
		Session.Arrange("w305", "b406");
		s.Do("drag 305 507", "wait 1");
		Assert.Contains("chekker white won!.png", Session.Images());
		Assert.DoesNotContain("draw!.png", Session.Images());

		TwoPlayers();
		List<Turn> history = Enumerable.Range(0, 30).Select(i => new Turn { moves = new List<Move> { new Move(new Position("101"), new Position("202"), Position.PositionNone, true) } }).ToList();
		// The same 30-turn history is analysed fourteen times with no draw; the fifteenth analysis
		// declares it.
		for (int i = 0; i < 14; i++) Manager.Instance.gameRules.GameAnalysis(history, GameObManager.triggedWithMe);
		Assert.DoesNotContain("draw!.png", Session.Images());
		Manager.Instance.gameRules.GameAnalysis(history, GameObManager.triggedWithMe);
		Assert.Contains("draw!.png", Session.Images());
	}

	[Fact]
	public void TheComputerGameOffersToGiveInAtThirtyTurns()
	{
		Session s = new Session().Do("tap 1Player buttons.png", "tap button_play_01_off.png", "wait 1.5");
		// 29 turns plus the player's move make 30, at which the computer game offers the player a
		// chance to give in.
		for (int i = 0; i < 29; i++) Session.Model.addTurn(new Turn());
		s.Do("drag 305 406");
		Assert.Contains("give_in.png", Session.Images());
		s.Do("tap button_no_off.png");
		Assert.DoesNotContain("give_in.png", Session.Images());
		Assert.Contains("button_settings_01.png", Session.Images());

		s = new Session().Do("tap 1Player buttons.png", "tap button_play_01_off.png", "wait 1.5");
		for (int i = 0; i < 29; i++) Session.Model.addTurn(new Turn());
		// Giving in hands the win to Black.
		s.Do("drag 305 406", "tap button_yes_off.png");
		Assert.Contains("chekker black won!.png", Session.Images());
	}

	[Fact]
	public void InGameSettingsStopTheMusicReplayAndGoHome()
	{
		Session s = TwoPlayers().Do("drag 305 406", "tap button_settings_01.png");
		Assert.Contains("button_home_01.png", Session.Images());
		s.Do("tap button_sound_01.png");
		Assert.False(Manager.Instance.SoundManager.music.isPlaying);
		s.Do("tap button_sound_01.png");
		Assert.True(Manager.Instance.SoundManager.music.isPlaying);
		// Replay resets the board and history; three seconds let the pieces settle.
		s.Do("tap button_replay_01.png", "wait 3");
		Assert.Equal(2, Session.On("305"));
		Assert.Empty(Session.Model.turnHistory);
		Assert.Equal("White", Session.PieceOn("305").tag);
		s.Do("tap button_settings_01.png", "tap button_home_01.png");
		// Home returns to level 1, the main menu.
		Assert.Equal(1, Engine.loadedLevel);
	}

	[Fact]
	public void HoldingAPieceInAKidsGameShakesTheEnemyPiecesItCanTake()
	{
		Session s = new Session().Do("tap Childrens buttons.png");
		s.Do("tap 2Players buttons.png", "tap button_play_01_off.png", "wait 1.5");
		Session.Arrange("w305", "b406", "b802");
		GameObject enemy = Session.PieceOn("406");
		// Holding for 0.7 s in the children's game makes the piece that 305 can take shake, with
		// its sound.
		Host.Hold("305", 0.7f);
		Assert.Equal(enemy, Manager.Instance.gameProvider.pieceToStopShaking);
		Assert.Contains("[audio] play Sounds/Shaking", s.output.ToString());
	}
}
