// A plain stand-in for the Unity engine's clock, screen, input, saved settings and player loop.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public static class Time {
		public static float time, deltaTime = 0.02f;
	}

	public static class Screen {
		public static int width = 800;
	}

	public static class Input {
		public static bool multiTouchEnabled;
		public static readonly HashSet<string> keys = new HashSet<string>();
		public static readonly List<Touch> touches = new List<Touch>();
		public static bool GetKey(string name) => keys.Contains(name);
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];
	}

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public static class PlayerPrefs {
		static readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public static void SetFloat(string key, float value) => floats[key] = value;
		public static float GetFloat(string key, float defaultValue = 0f) => floats.GetValueOrDefault(key, defaultValue);
	}

	// The loaded scene's live objects, and one fixed step of the player loop.
	public static class Scene {
		public static readonly List<GameObject> objects = new List<GameObject>();

		public static void Step() {
			foreach (var o in objects.ToArray()) o.SendMessage("FixedUpdate");
			foreach (var o in objects.ToArray())
				foreach (var behaviour in o.components.OfType<MonoBehaviour>().ToArray()) behaviour.ResumeDue();
			foreach (var o in objects.ToArray()) o.SendMessage("OnGUI");
			objects.RemoveAll(Destroyed);
			Time.time += Time.deltaTime;
		}

		static bool Destroyed(GameObject o) =>
			o.destroyAt <= Time.time || o.transform.parent != null && Destroyed(o.transform.parent.gameObject);
	}
}
