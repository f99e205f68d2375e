using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One level built in code, as a scene would hold it: the hero with its feet and front sensors, the
/// main camera, the on-screen buttons, the prefabs and textures (blank placeholders), and the things
/// to meet. There is no physics: whoever knows two colliders meet delivers the trigger messages.
/// </summary>
public class Level {
	public readonly control hero;
	public readonly cameraFollow follow;
	public readonly GameObject feet, front, przyciski;
	public readonly Collider2D ground, wall, star, heart, shuriken, spike, door;
	public Animator anim => hero.anim;
	// The screen's width in units of an 800-pixel-wide screen, as the buttons are laid out.
	readonly float resDiv;

	public Level(int screenWidth = 800, int poziom = 1) {
		Scene.objects.Clear();
		Input.keys.Clear();
		Input.touches.Clear();
		Time.time = Time.fixedTime = 0;
		Screen.width = screenWidth;
		resDiv = screenWidth / 800f;

		var heroObject = new GameObject("hero");
		hero = heroObject.AddComponent<control>();
		heroObject.AddComponent<BoxCollider2D>().size = new Vector2(0.04f, 0.065f);
		heroObject.AddComponent<Rigidbody2D>();
		heroObject.AddComponent<AudioSource>();
		hero.anim = heroObject.AddComponent<Animator>();
		feet = Sensor<groundTest>("feet");
		front = Sensor<wallControl>("front");

		var cameraObject = new GameObject("Main Camera");
		cameraObject.transform.position = new Vector3(0, 0, -10);
		Camera.main = cameraObject.AddComponent<Camera>();
		cameraObject.AddComponent<GUILayer>();
		follow = cameraObject.AddComponent<cameraFollow>();
		follow.target = heroObject.transform;
		follow.poziom = poziom;

		// The buttons' rectangles, in units of an 800-pixel-wide screen.
		przyciski = new GameObject("przyciski");
		hero.przyciski = przyciski;
		hero.leftTexture = Button("dpad", 50, 50, 150);
		hero.kickTexture = Button("kick", 700, 50, 80);
		hero.punchTexture = Button("punch", 600, 50, 80);
		hero.shurikenTexture = Button("shuriken", 650, 140, 80);

		// What the inspector sets: every prefab and texture the hero exposes, under its field's name.
		foreach (var field in typeof(control).GetFields()) {
			if (field.FieldType == typeof(Texture2D))
				field.SetValue(hero, new Texture2D { name = field.Name });
			if (field.FieldType == typeof(GameObject) && field.GetValue(hero) == null) {
				var prefab = new GameObject(field.Name);
				Scene.objects.Remove(prefab);
				field.SetValue(hero, prefab);
			}
		}

		ground = Thing("ground", "Untagged", 0, -0.05f, false);
		wall = Thing("wall", "Untagged", 0.3f, 0, false);
		star = Thing("star", "Star", 0.05f, 0, true);
		heart = Thing("heart", "Serce", 0.1f, 0, true);
		shuriken = Thing("shuriken", "Shuriken", 0.15f, 0, true);
		spike = Thing("spike", "Kolec", 0.2f, 0, true);
		door = Thing("door", "Door", 0.25f, 0, true);
	}

	/// <summary>Starts the level as Unity does, on the ground and clear of the wall.</summary>
	public void Start() {
		foreach (var o in Scene.objects.ToArray())
			o.SendMessage("Start");
		feet.SendMessage("OnTriggerStay2D", ground);
		front.SendMessage("OnTriggerExit2D", wall);
	}

	/// <summary>Plays the given seconds in frames of one fixed step each, the hero touching the given collider throughout.</summary>
	public void Play(float seconds, Collider2D touching = null) {
		for (int step = (int)System.Math.Round(seconds / Time.deltaTime); step > 0; step--) {
			if (touching != null)
				hero.gameObject.SendMessage("OnTriggerStay2D", touching);
			Scene.Step();
		}
	}

	/// <summary>One finger on the button: at the given point in 800-wide units, or at its centre.</summary>
	public void Touch(GUITexture button, TouchPhase phase, float x = -1, float y = -1) {
		var box = button.pixelInset;
		Input.touches.Clear();
		Input.touches.Add(new Touch {
			position = x < 0 ? new Vector2(box.x + box.width / 2, box.y + box.height / 2) : new Vector2(x * resDiv, y * resDiv),
			phase = phase
		});
	}

	public void Meet(Collider2D other) => hero.gameObject.SendMessage("OnTriggerEnter2D", other);

	public List<GameObject> Spawned(string prefab) => Scene.objects.FindAll(o => o.name == prefab + "(Clone)");

	GameObject Sensor<T>(string name) where T : Component, new() {
		var sensor = new GameObject(name);
		sensor.transform.parent = hero.transform;
		sensor.AddComponent<BoxCollider2D>().isTrigger = true;
		sensor.AddComponent<T>();
		return sensor;
	}

	GUITexture Button(string name, float x, float y, float side) {
		var button = new GameObject(name);
		button.transform.parent = przyciski.transform;
		var texture = button.AddComponent<GUITexture>();
		texture.pixelInset = new Rect(x * resDiv, y * resDiv, side * resDiv, side * resDiv);
		return texture;
	}

	static Collider2D Thing(string name, string tag, float x, float y, bool trigger) {
		var thing = new GameObject(name) { tag = tag };
		thing.transform.position = new Vector3(x, y, 0);
		var collider = thing.AddComponent<BoxCollider2D>();
		collider.isTrigger = trigger;
		return collider;
	}
}
