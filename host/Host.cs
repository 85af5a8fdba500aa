// The host plays Unity's part and no more: it builds levels 0, 1 and 2 ("2d") as their scenes would hold
// them, sets what the inspector would, runs the frames and turns typed lines into input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class Host
{
	readonly TextWriter output;

	public Host(TextWriter output, int width = 640, int height = 960)
	{
		this.output = output;
		Engine.Reset();
		RevMobBanner.created = null;
		Screen.width = width;
		Screen.height = height;
		Engine.log = line => output.WriteLine(line);
		Engine.buildLevel = Build;
		Engine.levelNames["2d"] = 2;
		Engine.LoadLevel(0);
		Engine.Run(0.1f);
	}

	public static void Main(string[] args)
	{
		int width = 640, height = 960;
		int i = Array.IndexOf(args, "--screen");
		if (i >= 0)
		{
			string[] size = args[i + 1].Split('x');
			width = int.Parse(size[0]);
			height = int.Parse(size[1]);
		}
		Host host = new Host(Console.Out, width, height);
		host.Print();
		string line;
		while ((line = Console.ReadLine()) != null && host.Command(line)) { }
	}

	/// <summary>Carries out one typed line, then prints what the screen shows; false after quit.</summary>
	public bool Command(string line)
	{
		string[] words = line.Trim().Split(' ');
		output.WriteLine("> " + line.Trim());
		switch (words[0])
		{
			case "tap":
				Tap(line.Trim().Substring(4));
				break;
			case "drag":
				Drag(words[1], words[2]);
				break;
			case "hold":
				Hold(words[1], 0.6f);
				Print();
				Engine.mouseHeld = false;
				break;
			case "wait":
				Engine.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "warp":
				Manager.Instance.appwarp.CreatTurnRoom();
				break;
			case "quit":
				foreach (Component c in Engine.objects.SelectMany(o => o.GetComponents<Component>()).ToList()) Engine.Send(c, "OnApplicationQuit");
				return false;
			case "":
				return true;
			default:
				output.WriteLine("commands: tap IMAGE[#N], drag FROM TO, hold SQUARE, wait SECONDS, warp, quit");
				return true;
		}
		Engine.Run(0.1f);
		Print();
		return true;
	}

	/// <summary>The visible elements of every toolkit, in the order they were made.</summary>
	public static List<UIObject> Visible()
	{
		return Engine.objects.SelectMany(o => o.GetComponents<UIToolkit>()).SelectMany(t => t.elements).Where(e => !e.hidden).ToList();
	}

	void Tap(string name)
	{
		int n = 1, hash = name.LastIndexOf('#');
		if (hash > 0)
		{
			n = int.Parse(name.Substring(hash + 1));
			name = name.Substring(0, hash);
		}
		UIObject element = Visible().Where(e => e.imageName == name).Skip(n - 1).FirstOrDefault();
		if (element == null)
			output.WriteLine("no such visible element: " + name + "#" + n);
		else if (element is UIButton && ((UIButton)element).disabled)
			output.WriteLine("disabled: " + name + "#" + n);
		else
			element.tap();
	}

	public static Vector3 ScreenOf(string tag)
	{
		Position p = new Position(tag);
		return Camera.main.WorldToScreenPoint(Square(p.row, p.cell));
	}

	/// <summary>Presses on a square and holds the piece there.</summary>
	public static void Hold(string tag, float seconds)
	{
		Input.mousePosition = ScreenOf(tag);
		Engine.mouseHeld = true;
		Engine.Run(seconds);
	}

	/// <summary>Press on FROM, hold half a second, move to TO and let go.</summary>
	void Drag(string from, string to)
	{
		Hold(from, 0.5f);
		Input.mousePosition = ScreenOf(to);
		Engine.Frame();
		Engine.mouseHeld = false;
		Engine.Run(0.5f);
	}

	public void Print()
	{
		foreach (UIToolkit toolkit in Engine.objects.SelectMany(o => o.GetComponents<UIToolkit>()))
		{
			output.WriteLine("[" + toolkit.texturePackerConfigName + "]");
			Dictionary<string, int> count = new Dictionary<string, int>();
			foreach (UIObject e in toolkit.elements.Where(e => !e.hidden))
			{
				count[e.imageName] = count.ContainsKey(e.imageName) ? count[e.imageName] + 1 : 1;
				output.WriteLine("  " + e.description() + (e is UITextInstance ? "" : " #" + count[e.imageName]));
			}
		}
		foreach (string label in Engine.labels) output.WriteLine("label: " + label.Replace("\n", " | "));
		if (RevMobBanner.created != null) output.WriteLine("banner: " + (RevMobBanner.created.shown ? "shown" : "hidden"));
		if (Engine.loadedLevel == 2) foreach (string row in Board()) output.WriteLine(row);
	}

	public static Vector3 Square(int row, int cell)
	{
		return new Vector3(cell - 3.5f, row - 3.5f, 0);
	}

	/// <summary>The pieces on the board by their tags, as GameModel.printBoard writes them; '*' a hint square.</summary>
	public static List<string> Board()
	{
		Dictionary<Position, byte> pieces = new Dictionary<Position, byte>();
		foreach (DragDrop piece in Engine.objects.Select(o => o.GetComponent<DragDrop>()).Where(d => d != null))
		{
			Vector3 p = piece.transform.position;
			string tag = piece.tag.TrimStart('z');
			if (tag == "Dead") continue;
			byte type = (byte)(tag.StartsWith("White") ? 2 : 4);
			pieces[new Position((int)Math.Round(p.y + 3.5f), (int)Math.Round(p.x + 3.5f))] = (byte)(type + (tag.EndsWith("King") ? 1 : 0));
		}
		List<string> rows = GameModel.BoardText(pieces);
		foreach (Triggers t in Engine.objects.Select(o => o.GetComponent<Triggers>()).Where(t => t != null && t.renderer.enabled))
		{
			Position p = new Position(t.tag);
			char[] row = rows[7 - p.row].ToCharArray();
			row[3 + 2 * p.cell] = '*';
			rows[7 - p.row] = new string(row);
		}
		rows.Add("   1 2 3 4 5 6 7 8");
		return rows;
	}

	static GameObject MakeCamera(float size)
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0, 0, -10);
		go.AddComponent<Camera>().orthographicSize = size;
		return go;
	}

	static UIToolkit Toolkit()
	{
		return new GameObject("UIToolkit").AddComponent<UIToolkit>();
	}

	static T Placeholder<T>(string name) where T : UnityEngine.Object
	{
		return (T)Resources.Load(name, typeof(T));
	}

	void Build(int level)
	{
		GameModelProvider provider = (GameModelProvider)UnityEngine.Object.FindObjectOfType(typeof(GameModelProvider));
		if (provider != null && provider.whiteSprite == null) SetSprites(provider);
		switch (level)
		{
			case 0:
				new GameObject("LoadMainMenu").AddComponent<LoadMainMenu>();
				break;
			case 1:
				MakeCamera(6);
				new GameObject("MainMenuManager").AddComponent<MainMenuManager>().menuToolKit = Toolkit();
				break;
			case 2:
				MakeCamera(6);
				new GameObject("InGameMenu").AddComponent<InGameMenu>().menuToolKit = Toolkit();
				GameObject board = new GameObject("board");
				board.tag = "board";
				board.transform.position = new Vector3(0, 0, 1);
				board.AddComponent<SpriteRenderer>().sprite = Placeholder<Sprite>("board");
				for (int i = 0; i < 32; i++)
				{
					int row = i / 4, cell = i % 4 * 2 + row % 2;
					GameObject trigger = new GameObject("Trigger" + (i + 1));
					trigger.tag = new Position(row, cell).ToTag();
					trigger.transform.position = Square(row, cell);
					BoxCollider box = trigger.AddComponent<BoxCollider>();
					box.isTrigger = true;
					box.size = new Vector3(1, 1, 0.2f);
					trigger.AddComponent<SpriteRenderer>().enabled = false;
					trigger.AddComponent<Triggers>();
				}
				for (int i = 0; i < 24; i++)
				{
					int square = i < 12 ? i : i + 8, row = square / 4, cell = square % 4 * 2 + row % 2;
					GameObject piece = new GameObject(i < 12 ? "White" : "Black");
					piece.tag = piece.name;
					piece.transform.position = Square(row, cell) + new Vector3(0, 0, -0.1f);
					piece.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 1);
					piece.AddComponent<SpriteRenderer>();
					piece.AddComponent<Animator>().enabled = false;
					piece.AddComponent<DragDrop>();
				}
				new GameObject("GameObManager").AddComponent<GameObManager>();
				new GameObject("GameRules").AddComponent<GameRules>();
				break;
		}
	}

	static void SetSprites(GameModelProvider p)
	{
		p.whiteSprite = Placeholder<Sprite>("white"); p.whiteKingSprite = Placeholder<Sprite>("whiteKing");
		p.blackSprite = Placeholder<Sprite>("black"); p.blackKingSprite = Placeholder<Sprite>("blackKing");
		p.blueSprite = Placeholder<Sprite>("blue"); p.blueKingSprite = Placeholder<Sprite>("blueKing");
		p.greenSprite = Placeholder<Sprite>("green"); p.greenKingSprite = Placeholder<Sprite>("greenKing");
		p.orangeSprite = Placeholder<Sprite>("orange"); p.orangeKingSprite = Placeholder<Sprite>("orangeKing");
		p.pinkSprite = Placeholder<Sprite>("pink"); p.pinkKingSprite = Placeholder<Sprite>("pinkKing");
		p.yellowSprite = Placeholder<Sprite>("yellow"); p.yellowKingSprite = Placeholder<Sprite>("yellowKing");
		p.kidsBackground = Placeholder<Sprite>("kidsBackground"); p.kidsBackgroundIphone = Placeholder<Sprite>("kidsBackgroundIphone");
	}
}
