/*
 * Tests the TextureToFile key handlers. S writes a screenshot to the next unused name. D and L
 * each write a cleaned copy of the loaded texture. The resulting PNG files are decoded to check
 * their size and their per-pixel alpha.
 */
using StbImageSharp;
using UnityEngine;
using Xunit;

public class TextureTests
{
	static ImageResult Png(string path)
	{
		// Forcing four components per pixel puts alpha at every fourth byte of Data.
		return ImageResult.FromMemory(File.ReadAllBytes(path), ColorComponents.RedGreenBlueAlpha);
	}

	[Fact]
	public void SSavesTheScreenAsTheNextFreeScreenshotName()
	{
		using Play play = new Play(800, 600);
		// Since screen_1.png already exists, the screenshot must be written as screen_2.png, at
		// the full 800 by 600 screen size.
		File.WriteAllText(Path.Combine(play.folder, "screen_1.png"), "taken");
		play.Do("key S", "frames 1");
		string saved = Path.Combine(play.folder, "screen_2.png");
		Assert.Contains("screenToTexture2d file name:" + play.folder + "/Assets/../screen_2.png", play.log.ToString());
		ImageResult image = Png(saved);
		Assert.Equal((800, 600), (image.Width, image.Height));
	}

	[Fact]
	public void DClearsTheClearColourAndLClearsColoursBelowTheLessColour()
	{
		using Play play = new Play();
		play.Do("key D", "frames 1", "key L", "frames 1");
		Assert.True(File.Exists(Path.Combine(play.folder, "Texture1.png")));
		Assert.Empty(Engine.errors);
		Texture2D source = new Texture2D(3, 1);
		// Three pixels: white, green at 0.4, and green at 0.6, with the other channels at 0.2 and
		// 0.1.
		source.SetPixels(new[] { Color.white, new Color(0.2f, 0.4f, 0.1f), new Color(0.2f, 0.6f, 0.1f) });
		Directory.CreateDirectory(Path.Combine(play.folder, "in"));
		string input = Path.Combine(play.folder, "in", "logo.png");
		File.WriteAllBytes(input, source.EncodeToPNG());
		string output = Path.Combine(play.folder, "logo.png");
		// The texture command loads the image from the in folder, with the text after # ignored,
		// and D writes logo.png into the main folder. Only the white pixel matches the clear
		// colour, so its alpha becomes 0.
		play.Do("texture " + input + " # the logo", "key D", "frames 1");
		Assert.Equal(new byte[] { 0, 255, 255 }, Png(output).Data.Where((b, i) => i % 4 == 3));
		Assert.Contains("clear Texture Color :RGBA(1.000, 1.000, 1.000, 1.000)", play.log.ToString());
		play.Do("key L", "frames 1");
		// The less colour is grey 0.5, so only pixel 2 is cleared, since all its channels are
		// below 0.5. Pixel 3's green at 0.6 is not below it. The white pixel is opaque again, so L
		// works from the loaded image, not from D's output.
		Assert.Equal(new byte[] { 255, 0, 255 }, Png(output).Data.Where((b, i) => i % 4 == 3));
		Assert.True(play.Script<TextureToFile>().Texture1 != null);
		Assert.Contains("clear Texture Color :RGBA(0.500, 0.500, 0.500, 1.000)", play.log.ToString());
	}
}
