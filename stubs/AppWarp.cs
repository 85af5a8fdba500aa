// Stand-in for the AppWarp client SDK, not the real one: WarpClient talks a line protocol to the server
// stand-in in stubs/AppWarpServer at the address of the APPWARP_SERVER setting (localhost:12346 by default)
// and calls the listeners only inside WarpClient.Update(), as the game's loop expects.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using com.shephertz.app42.gaming.multiplayer.client.command;
using com.shephertz.app42.gaming.multiplayer.client.events;
using com.shephertz.app42.gaming.multiplayer.client.listener;
using com.shephertz.app42.gaming.multiplayer.client.message;
using com.shephertz.app42.gaming.multiplayer.client.transformer;

namespace com.shephertz.app42.gaming.multiplayer.client.command
{
	public static class WarpResponseResultCode
	{
		public const byte SUCCESS = 0, RESOURCE_NOT_FOUND = 2, CONNECTION_ERROR = 5;
	}
}

namespace com.shephertz.app42.gaming.multiplayer.client.transformer
{
	/// <summary>One message a line, its fields split by tabs.</summary>
	public static class WarpLine
	{
		public static string Encode(params string[] fields) { return string.Join("\t", fields); }
		public static string[] Decode(string line) { return line.Split('\t'); }
	}
}

namespace com.shephertz.app42.gaming.multiplayer.client.message
{
	public class RoomData
	{
		string id;
		public RoomData(string id) { this.id = id; }
		public string getId() { return id; }
	}
	public class LobbyData { }
}

namespace com.shephertz.app42.gaming.multiplayer.client.events
{
	public class ConnectEvent
	{
		byte result;
		public ConnectEvent(byte result) { this.result = result; }
		public byte getResult() { return result; }
	}
	public class RoomEvent
	{
		byte result;
		RoomData data;
		public RoomEvent(byte result, RoomData data) { this.result = result; this.data = data; }
		public byte getResult() { return result; }
		public RoomData getData() { return data; }
	}
	public class LiveRoomInfoEvent : RoomEvent
	{
		string[] users;
		public LiveRoomInfoEvent(byte result, RoomData data, string[] users) : base(result, data) { this.users = users; }
		public string[] getJoinedUsers() { return users; }
	}
	public class MoveEvent
	{
		string sender, moveData;
		public MoveEvent(string sender, string moveData) { this.sender = sender; this.moveData = moveData; }
		public string getSender() { return sender; }
		public string getMoveData() { return moveData; }
	}
	public class LiveUserInfoEvent { }
	public class AllRoomsEvent { }
	public class MatchedRoomsEvent { }
	public class AllUsersEvent { }
	public class UpdateEvent { }
	public class ChatEvent { }
}

namespace com.shephertz.app42.gaming.multiplayer.client.listener
{
	public interface ConnectionRequestListener
	{
		void onConnectDone(ConnectEvent eventObj);
		void onDisconnectDone(ConnectEvent eventObj);
	}
	public interface NotifyListener
	{
		void onUserJoinedRoom(RoomData eventObj, string username);
		void onGameStarted(string sender, string roomId, string nextTurn);
		void onMoveCompleted(MoveEvent moveEvent);
	}
	public interface RoomRequestListener
	{
		void onJoinRoomDone(RoomEvent eventObj);
		void onSubscribeRoomDone(RoomEvent eventObj);
		void onGetLiveRoomInfoDone(LiveRoomInfoEvent eventObj);
	}
	public interface ZoneRequestListener
	{
		void onCreateRoomDone(RoomEvent eventObj);
		void onDeleteRoomDone(RoomEvent eventObj);
	}
	public interface TurnBasedRoomListener
	{
		void onSendMoveDone(byte result);
		void onStartGameDone(byte result);
	}
}

namespace com.shephertz.app42.gaming.multiplayer.client
{
	public class WarpClient
	{
		static WarpClient instance;
		TcpClient tcp;
		StreamWriter writer;
		ConcurrentQueue<string[]> inbox = new ConcurrentQueue<string[]>();
		SemaphoreSlim arrived = new SemaphoreSlim(0);
		int pending;
		List<ConnectionRequestListener> connection = new List<ConnectionRequestListener>();
		List<NotifyListener> notify = new List<NotifyListener>();
		List<RoomRequestListener> room = new List<RoomRequestListener>();
		List<ZoneRequestListener> zone = new List<ZoneRequestListener>();
		List<TurnBasedRoomListener> turn = new List<TurnBasedRoomListener>();

		static readonly string[] Replies = { "connect", "joinRoom", "subscribe", "liveInfo", "createRoom", "deleteRoom", "startGame", "sendMove" };

		/// <summary>
		/// Both keys are ignored and any earlier client is replaced, whereas the AppWarp SDK uses
		/// the keys to identify the app to its cloud service.
		/// </summary>
		public static void initialize(string apiKey, string secretKey) { instance = new WarpClient(); }
		public static WarpClient GetInstance() { return instance ?? (instance = new WarpClient()); }

		public void AddConnectionRequestListener(ConnectionRequestListener l) { connection.Add(l); }
		public void AddNotificationListener(NotifyListener l) { notify.Add(l); }
		public void AddRoomRequestListener(RoomRequestListener l) { room.Add(l); }
		public void AddZoneRequestListener(ZoneRequestListener l) { zone.Add(l); }
		public void AddTurnBasedRoomRequestListener(TurnBasedRoomListener l) { turn.Add(l); }

		public void Connect(string userName)
		{
			string[] address = (Environment.GetEnvironmentVariable("APPWARP_SERVER") ?? "localhost:12346").Split(':');
			try
			{
				tcp = new TcpClient(address[0], int.Parse(address[1]));
				writer = new StreamWriter(tcp.GetStream()) { AutoFlush = true };
				StreamReader reader = new StreamReader(tcp.GetStream());
				new Thread(() => { try { string line; while ((line = reader.ReadLine()) != null) { inbox.Enqueue(WarpLine.Decode(line)); arrived.Release(); } } catch (IOException) { } }) { IsBackground = true }.Start();
				Send("connect", userName);
			}
			catch (SocketException)
			{
				inbox.Enqueue(new[] { "connect", WarpResponseResultCode.CONNECTION_ERROR.ToString() });
			}
		}

		public void Disconnect()
		{
			if (tcp != null) tcp.Close();
			tcp = null;
		}

		void Send(params string[] fields)
		{
			if (writer == null || tcp == null) return;
			writer.WriteLine(WarpLine.Encode(fields));
			pending++;
		}

		/// <summary>
		/// maxPreferred is dropped, whereas the SDK passes it on to the server.
		/// </summary>
		public void JoinRoomInRange(int minUsers, int maxUsers, bool maxPreferred) { Send("joinRange", minUsers.ToString(), maxUsers.ToString()); }
		/// <summary>
		/// tableProperties and turnTime are dropped, so the room gets no properties and no turn
		/// timer, unlike the SDK's CreateTurnRoom.
		/// </summary>
		public void CreateTurnRoom(string name, string owner, int maxUsers, Dictionary<string, object> tableProperties, int turnTime) { Send("createTurnRoom", name, owner, maxUsers.ToString()); }
		public void JoinRoom(string roomId) { Send("joinRoom", roomId); }
		public void SubscribeRoom(string roomId) { Send("subscribe", roomId); }
		public void GetLiveRoomInfo(string roomId) { Send("liveInfo", roomId); }
		public void DeleteRoom(string roomId) { Send("deleteRoom", roomId); }
		public void startGame() { Send("startGame"); }
		public void sendMove(string moveData) { Send("move", moveData); }

		bool AwaitReply(out string[] m)
		{
			m = null;
			while (pending > 0 && arrived.Wait(2000))
				if (inbox.TryDequeue(out m)) return true;
			return false;
		}

		/// <summary>
		/// Hands what the server said to the listeners, waiting for the answers to the requests sent (those
		/// of the listeners too), so that a frame sees a request through.
		/// </summary>
		public void Update()
		{
			string[] m;
			// While sent requests still await replies, this blocks for up to two seconds per
			// reply, unlike the SDK's Update, which only hands on messages that have already
			// arrived.
			while (inbox.TryDequeue(out m) || AwaitReply(out m))
			{
				if (pending > 0 && Array.IndexOf(Replies, m[0]) >= 0) pending--;
				byte result = 0;
				byte.TryParse(m[1], out result);
				switch (m[0])
				{
					case "connect": foreach (var l in connection) l.onConnectDone(new ConnectEvent(result)); break;
					case "joinRoom": foreach (var l in room) l.onJoinRoomDone(new RoomEvent(result, new RoomData(m[2]))); break;
					case "subscribe": foreach (var l in room) l.onSubscribeRoomDone(new RoomEvent(result, new RoomData(m[2]))); break;
					case "liveInfo": foreach (var l in room) l.onGetLiveRoomInfoDone(new LiveRoomInfoEvent(result, new RoomData(m[2]), m[3].Length == 0 ? null : m[3].Split(','))); break;
					case "createRoom": foreach (var l in zone) l.onCreateRoomDone(new RoomEvent(result, new RoomData(m[2]))); break;
					case "deleteRoom": foreach (var l in zone) l.onDeleteRoomDone(new RoomEvent(result, new RoomData(m[2]))); break;
					case "startGame": foreach (var l in turn) l.onStartGameDone(result); break;
					case "sendMove": foreach (var l in turn) l.onSendMoveDone(result); break;
					case "userJoined": foreach (var l in notify) l.onUserJoinedRoom(new RoomData(m[1]), m[2]); break;
					case "gameStarted": foreach (var l in notify) l.onGameStarted(m[1], m[2], m[3]); break;
					case "move": foreach (var l in notify) l.onMoveCompleted(new MoveEvent(m[1], m[3])); break;
				}
			}
		}
	}
}
