using System;
using System.Globalization;
using System.IO;
using System.Text;
using StbImageSharp;
using UnityEngine;

/// <summary>
/// One run of the game as the host plays Unity's part: the scenes are registered, Start is loaded, and each line of
/// the input script is a command (frames, tap, type, slide, key, touch, background, texture, show).
/// </summary>
public sealed class Game
{
	readonly TextWriter output;

	public Game(string dataFolder, int seed, int width, int height, TextWriter output)
	{
		this.output = output;
		Engine.Reset(seed, width, height, dataFolder, output);
		// Static fields start fresh in each run, as in a new process.
		UnDestroy.isClone = new bool[2];
		// Registering must follow Reset because Reset empties the scene table; Load throws
		// ArgumentException for a name that was never registered.
		Scenes.Register();
		Engine.Load("Start");
	}

	/// <summary>Runs one line of the script; false once the game has quit.</summary>
	public bool Run(string line)
	{
		// Everything from the first # on is dropped, so "tap 10 20 # ok" runs as "tap 10 20". A
		// blank or comment-only line leaves no words and returns true without stepping.
		int comment = line.IndexOf('#');
		string command = (comment >= 0 ? line.Substring(0, comment) : line).Trim();
		// The split keeps at most four words, and the fourth holds the rest of the line. So "type
		// 5 5 hello world" passes "hello world" as the text.
		string[] words = command.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		switch (words[0])
		{
			case "frames":
				// Stepping stops early once the game quits. A zero or negative count steps
				// nothing.
				for (int i = int.Parse(words[1]); i > 0 && !Engine.isQuitting; i--)
				{
					Engine.Step();
				}
				break;
			case "tap":
				Engine.Tap(Number(words[1]), Number(words[2]));
				break;
			case "type":
				Engine.Type(Number(words[1]), Number(words[2]), words.Length > 3 ? words[3] : string.Empty);
				break;
			case "slide":
				Engine.Slide(Number(words[1]), Number(words[2]));
				break;
			case "key":
				Engine.Press(Enum.Parse<KeyCode>(words[1]));
				break;
			case "touch":
				// touch needs five words, more than the four-word split keeps, so the command is
				// split again in full. For example, "touch 0 Began 100 200" puts finger 0 at x
				// 100, y 200 from the top.
				string[] touch = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				Engine.SetTouch(int.Parse(touch[1]), Enum.Parse<TouchPhase>(touch[2]), Number(touch[3]), Number(touch[4]));
				break;
			case "background":
				Engine.Background();
				break;
			case "texture":
				// The path is everything after the word, so it may contain spaces.
				LoadTexture(command.Substring("texture".Length).Trim());
				break;
			case "show":
				output.Write(Show());
				break;
			default:
				output.WriteLine("unknown command: " + words[0]);
				break;
		}
		// This is checked after every command, so RunScript stops reading once a step has quit.
		return !Engine.isQuitting;
	}

	public void RunScript(TextReader script)
	{
		string line;
		while ((line = script.ReadLine()) != null && Run(line))
		{
		}
	}

	/// <summary>The PNG file becomes TextureToFile's Texture1, named after the file.</summary>
	static void LoadTexture(string path)
	{
		// The PNG is decoded to four bytes per pixel: red, green, blue, alpha.
		ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(path), ColorComponents.RedGreenBlueAlpha);
		Texture2D texture = new Texture2D(image.Width, image.Height) { name = Path.GetFileNameWithoutExtension(path) };
		Color[] pixels = new Color[image.Width * image.Height];
		for (int i = 0; i < pixels.Length; i++)
		{
			// Rows are flipped while copying. For a 4x3 image, i = 1 gives x 1, y 3 - 1 - 0 = 2,
			// so its bytes start at (2 * 4 + 1) * 4 = 36.
			int x = i % image.Width, y = image.Height - 1 - i / image.Width;
			int at = (y * image.Width + x) * 4;
			pixels[i] = new Color(image.Data[at] / 255f, image.Data[at + 1] / 255f, image.Data[at + 2] / 255f, image.Data[at + 3] / 255f);
		}
		texture.SetPixels(pixels);
		// Instantiate names a copy with a (Clone) suffix, so this targets the live copy of the
		// TextureToFile prefab, not the prefab itself.
		GameObject.Find("TextureToFile(Clone)").GetComponent<TextureToFile>().Texture1 = texture;
	}

	/// <summary>What the last frame drew, in screen pixels with the origin top-left, as tap and touch take them.</summary>
	public string Show()
	{
		StringBuilder text = new StringBuilder();
		text.AppendLine("level " + Engine.loadedLevel + " timeScale " + Number(Time.timeScale));
		foreach (GUICall call in Engine.Drawn)
		{
			text.Append(call.call + " " + Area(call.rect));
			if (call.text != null)
			{
				text.Append(" \"" + call.text + "\"");
			}
			if (call.texture != null)
			{
				text.Append(" " + call.texture.name);
			}
			if (call.texCoords.HasValue)
			{
				Rect cell = call.texCoords.Value;
				// For a tile sheet, x / width gives the cell index and 1 / width the cell count. A
				// rect at x 0.5 with width 0.25 prints "cell 2/4".
				text.Append(" cell " + Math.Round(cell.x / cell.width) + "/" + Math.Round(1f / cell.width));
			}
			if (call.style != null)
			{
				text.Append(" " + call.style.name + (call.style.font != null ? " " + call.style.font.name : string.Empty));
			}
			Color c = call.color;
			// A colour is printed only for DrawTexture, and only when it differs from opaque
			// white, the colour GUI resets to every frame.
			if (call.call == "DrawTexture" && (c.r != 1f || c.g != 1f || c.b != 1f || c.a != 1f))
			{
				text.Append(" color " + Number(c.r) + "," + Number(c.g) + "," + Number(c.b) + "," + Number(c.a));
			}
			text.AppendLine();
		}
		Camera camera = Camera.main;
		foreach (GameObject go in Engine.Live)
		{
			if (!go.active)
			{
				continue;
			}
			GUITexture label = go.guiTexture;
			if (label != null && label.enabled && label.texture != null)
			{
				Rect inset = label.pixelInset;
				// GUITexture insets count y from the bottom, so they are turned to top-left. With
				// height 720, an inset at y 20 with height 100 prints y 600.
				text.AppendLine("GUITexture " + Area(new Rect(inset.x, Screen.height - inset.y - inset.height, inset.width, inset.height)) + " " + label.texture.name);
			}
			if (camera != null && (go.rigidbody != null || go.GetComponent<Collider>() != null))
			{
				Vector3 at = camera.WorldToScreenPoint(go.transform.position);
				// Only objects with a body or collider are listed, projected through the main
				// camera with y flipped to count from the top.
				text.AppendLine("object " + go.name + " at " + Number(at.x) + "," + Number(Screen.height - at.y));
			}
			AudioSource source = go.audio;
			if (source != null && source.isPlaying)
			{
				text.AppendLine("playing " + source.clip.name);
			}
		}
		return text.ToString();
	}

	static string Area(Rect r)
	{
		return Number(r.x) + "," + Number(r.y) + " " + Number(r.width) + "x" + Number(r.height);
	}

	static string Number(float value)
	{
		// Numbers print in invariant culture with at most one decimal: 12.34 prints "12.3" and 3
		// prints "3".
		return value.ToString("0.#", CultureInfo.InvariantCulture);
	}

	static float Number(string value)
	{
		// Invariant culture makes the dot the decimal point whatever the machine's locale.
		return float.Parse(value, CultureInfo.InvariantCulture);
	}
}
