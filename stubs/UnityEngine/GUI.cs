// A stand-in for the Unity engine: the immediate-mode GUI and the screen. Nothing is drawn: each call is recorded for
// the host, a button answers the host's tap, a text area takes the host's typed text and a slider the host's slide.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	public sealed class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public sealed class GUIStyle
	{
		public string name = string.Empty;
		public Font font;
		public TextAnchor alignment;
		public bool wordWrap;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
	}

	/// <summary>One GUI call of a frame: its rect on the screen (origin top-left) and what it showed.</summary>
	public sealed class GUICall
	{
		public string call;
		public Rect rect;
		public string text;
		public Texture texture;
		public GUIStyle style;
		public Color color;
		/// <summary>For DrawTextureWithTexCoords: the part of the texture drawn.</summary>
		public Rect? texCoords;
	}

	public static class GUI
	{
		static readonly Stack<Vector2> groups = new Stack<Vector2>();

		public static Color color { get; set; } = Color.white;

		internal static List<GUICall> calls = new List<GUICall>();

		internal static void NewFrame()
		{
			calls = new List<GUICall>();
			groups.Clear();
			color = Color.white;
		}

		static GUICall Record(string call, Rect rect, string text, GUIStyle style, Texture texture)
		{
			if (groups.Count > 0)
			{
				rect.x += groups.Peek().x;
				rect.y += groups.Peek().y;
			}
			GUICall record = new GUICall { call = call, rect = rect, text = text, style = style, texture = texture, color = color };
			calls.Add(record);
			return record;
		}

		public static void BeginGroup(Rect position)
		{
			Rect group = Record("BeginGroup", position, null, null, null).rect;
			groups.Push(new Vector2(group.x, group.y));
		}

		public static void EndGroup()
		{
			groups.Pop();
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Record("DrawTexture", position, null, null, image);
		}

		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords)
		{
			Record("DrawTexture", position, null, null, image).texCoords = texCoords;
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Record("Label", position, text, style, null);
		}

		public static void Box(Rect position, string text)
		{
			Record("Box", position, text, null, null);
		}

		/// <summary>True when this frame's tap falls inside; the first button under the tap takes it.</summary>
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			GUICall record = Record("Button", position, text, style, null);
			if (Engine.tap.HasValue && record.rect.Contains(Engine.tap.Value))
			{
				Engine.tap = null;
				return true;
			}
			return false;
		}

		/// <summary>Text typed at a point inside replaces the text, cut to maxLength.</summary>
		public static string TextArea(Rect position, string text, int maxLength, GUIStyle style)
		{
			GUICall record = Record("TextArea", position, text, style, null);
			if (Engine.typedText != null && record.rect.Contains(Engine.typedAt))
			{
				text = Engine.typedText.Length > maxLength ? Engine.typedText.Substring(0, maxLength) : Engine.typedText;
				Engine.typedText = null;
				record.text = text;
			}
			return text;
		}

		/// <summary>A slide at a point inside sets the value that its x stands for.</summary>
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			GUICall record = Record("HorizontalSlider", position, null, slider, null);
			if (Engine.slideAt.HasValue && record.rect.Contains(Engine.slideAt.Value))
			{
				value = leftValue + (Engine.slideAt.Value.x - record.rect.x) / record.rect.width * (rightValue - leftValue);
				Engine.slideAt = null;
			}
			record.text = value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
			return value;
		}
	}
}
