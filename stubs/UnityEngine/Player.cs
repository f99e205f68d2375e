// A plain stand-in for the Unity engine's clock, screen, input, saved settings and player loop.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public static class Time {
		public static float time, fixedTime, deltaTime = 0.02f;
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

	// The loaded scene's live objects, and one frame of the player loop from where the physics
	// leaves it: Update, due coroutines, OnGUI and due Destroys; then the clock moves on by the frame
	// and the fixed steps due by then run, one a frame at the default length and none in most
	// shorter frames. Trigger messages sent between two frames thus come before Update, as in Unity.
	public static class Scene {
		public static readonly List<GameObject> objects = new List<GameObject>();

		public static void Step(float? frame = null) {
			foreach (var o in objects.ToArray()) o.SendMessage("Update");
			foreach (var o in objects.ToArray())
				foreach (var behaviour in o.components.OfType<MonoBehaviour>().ToArray()) behaviour.ResumeDue();
			foreach (var o in objects.ToArray()) o.SendMessage("OnGUI");
			objects.RemoveAll(Destroyed);
			Time.time += frame ?? Time.deltaTime;
			for (; Time.fixedTime < Time.time; Time.fixedTime += Time.deltaTime)
				foreach (var o in objects.ToArray()) o.SendMessage("FixedUpdate");
		}

		static bool Destroyed(GameObject o) =>
			o.destroyAt <= Time.time || o.transform.parent != null && Destroyed(o.transform.parent.gameObject);
	}
}
