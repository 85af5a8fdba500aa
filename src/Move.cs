using System.Collections.Generic;

/// <summary>The board byte values of a taken piece, as Piece.PieceType.</summary>
public enum KilledPiece : byte
{
	Empty = Piece.PieceType.Empty,
	White = Piece.PieceType.White,
	WhiteKing = Piece.PieceType.WhiteKing,
	Black = Piece.PieceType.Black,
	BlackKing = Piece.PieceType.BlackKing,
}

/// <summary>
/// One step of a turn. isKing tells that the piece was a king before this step; killedPos is PositionNone
/// when nothing is taken.
/// </summary>
public class Move
{
	public Position startPos;
	public Position endPos;
	public Position killedPos;
	public bool isKing;
	public KilledPiece killedPiece;

	public Move(Position s, Position e, Position k, bool isKing)
	{
		startPos = s;
		endPos = e;
		killedPos = k;
		this.isKing = isKing;
	}

	public Move(Position s, Position e, Position k, bool isKing, KilledPiece killed) : this(s, e, k, isKing)
	{
		killedPiece = killed;
	}

	public override string ToString()
	{
		return startPos.ToTag() + "-" + endPos.ToTag() + (killedPos == Position.PositionNone ? "" : " x" + killedPos.ToTag());
	}
}

/// <summary>A whole turn: isWhite when player 1 moved.</summary>
public class Turn
{
	public bool isWhite;
	public List<Move> moves = new List<Move>();

	public bool isKing()
	{
		return moves[0].isKing;
	}
}
