// A stand-in for the Unity engine: input, time, random numbers, gravity, the application and the log.
// The host sets what comes in through Engine.
namespace UnityEngine
{
	public enum KeyCode
	{
		None,
		Escape,
		S,
		D,
		L
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public TouchPhase phase;
		/// <summary>Screen pixels, origin bottom-left.</summary>
		public Vector2 position;
	}

	public static class Input
	{
		public static Touch[] touches { get { return Engine.touches.ToArray(); } }
		public static int touchCount { get { return Engine.touches.Count; } }

		/// <summary>True during the one frame in which the host pressed the key.</summary>
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.keys.Contains(key);
		}
	}

	public static class Time
	{
		/// <summary>Game time in seconds: each frame adds one step times timeScale.</summary>
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
	}

	public static class Random
	{
		internal static System.Random generator = new System.Random(0);

		/// <summary>From min up to but not including max; min when max is not above it.</summary>
		public static int Range(int min, int max)
		{
			return max > min ? generator.Next(min, max) : min;
		}

		/// <summary>From min to max, both included.</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * (generator.Next(0, (1 << 24) + 1) / (float)(1 << 24));
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
	}

	public static class Application
	{
		public static string dataPath { get; internal set; }
		public static string persistentDataPath { get; internal set; }

		/// <summary>The scene is changed at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			Engine.pendingLevel = name;
		}

		public static void Quit()
		{
			Engine.quitRequested = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.output.WriteLine(message);
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}
}
