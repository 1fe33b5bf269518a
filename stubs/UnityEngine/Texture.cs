// A stand-in for the Unity engine: textures held as pixels in memory, and fonts by name.
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	/// <summary>Pixels run row by row from the bottom-left corner, as in Unity.</summary>
	public sealed class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Color[] GetPixels()
		{
			return (Color[])pixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			colors.CopyTo(pixels, 0);
		}

		/// <summary>Unity uploads the pixels to the graphics card here; in memory they are already in use.</summary>
		public void Apply()
		{
		}

		/// <summary>Copies the screen's pixels in source to (destX, destY). The stand-in draws nothing, so the screen is black.</summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			for (int y = 0; y < (int)source.height && destY + y < height; y++)
			{
				for (int x = 0; x < (int)source.width && destX + x < width; x++)
				{
					pixels[(destY + y) * width + destX + x] = Color.black;
				}
			}
		}

		public byte[] EncodeToPNG()
		{
			byte[] data = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[(height - 1 - y) * width + x];
					int i = (y * width + x) * 4;
					data[i] = ToByte(c.r);
					data[i + 1] = ToByte(c.g);
					data[i + 2] = ToByte(c.b);
					data[i + 3] = ToByte(c.a);
				}
			}
			using (MemoryStream stream = new MemoryStream())
			{
				new ImageWriter().WritePng(data, width, height, ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray();
			}
		}

		static byte ToByte(float channel)
		{
			return (byte)System.Math.Round(System.Math.Clamp(channel, 0f, 1f) * 255f);
		}
	}

	public sealed class Font : Object
	{
		public Font(string name)
		{
			this.name = name;
		}
	}
}
