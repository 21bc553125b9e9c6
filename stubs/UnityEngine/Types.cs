// Stand-in for the game engine's value types, static services (time, prefs, application, input) and
// attributes, as the scripts use them. Device plugins and rendering do nothing here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public override string ToString() { return string.Format("({0}, {1}, {2})", x, y, z); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public override string ToString() { return string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a); }
	}

	public struct Mathf
	{
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int Abs(int value) { return Math.Abs(value); }
	}

	public static class Time
	{
		/// <summary>Seconds since the host started; Host.Frame advances it.</summary>
		public static float time { get; internal set; }
		/// <summary>Frames run so far.</summary>
		public static int frameCount { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { Chinese, English, French, German, Indonesian, Japanese, Korean, Spanish, Thai, Vietnamese }
	public enum KeyCode { None, Escape }

	/// <summary>The device: the host sets platform, reachability and language; opened URLs and quits are recorded.</summary>
	public static class Application
	{
		public static RuntimePlatform platform { get; set; }
		public static NetworkReachability internetReachability { get; set; }
		public static SystemLanguage systemLanguage { get; set; }
		public static string version { get; set; } = "1.0.0";
		public static void OpenURL(string url) { Host.OpenedUrls.Add(url); }
		public static void Quit() { Host.QuitCount++; }
	}

	/// <summary>Downloaded asset cache; the host can see whether it was cleaned.</summary>
	public static class Caching
	{
		public static int CleanCount { get; private set; }
		public static bool CleanCache() { CleanCount++; return true; }
		internal static void Reset() { CleanCount = 0; }
	}

	public static class Input
	{
		/// <summary>Only the Android back key (Escape) is pressed here, by Host.PressBack.</summary>
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && Host.backDown; }
	}

	/// <summary>Saved settings, kept in memory.</summary>
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static void SetString(string key, string value) { values[key] = value; }
		public static string GetString(string key) { object v; return values.TryGetValue(key, out v) ? v.ToString() : string.Empty; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }
		public static void Save() { }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	/// <summary>A device plugin; its calls do nothing here.</summary>
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string methodName, params object[] args) { }
		public void Dispose() { }
	}

	public class GUIStyle { }

	public class Texture : Object { }

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
