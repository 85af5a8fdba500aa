/*
 * Checks GameModel's move rules directly, without the scene, using the same "..wWbB" codes as
 * Session.Arrange. Model builds a position with the must-take setting on, and Tags sorts the
 * returned squares so results compare as plain arrays. Men step forward and take both ways, kings
 * slide and take along whole diagonals, crowning happens mid-chain, and RevertMove restores the
 * board ApplyMove changed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class GameModelTests
{
	static GameModel Model(params string[] pieces)
	{
		// A fresh Session is started before any model is built.
		new Session();
		GameModel model = new GameModel(new GameSettings { shouldKill = true });
		Dictionary<Position, byte> board = new Dictionary<Position, byte>();
		foreach (string p in pieces) board.Add(new Position(p.Substring(1)), (byte)"..wWbB".IndexOf(p[0]));
		model.setBoard(board);
		return model;
	}

	static string[] Tags(ArrayList moves) { return moves.Cast<Position>().Select(p => p.ToTag()).OrderBy(t => t).ToArray(); }

	[Fact]
	public void MenStepForwardAndTakeBothWays()
	{
		GameModel model = new GameModel(new GameSettings());
		Assert.Equal(new[] { "404", "406" }, Tags(model.GetLegalMoves(new Position("305"))));
		Assert.Equal(new[] { "503", "505" }, Tags(model.GetLegalMoves(new Position("604"))));
		// 405 is empty, so there is nothing to move.
		Assert.Empty(model.GetLegalMoves(new Position("405")));
		model = Model("w404", "b305", "b503");
		// With black men behind and ahead, the white man takes backward over 305 to 206 as well as
		// forward over 503 to 602, and only those captures are legal.
		Assert.Equal(new[] { "206", "602" }, Tags(model.GetLegalMoves(new Position("404"))));
		Assert.Equal(new[] { "206", "602" }, Tags(model.GetAttackMoves(new Position("404"))));
	}

	[Fact]
	public void KingsMoveAndTakeAlongWholeDiagonals()
	{
		GameModel model = Model("W101", "b404", "w606");
		// The king must take 404, and the white man on 606 blocks every landing square past 505.
		Assert.Equal(new[] { "505" }, Tags(model.GetLegalMoves(new Position("101"))));
		model = Model("W101", "w505");
		// Without a capture, the king slides until its own man on 505 blocks it.
		Assert.Equal(new[] { "202", "303", "404" }, Tags(model.GetLegalMoves(new Position("101"))));
		Assert.Equal(new[] { "505", "606", "707", "808" }, Tags(Model("W101", "b404").GetLegalMoves(new Position("101"))));
	}

	[Fact]
	public void AManIsCrownedInAChainAndTakesOnAsAKing()
	{
		GameModel model = Model("w604", "b705", "b503");
		model.ApplyMove(new Move(new Position("604"), new Position("806"), new Position("705"), false, KilledPiece.Black));
		Assert.Equal((byte)Piece.PieceType.WhiteKing, model.currentBoard()[new Position("806")]);
		Assert.False(model.currentBoard().ContainsKey(new Position("705")));
		// Crowned on 806 by the capture, the piece goes on as a king: past the emptied 705 and 604
		// it takes 503 and may land on 402 or 301.
		Assert.Equal(new[] { "301", "402" }, Tags(model.GetAttackMoves(new Position("806"))));
	}

	[Fact]
	public void RevertMoveUndoesApplyMove()
	{
		GameModel model = Model("w604", "B705");
		Dictionary<Position, byte> before = model.currentBoard();
		// The king taken here must come back as a king code, not a man.
		Move move = new Move(new Position("604"), new Position("806"), new Position("705"), false, KilledPiece.BlackKing);
		model.ApplyMove(move);
		model.RevertMove(move);
		Assert.Equal(before, model.currentBoard());
	}
}
