// Stand-in for the Unity engine: vectors, keys, time, random numbers and the log.
namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator *(float d, Vector3 a)
		{
			return new Vector3(d * a.x, d * a.y, d * a.z);
		}
	}

	public struct Quaternion
	{
	}

	// Named as System.ConsoleKey names the same keys, but for Space.
	public enum KeyCode
	{
		None, Space, Escape, UpArrow, RightArrow, DownArrow, LeftArrow
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Input
	{
		// True in the one frame in which the key went down.
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.down.Contains(key);
		}
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Random
	{
		static readonly System.Random source = new System.Random();

		public static int Range(int min, int max)
		{
			return source.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (float)source.NextDouble() * (max - min);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.LastLog = message.ToString();
		}
	}
}
