public enum TypeOfGame { Local, AI, OnlineGame, AIAI }

public enum PieceColor { White, Black, Blue, Green, Orange, Yellow, Pink }

public enum GameState { Playing, Player1Won, Player2Won, Draw }

/// <summary>
/// Filled in by the main menu and passed to prepareNewGame when Play is pressed.
/// </summary>
public class GameSettings
{
	public TypeOfGame typeOfGame;
	public PieceColor colorPlayer1;
	public PieceColor colorPlayer2;
	public bool isPlayer1First;
	public bool shouldKill;
}
