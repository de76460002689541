// A stand-in for the Unity engine: not Unity, only the members that the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Animator : Behaviour {
		readonly Dictionary<string, float> floats = new Dictionary<string, float> ();

		// There are no animations here: a trigger changes nothing.
		public void SetTrigger (string parameter) { }
		public void SetFloat (string parameter, float value) => floats [parameter] = value;
		public float GetFloat (string parameter) => floats.TryGetValue (parameter, out float value) ? value : 0;
	}

	// There is no sound device here: Play only leaves the clip set.
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public void Play () { }
	}

	public class AudioClip : Object {
	}

	public static class Time {
		public static float deltaTime, time, timeScale = 1;
	}

	public static class Random {
		static readonly System.Random random = new System.Random ();

		public static float Range (float min, float max) => min + value * (max - min);
		public static int Range (int min, int max) => random.Next (min, max);
		public static float value => random.Next (int.MaxValue) / (float)(int.MaxValue - 1);
	}

	// No renderer here: the Draw calls draw nothing.
	public static class Debug {
		public static void Log (object message) => Console.WriteLine (message);
		public static void DrawRay (Vector3 start, Vector3 dir) { }
		public static void DrawLine (Vector3 start, Vector3 end, Color color, float duration) { }
	}

	// The project's Resources folders: what the scene's builder puts here, by path without extension.
	public static class Resources {
		public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object> ();

		public static Object Load (string path) => assets.TryGetValue (path, out Object asset) ? asset : null;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	public class HeaderAttribute : Attribute {
		public HeaderAttribute (string header) { }
	}
}

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text;
	}

	public class Image : Behaviour {
		public float fillAmount;
	}
}
