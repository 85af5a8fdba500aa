/*
 * Runs the game host the way a user does and exposes what the tests check. Session keeps the
 * host's printed output, feeds it commands in order, and reads visible images, text, the current
 * model and the piece objects on squares through static members that read shared game state. The
 * tests share static engine and game state and environment variables, so the assembly attribute
 * runs them one at a time. Arrange rewrites a position on both the model and the piece objects so
 * the two agree.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A host as a user starts it, with what it printed kept for the test.</summary>
public class Session
{
	public readonly StringWriter output = new StringWriter();
	public readonly Host host;

	public Session(int width = 640, int height = 960)
	{
		// A game left online by an earlier test must not carry into the new host.
		GlobalContext.isOnlineGame = false;
		host = new Host(output, width, height);
	}

	public Session Do(params string[] lines)
	{
		foreach (string line in lines) host.Command(line);
		return this;
	}

	public static string[] Images() { return Host.Visible().Select(e => e.imageName).ToArray(); }
	public static string Text() { return Host.Visible().OfType<UITextInstance>().Select(t => t.text).FirstOrDefault(); }
	public static GameModel Model { get { return Manager.Instance.gameProvider.gameModel(); } }
	/// <summary>The model's piece on a square, 0 for none.</summary>
	public static byte On(string tag)
	{
		byte b;
		// An empty square leaves b at its default of 0.
		Model.currentBoard().TryGetValue(new Position(tag), out b);
		return b;
	}

	public static GameObject PieceOn(string tag) { return GameObManager.pieces[new Position(tag)]; }

	/// <summary>Sets up a position, as "w305" (w/b men, W/B kings), on the model and the board's pieces.</summary>
	public static void Arrange(params string[] squares)
	{
		GameModelProvider provider = Manager.Instance.gameProvider;
		Dictionary<Position, byte> board = new Dictionary<Position, byte>();
		int white = 0, black = 0;
		foreach (string square in squares)
		{
			Position p = new Position(square.Substring(1));
			board.Add(p, (byte)"..wWbB".IndexOf(square[0]));
			// White and black pieces are taken in order from the provider's lists, one per square
			// named.
			GameObject piece = char.ToLower(square[0]) == 'w' ? provider.whitePieces[white++] : provider.blackPieces[black++];
			piece.transform.position = Host.Square(p.row, p.cell) + new Vector3(0, 0, -0.1f);
			// Uppercase letters make the piece a king by adding "King" to both its tag and its
			// name.
			if (char.IsUpper(square[0])) piece.tag = piece.name = piece.tag + "King";
		}
		GameObject[] taken = provider.whitePieces.Skip(white).Concat(provider.blackPieces.Skip(black)).ToArray();
		// Pieces not placed are moved off the board.
		foreach (GameObject piece in taken) piece.transform.position = new Vector3(0, 9, -8);
		Model.setBoard(board);
		Engine.Run(0.1f);
		// They are tagged "Dead" only after the 0.1 s run.
		foreach (GameObject piece in taken) piece.tag = "Dead";
	}
}
