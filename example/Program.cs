/*
 * Runs the level through a scripted sequence of held keys, hand-sent sensor messages, pickups and
 * touches, printing the hero, counters, spawned clones and camera after each part. Hold and Touch
 * put input in place for a span of fixed steps through Level.Play and then take it away. Done
 * prints and then plays idle steps, so each part starts from the state the last one left.
 */
using System;
using System.Linq;
using UnityEngine;

// Plays a short scripted run of the level, printing after each part what the scripts made of it.
var level = new Level();
var hero = level.hero;
level.Start();
Done("start");

Hold("right", 0.6f);
Done("walk right with the keys");
Hold("left", 0.04f);
Done("turn and walk left");

Hold("up", 0.04f);
// No physics clears the feet sensor, so the jump leaves the ground by hand before five steps in
// the air.
level.feet.SendMessage("OnTriggerExit2D", level.ground);
level.Play(0.1f);
Done($"jump (velocity.y {hero.GetComponent<Rigidbody2D>().velocity.y}), in the air");
// Ground contact is given back before crouching, since groundTest.bh stays false until a solid
// collider is reported again.
level.feet.SendMessage("OnTriggerStay2D", level.ground);
Hold("down", 0.04f);
Done("land and crouch");

// The enter messages reach the hero at once, but the counts are printed only after the following
// step.
level.Meet(level.star);
level.Meet(level.heart);
level.Meet(level.shuriken);
level.Play(0.04f);
Done("pick up a star, a heart at full hearts, a shuriken");

Hold("k", 0.04f);
Done("kick with the keys");
Hold("l", 0.6f);
Done("throw a shuriken with the keys");

// Each touch lasts one 0.02 s step and is cleared after, so Began and Ended arrive in separate
// steps.
Touch(hero.kickTexture, TouchPhase.Began);
Done("press the touch kick button");
Touch(hero.kickTexture, TouchPhase.Ended);
Done("release it");
Touch(hero.shurikenTexture, TouchPhase.Began);
Done("press the touch shuriken button with none left");
// 155, 145 is in 800-wide units, which Level.Touch scales to the screen's width.
Touch(hero.leftTexture, TouchPhase.Moved, 155, 145);
Done("touch the d-pad's up-right zone");

level.Play(1.3f, level.spike);
Done("stand on the spike");

level.Meet(level.door);
level.Play(0.3f);
Done("reach the door");
Console.WriteLine($"stars saved for level {level.follow.poziom}: {PlayerPrefs.GetFloat("x" + level.follow.poziom)}");

void Hold(string key, float seconds) {
	// The key is down for round(seconds / 0.02) steps; 0.04 gives two and 0.6 gives thirty.
	Input.keys.Add(key);
	level.Play(seconds);
	Input.keys.Remove(key);
}

// One step with one finger on the button.
void Touch(GUITexture button, TouchPhase phase, float x = -1, float y = -1) {
	level.Touch(button, phase, x, y);
	level.Play(0.02f);
	Input.touches.Clear();
}

// Prints what happened, then lets the input lock run out before the next part.
void Done(string part) {
	var p = hero.transform.position;
	var c = level.follow.transform.position;
	// Clones are found by the "(Clone)" suffix that Instantiate gives their names.
	var spawned = string.Join(", ", Scene.objects.Where(o => o.name.EndsWith("(Clone)")).Select(o => o.name));
	// A kierunek of 1 prints left, any other value right; the walk test expects -1 after the right
	// key.
	Console.WriteLine($"{part}: hero ({p.x:0.00}, {p.y:0.00}) facing {(control.kierunek == 1 ? "left" : "right")}, " +
		$"heroMove {hero.anim.GetFloat("heroMove")}, hearts {control.countSerca}, stars {control.countGwiazdy}, " +
		$"shurikens {control.countShuriken}, spawned [{spawned}], camera ({c.x:0.000}, {c.y:0.00}, {c.z:0.00}), " +
		$"dead {control.dead}, won {control.sukces}, hero in scene {Scene.objects.Contains(hero.gameObject)}");
	// 1.1 seconds is 55 fixed steps.
	level.Play(1.1f);
}
