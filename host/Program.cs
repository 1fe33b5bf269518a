using System;
using System.IO;

/// <summary>
/// dotnet run --project host -- [--data DIR] [--seed N] [--screen WxH] [SCRIPT]
/// Plays the game from the input script (the file, or standard input). DIR holds userData.xml.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string data = Directory.GetCurrentDirectory();
		string script = null;
		int seed = 0, width = 1280, height = 720;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data")
			{
				data = Path.GetFullPath(args[++i]);
			}
			else if (args[i] == "--seed")
			{
				seed = int.Parse(args[++i]);
			}
			else if (args[i] == "--screen")
			{
				string[] size = args[++i].Split('x');
				width = int.Parse(size[0]);
				height = int.Parse(size[1]);
			}
			else
			{
				script = args[i];
			}
		}
		Game game = new Game(data, seed, width, height, Console.Out);
		using (TextReader input = script != null ? File.OpenText(script) : Console.In)
		{
			game.RunScript(input);
		}
		return 0;
	}
}
