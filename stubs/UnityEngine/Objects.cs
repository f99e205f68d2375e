// A plain stand-in for the Unity engine's objects and components: no physics, rendering or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;

		// Clones a GameObject prefab into the scene: its name + "(Clone)" and its tag, at the position.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var prefab = (GameObject)original;
			var clone = new GameObject(prefab.name + "(Clone)") { tag = prefab.tag };
			clone.transform.position = position;
			return clone;
		}

		// The object leaves the scene at the end of the step in which t seconds of game time have passed.
		public static void Destroy(Object obj, float t = 0f) {
			var target = (GameObject)obj;
			target.destroyAt = Math.Min(target.destroyAt, Time.time + t);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal float destroyAt = float.MaxValue;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Scene.objects.Add(this);
		}

		public GameObject gameObject => this;
		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		// Calls the named method, private or public, on every component that has one.
		public void SendMessage(string methodName, object value = null) {
			foreach (var component in components.ToArray()) {
				var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public AudioSource audio => GetComponent<AudioSource>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
	}

	public class Transform : Component {
		public Vector3 position, localScale = new Vector3(1, 1, 1);
		public Transform parent;
		public void Translate(Vector3 translation) =>
			position = new Vector3(position.x + translation.x, position.y + translation.y, position.z + translation.z);
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour {
		readonly List<(IEnumerator routine, float at)> routines = new List<(IEnumerator, float)>();

		// Runs the routine to its first yield now; a WaitForSeconds resumes it once that much game time has passed.
		public void StartCoroutine(IEnumerator routine) {
			if (routine.MoveNext())
				routines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
		}

		internal void ResumeDue() {
			foreach (var waiting in routines.ToArray())
				if (waiting.at <= Time.time) {
					routines.Remove(waiting);
					StartCoroutine(waiting.routine);
				}
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Collider2D : Behaviour { public bool isTrigger; }
	public class BoxCollider2D : Collider2D { public Vector2 size, center; }
	public class Rigidbody2D : Component { public Vector2 velocity; }
	public class Camera : Behaviour { public static Camera main; }
	public class GUILayer : Behaviour { }
	public class AudioClip : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class AudioSource : Behaviour {
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class Animator : Behaviour {
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.GetValueOrDefault(name);
	}

	public class GUITexture : Behaviour {
		public Texture texture;
		// The element's rectangle in screen pixels.
		public Rect pixelInset;
		public bool HitTest(Vector3 screenPosition) => pixelInset.Contains(screenPosition);
	}
}
