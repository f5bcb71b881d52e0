// Stand-in for the Unity engine: Input (nothing pressed; the host may set mousePosition), Touch, Screen,
// and AndroidJavaClass/Object (never reached: the stand-in runs as the editor).
using System;

namespace UnityEngine
{
	public enum TouchPhase { Began }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		public static Touch[] touches => new Touch[0];
		public static Vector3 mousePosition { get; set; }
	}

	public static class Screen
	{
		public static int width => 640;
		public static int height => 1136;
	}

	public class AndroidJavaObject
	{
		protected AndroidJavaObject() { }
		public T Call<T>(string methodName, params object[] args) => throw Unsupported();
		public T GetStatic<T>(string fieldName) => throw Unsupported();
		protected static Exception Unsupported() => new NotSupportedException("No Java VM in the engine stand-in.");
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { throw Unsupported(); }
	}
}
