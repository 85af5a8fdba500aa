// Stand-in for the AppWarp cloud server, not the real one: a console program on loopback that keeps rooms,
// users and turns and relays moves between the clients of stubs/AppWarp.cs. Port from the APPWARP_SERVER
// setting (host:port, localhost:12346 by default).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using com.shephertz.app42.gaming.multiplayer.client.transformer;

public class AppWarpServer
{
	class Client { public string user = ""; public StreamWriter writer; public Room room; }
	class Room { public string id, owner; public int maxUsers; public List<Client> users = new List<Client>(), subscribers = new List<Client>(); }

	static readonly object gate = new object();
	static Dictionary<string, Room> rooms = new Dictionary<string, Room>();
	static int roomCount;

	public static void Main(string[] args)
	{
		string address = Environment.GetEnvironmentVariable("APPWARP_SERVER") ?? "localhost:12346";
		// Only the port from the setting is used; the host part is ignored.
		Listen(int.Parse(address.Split(':')[1]));
		Console.WriteLine("AppWarp server stand-in listening on " + address);
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>Starts accepting clients on the loopback port; stop it with the listener.</summary>
	public static TcpListener Listen(int port)
	{
		// Bound to loopback, so only programs on the same machine can connect, unlike the cloud
		// server.
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		new Thread(() => { try { while (true) { TcpClient tcp = listener.AcceptTcpClient(); new Thread(() => Serve(tcp)) { IsBackground = true }.Start(); } } catch (SocketException) { } }) { IsBackground = true }.Start();
		return listener;
	}

	static void Serve(TcpClient tcp)
	{
		Client c = new Client { writer = new StreamWriter(tcp.GetStream()) { AutoFlush = true } };
		StreamReader reader = new StreamReader(tcp.GetStream());
		try
		{
			string line;
			while ((line = reader.ReadLine()) != null) lock (gate) Handle(c, WarpLine.Decode(line));
		}
		catch (IOException) { }
		lock (gate) foreach (Room r in rooms.Values) { r.users.Remove(c); r.subscribers.Remove(c); }
	}

	static void Send(Client c, params string[] fields)
	{
		try { c.writer.WriteLine(WarpLine.Encode(fields)); } catch (IOException) { }
	}

	static void Handle(Client c, string[] f)
	{
		Room room;
		switch (f[0])
		{
			case "connect":
				c.user = f[1];
				Send(c, "connect", "0");
				break;
			case "joinRange":
				int min = int.Parse(f[1]), max = int.Parse(f[2]);
				room = rooms.Values.FirstOrDefault(r => r.users.Count >= min && r.users.Count <= max && r.users.Count < r.maxUsers);
				if (room == null) Send(c, "joinRoom", "2", "");
				else Join(c, room);
				break;
			case "createTurnRoom":
				room = new Room { id = "room" + ++roomCount, owner = f[2], maxUsers = int.Parse(f[3]) };
				rooms[room.id] = room;
				Send(c, "createRoom", "0", room.id);
				break;
			case "joinRoom":
				if (rooms.TryGetValue(f[1], out room) && room.users.Count < room.maxUsers) Join(c, room);
				else Send(c, "joinRoom", "2", f[1]);
				break;
			case "subscribe":
				if (rooms.TryGetValue(f[1], out room)) room.subscribers.Add(c);
				Send(c, "subscribe", room == null ? "2" : "0", f[1]);
				break;
			case "liveInfo":
				if (rooms.TryGetValue(f[1], out room)) Send(c, "liveInfo", "0", f[1], string.Join(",", room.users.Select(u => u.user)));
				else Send(c, "liveInfo", "2", f[1], "");
				break;
			case "deleteRoom":
				Send(c, "deleteRoom", rooms.Remove(f[1]) ? "0" : "2", f[1]);
				break;
			case "startGame":
				if (c.room != null) foreach (Client s in c.room.subscribers) Send(s, "gameStarted", c.user, c.room.id, c.room.owner);
				Send(c, "startGame", c.room == null ? "2" : "0");
				break;
			case "move":
				if (c.room != null)
				{
					Client next = c.room.users.FirstOrDefault(u => u != c) ?? c;
					foreach (Client s in c.room.subscribers) Send(s, "move", c.user, c.room.id, f[1], next.user);
				}
				Send(c, "sendMove", c.room == null ? "2" : "0");
				break;
		}
	}

	static void Join(Client c, Room room)
	{
		room.users.Add(c);
		c.room = room;
		Send(c, "joinRoom", "0", room.id);
		foreach (Client s in room.subscribers.Where(s => s != c)) Send(s, "userJoined", room.id, c.user);
	}
}
