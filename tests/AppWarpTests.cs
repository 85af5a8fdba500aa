/*
 * Plays an AppWarp online game end to end against an in-process server that AppWarpServer.Listen
 * opens on a free port. The game finds the server through APPWARP_SERVER, and GPG_STORE points it
 * at a temporary store; both are cleared in finally so later tests run offline. Peer is the second
 * player, speaking the server's tab-separated line protocol over TCP, while the game itself
 * advances only when Engine frames run, so the test interleaves Peer calls with Until loops. A
 * second test aims the game at a port with nothing listening and checks that the menu still
 * responds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using JsonFx.Json;
using UnityEngine;
using Xunit;

public class AppWarpTests
{
	/// <summary>The other player, talking the server's line protocol.</summary>
	class Peer
	{
		StreamReader reader;
		StreamWriter writer;

		public Peer(int port, string name)
		{
			TcpClient tcp = new TcpClient("localhost", port);
			// A reply that never comes makes ReadLine throw after five seconds, so a stuck
			// exchange fails the test instead of hanging it.
			tcp.ReceiveTimeout = 5000;
			reader = new StreamReader(tcp.GetStream());
			writer = new StreamWriter(tcp.GetStream()) { AutoFlush = true };
			Send("connect", name);
			// The constructor blocks until the server acknowledges, so a Peer is registered before
			// the caller sends anything else.
			Expect("connect");
		}

		public void Send(params string[] fields) { writer.WriteLine(string.Join("\t", fields)); }

		public string[] Expect(string kind)
		{
			string[] line;
			// Lines of other kinds are read and dropped until one whose first field names the
			// wanted kind arrives.
			do line = reader.ReadLine().Split('\t'); while (line[0] != kind);
			return line;
		}
	}

	static int FreePort()
	{
		// Port 0 makes the system pick an unused port; the listener is stopped at once so the
		// server under test can bind that port.
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	static void Until(Func<bool> done)
	{
		// Pumps at most 400 frames with a 5 ms sleep between them, then returns quietly even if
		// the condition is still false, leaving the following assert to report the failure.
		for (int i = 0; i < 400 && !done(); i++)
		{
			Engine.Frame();
			Thread.Sleep(5);
		}
	}

	[Fact]
	public void AnAppWarpGameSendsTheTurnAndShowsTheOpponentsTurnedAround()
	{
		int port = FreePort();
		TcpListener server = AppWarpServer.Listen(port);
		Environment.SetEnvironmentVariable("APPWARP_SERVER", "localhost:" + port);
		string store = Path.Combine(Path.GetTempPath(), "gpg-test-" + port);
		Environment.SetEnvironmentVariable("GPG_STORE", store);
		try
		{
			Session a = new Session().Do("warp");
			Assert.Contains("onJoinRoomDone = 2", string.Join("\n", Engine.labels));
			Peer b = new Peer(port, "b");
			b.Send("joinRange", "1", "1");
			// The third field of the joinRoom reply is the room id, which the peer must subscribe
			// to before it sees the game's messages.
			string room = b.Expect("joinRoom")[2];
			b.Send("subscribe", room);
			b.Send("startGame");
			b.Expect("gameStarted");
			// Level 2 is the game scene; waiting for it makes the drags below land on the board.
			Until(() => Engine.loadedLevel == 2);
			a.Do("wait 1.5");
			Assert.True(Session.Model.isPlayer1Turn);
			Assert.Equal(PieceColor.White, Session.Model.gameSettings().colorPlayer1);

			// The expected JSON squares are each one less than the tag digits: the drag from 305
			// to 406 is sent as row 2, cell 4 to row 3, cell 5.
			a.Do("drag 305 406", "wait 1");
			IDictionary sent = (IDictionary)JsonReader.Deserialize(b.Expect("move")[3]);
			IDictionary step = (IDictionary)((IList)sent["moves"])[0];
			Assert.Equal(new object[] { 2, 4, 3, 5 }, new[] { ((IDictionary)step["startPos"])["row"], ((IDictionary)step["startPos"])["cell"], ((IDictionary)step["endPos"])["row"], ((IDictionary)step["endPos"])["cell"] });
			// The whole board goes out with the move, not just the step.
			Assert.Equal(32, ((IList)sent["boardData"]).Count);
			// The moved piece gains the "z" prefix once the turn passes; it is seen dropped again
			// at 406 after the reply.
			Until(() => Session.PieceOn("406").tag == "zWhite");
			Assert.Equal("zWhite", Session.PieceOn("406").tag);

			TurnJson reply = new TurnJson { isWhite = true, moves = new List<MoveJson> { new MoveJson {
				// The opponent's move arrives turned around: its row 2, cell 2 to row 3, cell 3
				// shows here as 606 to 505, since 7 − 2 = 5 and 7 − 3 = 4 in zero-based terms,
				// plus one for the tags.
				startPos = new StartPos { row = 2, cell = 2 }, endPos = new EndPos { row = 3, cell = 3 }, killedPos = new KilledPos { row = -1, cell = -1 } } } };
			b.Send("move", JsonWriter.Serialize(reply));
			Until(() => Session.Model.isPlayer1Turn);
			// A further tenth of a second lets the pieces on screen catch up with the model before
			// they are checked.
			Engine.Run(0.1f);
			Assert.Equal((byte)4, Session.Model.currentBoard()[new Position("505")]);
			Assert.False(Session.Model.currentBoard().ContainsKey(new Position("606")));
			Assert.Equal("Black", Session.PieceOn("505").tag);
			Assert.Equal("White", Session.PieceOn("406").tag);

			// With only one black man left, taking it from 305 to 507 ends the game in White's
			// favour.
			Session.Arrange("w305", "b406");
			a.Do("drag 305 507", "wait 1");
			Assert.Contains("chekker white won!.png", Session.Images());
		}
		finally
		{
			Environment.SetEnvironmentVariable("APPWARP_SERVER", null);
			Environment.SetEnvironmentVariable("GPG_STORE", null);
			if (Directory.Exists(store)) Directory.Delete(store, true);
			server.Stop();
		}
	}

	[Fact]
	public void WarpWithNoServerLeavesTheMenuUsable()
	{
		// Nothing listens on this fresh port, so joining a room fails with the logged result code.
		Environment.SetEnvironmentVariable("APPWARP_SERVER", "localhost:" + FreePort());
		try
		{
			Session s = new Session().Do("warp");
			Assert.Contains("Couldn't find a room res = 5", s.output.ToString());
			// The 1Player button must still open its panel after the failed connection.
			s.Do("tap 1Player buttons.png");
			Assert.Contains("one_01.png", Session.Images());
		}
		finally
		{
			Environment.SetEnvironmentVariable("APPWARP_SERVER", null);
		}
	}
}
