// Stand-in for the Unity engine: Input (nothing pressed; the host may set mousePosition), Touch, Screen,
// and AndroidJavaClass/Object (never reached: the stand-in runs as the editor).
using System;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		public static Touch[] touches => new Touch[0];
		public static int touchCount => 0;
		public static Touch GetTouch(int index) => touches[index];
		public static Vector3 mousePosition { get; set; }
	}

	public static class Screen
	{
		public static int width => 640;
		public static int height => 1136;
	}

	public class AndroidJavaObject : IDisposable
	{
		protected AndroidJavaObject() { }
		public AndroidJavaObject(string className, params object[] args) { throw Unsupported(); }
		public T Call<T>(string methodName, params object[] args) => throw Unsupported();
		public void Call(string methodName, params object[] args) => throw Unsupported();
		public T CallStatic<T>(string methodName, params object[] args) => throw Unsupported();
		public void CallStatic(string methodName, params object[] args) => throw Unsupported();
		public T GetStatic<T>(string fieldName) => throw Unsupported();
		public void Dispose() { }
		protected static Exception Unsupported() => new NotSupportedException("No Java VM in the engine stand-in.");
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { throw Unsupported(); }
	}
}
