// Stand-in for the Unity engine's static services: Time, Input, Application, PlayerPrefs, Resources,
// QualitySettings and Screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		/// <summary>
		/// Unity smooths this over recent frames; this stub returns the current deltaTime
		/// unchanged.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		/// <summary>
		/// Fixed at 0.02 and read-only here, while Unity lets scripts set it.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float fixedTime { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static Vector3 acceleration { get; internal set; }
	}

	public static class Application
	{
		internal static string _nextScene;
		public static string persistentDataPath { get; internal set; }

		/// <summary>Replaces the scene at the end of the frame.</summary>
		public static void LoadLevel(string name) { _nextScene = name; }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		/// <summary>Writes a blank PNG the size of the screen; a relative name lands in persistentDataPath.</summary>
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.Combine(persistentDataPath, filename);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, BlankPng(Screen.width, Screen.height));
			Console.WriteLine("CaptureScreenshot: " + path);
		}
		static byte[] BlankPng(int width, int height)
		{
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Fastest))
				z.Write(new byte[(width * 3 + 1) * height]);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", BigEndian(width), BigEndian(height), new byte[] { 8, 2, 0, 0, 0 });
			Chunk(png, "IDAT", pixels.ToArray());
			Chunk(png, "IEND");
			return png.ToArray();
		}
		static void Chunk(Stream png, string type, params byte[][] parts)
		{
			List<byte> body = new List<byte>(System.Text.Encoding.ASCII.GetBytes(type));
			foreach (byte[] p in parts)
				body.AddRange(p);
			png.Write(BigEndian(body.Count - 4));
			png.Write(body.ToArray());
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
			}
			png.Write(BigEndian((int)~crc));
		}
		static byte[] BigEndian(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
	}

	/// <summary>Saved values; they last for the whole run.</summary>
	public static class PlayerPrefs
	{
		internal static readonly SortedDictionary<string, int> _ints = new SortedDictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) { int v; return _ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { _ints[key] = value; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
		public static Object Load(string path) { GameObject g; return _prefabs.TryGetValue(path, out g) ? g : null; }
	}

	public static class QualitySettings
	{
		internal static int _level;
		public static int GetQualityLevel() { return _level; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { _level = index; }
	}

	public enum ScreenOrientation { LandscapeLeft, AutoRotation }

	public static class Screen
	{
		/// <summary>
		/// Unity reports the real screen size; this stub always gives 800 by 480, which is also the
		/// size of the blank PNG that CaptureScreenshot writes.
		/// </summary>
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}
}
