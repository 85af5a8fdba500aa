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
	public static GameObject PieceOn(string tag) { return GameObManager.pieces[new Position(tag)]; }
}
