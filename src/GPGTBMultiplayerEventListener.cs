using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// Google Play turn-based matches: a match handed over on this player's turn becomes the current match and
/// starts an online game; ApplyMatchData puts the board of its data on the model and the pieces.
/// </summary>
public class GPGTBMultiplayerEventListener : MonoBehaviour
{
	public GPGTurnBasedMatch currentMatch;

	void Awake()
	{
		GPGTurnBasedMultiplayer.matchReceived += MatchReceived;
	}

	/// <summary>The match's first player plays White and first, the other Black and second.</summary>
	void MatchReceived(GPGTurnBasedMatch match)
	{
		if (this == null) return;
		currentMatch = match;
		bool first = match.isLocalPlayerFirst;
		GameSettings settings = new GameSettings();
		settings.typeOfGame = TypeOfGame.OnlineGame;
		settings.colorPlayer1 = first ? PieceColor.White : PieceColor.Black;
		settings.colorPlayer2 = first ? PieceColor.Black : PieceColor.White;
		settings.isPlayer1First = first;
		settings.shouldKill = true;
		Manager.Instance.gameProvider.prepareNewGame(settings);
		Application.LoadLevel("2d");
	}

	/// <summary>
	/// The board of the match's data, sent from the other side, turned around for this side: pieces moved to
	/// their squares, those not on the board taken off; then it is this player's turn. No data changes nothing.
	/// </summary>
	public void ApplyMatchData()
	{
		if (currentMatch == null || GlobalContext.isOnlineGame || string.IsNullOrEmpty(currentMatch.matchData)) return;
		GameModelProvider provider = Manager.Instance.gameProvider;
		IList data = (IList)((IDictionary)JsonReader.Deserialize(currentMatch.matchData))["boardData"];
		int[] bytes = new int[data.Count];
		for (int i = 0; i < bytes.Length; i++) bytes[i] = Convert.ToInt32(data[i]);
		List<Position> positions = provider.indexToPositionList(bytes);
		Dictionary<Position, byte> board = new Dictionary<Position, byte>();
		for (int i = 0; i < bytes.Length; i++)
			if (bytes[i] != 0) board.Add(OnlinePlayer.TurnAround(positions[i]), (byte)(bytes[i] < 4 ? bytes[i] + 2 : bytes[i] - 2));
		provider.gameModel().setBoard(board);
		provider.gameModel().isPlayer1Turn = true;

		int white = 0, black = 0;
		foreach (KeyValuePair<Position, byte> p in board)
		{
			bool isWhite = Piece.isWhite((Piece.PieceType)p.Value);
			GameObject piece = isWhite ? provider.whitePieces[white++] : provider.blackPieces[black++];
			Vector3 to = GameObManager.boardTriggers[p.Key].transform.position;
			piece.transform.position = new Vector3(to.x, to.y, -0.1f);
			if (Piece.isKing((Piece.PieceType)p.Value))
			{
				piece.tag = piece.name = isWhite ? "WhiteKing" : "BlackKing";
				piece.GetComponent<SpriteRenderer>().sprite = provider.SpriteChecker(isWhite ? provider.gameSettings().colorPlayer1 : provider.gameSettings().colorPlayer2, true);
			}
		}
		for (; white < 12; white++) TakeOff(provider.whitePieces[white]);
		for (; black < 12; black++) TakeOff(provider.blackPieces[black]);
	}

	/// <summary>Like GameObManager.KillPieces, drops the piece's entries, since a "Dead" piece's trigger exit is ignored.</summary>
	void TakeOff(GameObject piece)
	{
		foreach (KeyValuePair<Position, GameObject> p in GameObManager.pieces)
			if (p.Value == piece)
			{
				GameObManager.pieces.Remove(p.Key);
				GameObManager.triggedWithMe.Remove(Convert.ToInt32(p.Key.ToTag()));
				break;
			}
		GameObManager.killedPieces.Remove(piece);
		piece.tag = "Dead";
		piece.transform.position = new Vector3(0, 9, -8);
	}
}
