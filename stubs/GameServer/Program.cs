// Stand-in for the game's TCP server: listens on 127.0.0.1:10116 and answers the messages that
// SocketNetwork sends, in the layout SocketNetwork reads. Players live in memory.
// Each message: int 0, int size, then size bytes that begin with the int message type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class GameServer
{
	class Player
	{
		public int SN;
		public string Name;
		public int TotalScore;
		public int[] PaySong = new int[30];
		public bool Online;
	}

	static readonly string[] RandomNames = { "小星星", "快樂鼓手", "節奏達人", "月光舞者", "跳跳兔" };
	readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
	readonly Random random = new Random();
	readonly TcpListener listener;
	int nextId;

	public GameServer(int port)
	{
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
	}

	public void Stop()
	{
		listener.Stop();
	}

	public static void Main()
	{
		GameServer server = new GameServer(10116);
		Console.WriteLine("GameServer listening on 127.0.0.1:10116");
		server.Serve();
	}

	public void Serve()
	{
		while (true)
		{
			TcpClient client;
			try
			{
				client = listener.AcceptTcpClient();
			}
			catch (SocketException)
			{
				return;
			}
			int id = Interlocked.Increment(ref nextId);
			Thread thread = new Thread(() => Session(client, id));
			thread.IsBackground = true;
			thread.Start();
		}
	}

	void Session(TcpClient client, int id)
	{
		Player player = null;
		NetworkStream stream = client.GetStream();
		BinaryReader reader = new BinaryReader(stream);
		Send(stream, w => { w.Write(3); w.Write(id); });
		try
		{
			while (true)
			{
				reader.ReadInt32();
				byte[] payload = reader.ReadBytes(reader.ReadInt32());
				BinaryReader r = new BinaryReader(new MemoryStream(payload));
				int type = r.ReadInt32();
				Console.WriteLine("[" + id + "] message " + type + " (" + payload.Length + " bytes)");
				lock (players)
				{
					if (type == 11)
					{
						break;
					}
					player = Answer(stream, id, type, r, player);
				}
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("[" + id + "] " + e.Message);
		}
		lock (players)
		{
			if (player != null)
			{
				player.Online = false;
			}
		}
		Console.WriteLine("[" + id + "] session ended");
		client.Close();
	}

	Player Answer(NetworkStream stream, int id, int type, BinaryReader r, Player player)
	{
		switch (type)
		{
			case 4: // LOGIN
				r.ReadBytes(12 + 42 + 42);
				string device = Field(r.ReadBytes(100));
				r.ReadBytes(200);
				string facebook = Field(r.ReadBytes(42));
				r.ReadBytes(2 + 4 + 16 + 2);
				string nickName = Field(r.ReadBytes(42));
				string account = facebook.Trim() != "" ? "fb:" + facebook : "device:" + device;
				Player known;
				if (players.TryGetValue(account, out known) && known.Online)
				{
					Send(stream, w => { w.Write(5); w.Write(8); });
					return null;
				}
				int result = known == null ? 19 : 0;
				if (known == null)
				{
					known = new Player { SN = players.Count + 1, Name = nickName };
					for (int i = 0; i < 10; i++)
					{
						known.PaySong[i] = 1;
					}
					players[account] = known;
				}
				known.Online = true;
				Send(stream, w => { w.Write(5); w.Write(result); w.Write(0); w.Write(known.SN); Name(w, known.Name); w.Write(new byte[628]); });
				return known;
			case 29: // SEL_LOBBY
				Send(stream, w => { w.Write(35); w.Write(0); });
				break;
			case 413: // ASK_USER_GAMEMSG
				Send(stream, w => { w.Write(414); w.Write(player.TotalScore); w.Write(Rank(player)); Songs(w, player); });
				break;
			case 382: // NEW_RANDOM_NAME
				player.Name = RandomNames[random.Next(RandomNames.Length)];
				Send(stream, w => { w.Write(382); w.Write(id); Name(w, player.Name); });
				break;
			case 383: // NEW_RANDOM_NAME_SURE
				r.ReadBytes(8);
				player.Name = Field(r.ReadBytes(42));
				Send(stream, w => { w.Write(383); w.Write(id); w.Write(player.SN); Name(w, player.Name); });
				break;
			case 409: // ASK_RANK_INFO
				List<Player> top = players.Values.OrderByDescending(p => p.TotalScore).ThenBy(p => p.SN).Take(5).ToList();
				Send(stream, w =>
				{
					w.Write(410);
					w.Write(id);
					for (int i = 0; i < 5; i++)
					{
						w.Write(Name(i < top.Count ? top[i].Name : ""));
					}
					w.Write((short)0);
					for (int i = 0; i < 5; i++)
					{
						w.Write(i < top.Count ? top[i].TotalScore : 0);
					}
					for (int i = 0; i < 5; i++)
					{
						w.Write(i < top.Count ? i + 1 : 0);
					}
					w.Write(Rank(player));
					w.Write(top.Count);
					Name(w, top[0].Name);
					w.Write(top[0].TotalScore);
				});
				break;
			case 411: // ASK_SETTLE
				r.ReadBytes(8);
				player.TotalScore += r.ReadInt32();
				Send(stream, w => { w.Write(412); w.Write(id); w.Write(0); w.Write(player.TotalScore); });
				break;
			case 415: // PAY_CASH_BUY_SONG
				r.ReadBytes(20);
				int songs = r.ReadInt32();
				for (int i = 0; i < 30 && songs > 0; i++)
				{
					if (player.PaySong[i] == 0)
					{
						player.PaySong[i] = 1;
						songs--;
					}
				}
				Send(stream, w => { w.Write(416); Songs(w, player); w.Write(true); w.Write(new byte[3]); });
				break;
		}
		return player;
	}

	int Rank(Player player)
	{
		return 1 + players.Values.Count(p => p.TotalScore > player.TotalScore || (p.TotalScore == player.TotalScore && p.SN < player.SN));
	}

	static void Songs(BinaryWriter w, Player player)
	{
		foreach (int paid in player.PaySong)
		{
			w.Write(paid);
		}
	}

	// Names are 42-byte UTF-16 fields followed by 2 bytes of padding.
	static void Name(BinaryWriter w, string name)
	{
		w.Write(Name(name));
		w.Write((short)0);
	}

	static byte[] Name(string name)
	{
		byte[] field = new byte[42];
		byte[] text = Encoding.Unicode.GetBytes(name);
		Array.Copy(text, field, Math.Min(text.Length, 42));
		return field;
	}

	static string Field(byte[] field)
	{
		return Encoding.Unicode.GetString(field).TrimEnd('\0');
	}

	static void Send(NetworkStream stream, Action<BinaryWriter> write)
	{
		MemoryStream payload = new MemoryStream();
		write(new BinaryWriter(payload));
		MemoryStream message = new MemoryStream();
		BinaryWriter w = new BinaryWriter(message);
		w.Write(0);
		w.Write((int)payload.Length);
		w.Write(payload.ToArray());
		stream.Write(message.ToArray());
	}
}
