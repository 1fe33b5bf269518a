using System.Xml.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One run of the game through the host's scenes, in a data folder of its own.</summary>
sealed class Play : IDisposable
{
	public readonly string folder;
	public readonly StringWriter log = new StringWriter();
	public readonly Game game;

	public Play(int width = 1280, int height = 720, int seed = 1, string folder = null)
	{
		this.folder = folder ?? Directory.CreateTempSubdirectory("fruit").FullName;
		game = new Game(this.folder, seed, width, height, log);
		Frames(2);
	}

	public void Frames(int count)
	{
		game.Run("frames " + count);
	}

	public void Do(params string[] lines)
	{
		foreach (string line in lines)
		{
			game.Run(line);
		}
	}

	/// <summary>The last frame's GUI call that shows this text, texture or style; for a caption texture, its button.</summary>
	public GUICall Find(string name)
	{
		List<GUICall> drawn = Engine.Drawn.ToList();
		int i = drawn.FindIndex(c => c.text == name || c.texture?.name == name || (c.call == "Button" && c.style?.name == name));
		Assert.True(i >= 0, name + " is not on the screen");
		return drawn[i].texture != null && i > 0 && drawn[i - 1].call == "Button" ? drawn[i - 1] : drawn[i];
	}

	public bool Shows(string name)
	{
		return Engine.Drawn.Any(c => c.text == name || c.texture?.name == name || c.style?.name == name);
	}

	/// <summary>The digit-strip cells that the last frame drew, in order: 10 is the leading glyph.</summary>
	public static string Cells()
	{
		return string.Concat(Engine.Drawn.Where(c => c.texCoords.HasValue).Select(c => (int)Math.Round(c.texCoords.Value.x * 11)));
	}

	/// <summary>Taps the middle of what Find gives, then lets two frames pass.</summary>
	public void Press(string name)
	{
		Tap(Find(name));
	}

	public void Tap(GUICall call)
	{
		Rect r = call.rect;
		Do(FormattableString.Invariant($"tap {r.x + r.width / 2} {r.y + r.height / 2}"), "frames 2");
	}

	public void Type(string field, string text)
	{
		Rect r = Engine.Drawn.First(c => c.call == "TextArea" && c.text == field).rect;
		Do(FormattableString.Invariant($"type {r.x + 1} {r.y + 1} {text}"), "frames 2");
	}

	public gameData Data { get { return GameObject.Find("GameData(Clone)").GetComponent<gameData>(); } }

	public T Script<T>() where T : Component
	{
		return Engine.Live.Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	public XElement[] Users()
	{
		return XDocument.Load(Path.Combine(folder, "userData.xml")).Root.Element("allUsers").Elements("user").ToArray();
	}

	public void Dispose()
	{
		if (Directory.Exists(folder))
		{
			Directory.Delete(folder, true);
		}
	}
}
