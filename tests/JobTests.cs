using System.Linq;
using UnityEngine;
using Xunit;

// The scripts and the engine stand-in keep static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test for each job of shared/JOBS.md, in its order, with the cases its rules rest on.</summary>
public class JobTests {

	// A started level whose first idle steps have passed, so the next step takes input.
	static Level Begin(int screenWidth = 800, int poziom = 1) {
		var level = new Level(screenWidth, poziom);
		level.Start();
		// 0.04 s is two fixed steps of 0.02.
		level.Play(0.04f);
		return level;
	}

	static float HeroMove(Level level) => level.anim.GetFloat("heroMove");

	[Fact]
	public void WalkTurnsMovesOnceALockAndStopsAtAWall() {
		var level = Begin();
		Input.keys.Add("right");
		level.Play(0.02f);
		Assert.Equal(0.01f, level.hero.transform.position.x, 4);
		Assert.Equal(-1, control.kierunek);
		Assert.Equal(-1f, level.hero.transform.localScale.x);
		Assert.Equal(1f, HeroMove(level));
		// Twenty more steps with the key held leave x at 0.01, so the hero moves once per lock.
		level.Play(0.4f);
		Assert.Equal(0.01f, level.hero.transform.position.x, 4);
		// Even with the front sensor on the wall, thirty more steps still leave x unchanged.
		level.front.SendMessage("OnTriggerStay2D", level.wall);
		level.Play(0.6f);
		Assert.Equal(0.01f, level.hero.transform.position.x, 4);
	}

	[Fact]
	public void JumpOnlyFromTheGroundAndCrouch() {
		var level = Begin();
		var body = level.hero.GetComponent<Rigidbody2D>();
		Input.keys.Add("up");
		level.Play(0.02f);
		Assert.Equal(0.55f, body.velocity.y);
		level.feet.SendMessage("OnTriggerExit2D", level.ground);
		// The velocity is zeroed by hand with the feet off the ground, and thirty steps of holding
		// up must not set it again, so there is no jump in the air.
		body.velocity = new Vector2(0, 0);
		level.Play(0.6f);
		Assert.Equal(0f, body.velocity.y);
		Assert.Equal(2f, HeroMove(level));
		Input.keys.Clear();
		level.feet.SendMessage("OnTriggerStay2D", level.ground);
		Input.keys.Add("down");
		level.Play(0.02f);
		// The crouch shows in the hero's collider height of 0.055, against the 0.065 that Level
		// gave it.
		Assert.Equal(0.055f, level.hero.GetComponent<BoxCollider2D>().size.y);
		Assert.Equal(4f, HeroMove(level));
	}

	[Theory]
	[InlineData("k", false, true, 5f, "prefabKick", 1)]
	[InlineData("p", false, true, 6f, "prefabPunch", 1)]
	[InlineData("k", true, true, 7f, "prefabKick", 1)]
	[InlineData("p", true, true, 8f, "prefabPunch", 1)]
	[InlineData("k", false, false, 9f, "prefabKick", 2)]
	[InlineData("p", false, false, 10f, "prefabPunch", 2)]
	public void AttacksSpawnOnTheFacingSideAndLockInput(string key, bool down, bool grounded, float heroMove, string hitbox, int hitboxes) {
		// Six cases cover kick and punch standing, with down held, and in the air, each with its
		// own heroMove from 5 to 10; in the air a second hitbox appears within 0.92 s.
		var level = Begin();
		if (!grounded)
			level.feet.SendMessage("OnTriggerExit2D", level.ground);
		Input.keys.Add(key);
		if (down)
			Input.keys.Add("down");
		level.Play(0.02f);
		Assert.Equal(heroMove, HeroMove(level));
		// -1/30 is about -0.0333, on one side of the hero at x 0.
		Assert.Equal(-1 / 30f, Assert.Single(level.Spawned(hitbox)).transform.position.x, 4);
		level.Play(0.9f);
		Assert.Equal(hitboxes, level.Spawned(hitbox).Count);
		// The key is still held, so one more hitbox spawns within 1.12 s of the press.
		level.Play(0.2f);
		Assert.Equal(hitboxes + 1, level.Spawned(hitbox).Count);
	}

	[Fact]
	public void AShurikenIsSpentAtOnceThrownLaterAndNeedsOneLeft() {
		var level = Begin();
		// With one shuriken, the count drops at the press and the clone appears within 0.6 s;
		// further held steps throw none with none left.
		control.countShuriken = 1;
		Input.keys.Add("l");
		level.Play(0.02f);
		Assert.Equal(0, control.countShuriken);
		Assert.Empty(level.Spawned("prefabShuriken"));
		level.Play(0.6f);
		Assert.Single(level.Spawned("prefabShuriken"));
		level.Play(1f);
		Assert.Equal(0, control.countShuriken);
		Assert.Single(level.Spawned("prefabShuriken"));
	}

	// At 1600 wide every zone is twice as large as in 800-wide units.
	[Theory]
	[InlineData(130, 120, 0, 0f, 0f, "someTexture")]
	[InlineData(130, 90, 1, 0f, -0.55f, "someTextureD")]
	[InlineData(130, 145, 2, 0f, 0.55f, "someTextureU")]
	[InlineData(100, 120, 3, -0.01f, 0f, "someTextureL")]
	[InlineData(155, 120, 4, 0.01f, 0f, "someTextureR")]
	[InlineData(100, 145, 5, -0.01f, 0.55f, "someTextureLU")]
	[InlineData(155, 145, 6, 0.01f, 0.55f, "someTextureRU")]
	public void TheDpadZonesMoveAndReturnToNeutral(float x, float y, int swControl, float dx, float vy, string texture) {
		// At 1600 wide the d-pad spans pixels 100 to 400, and Level.Touch doubles the point, so
		// (130, 120) lands at (260, 240).
		var level = Begin(1600);
		level.Touch(level.hero.leftTexture, TouchPhase.Moved, x, y);
		level.Play(0.02f);
		Assert.Equal(swControl, level.hero.swControl);
		Assert.Equal(dx, level.hero.transform.position.x, 4);
		Assert.Equal(vy, level.hero.GetComponent<Rigidbody2D>().velocity.y);
		Assert.Equal(texture, level.hero.leftTexture.texture.name);
		// Thirty steps without the finger must bring swControl and heroMove back to 0.
		Input.touches.Clear();
		level.Play(0.6f);
		Assert.Equal(0, level.hero.swControl);
		Assert.Equal(0f, HeroMove(level));
	}

	[Fact]
	public void TouchButtonsAttackAndShowTheirStateUntilDeath() {
		var level = Begin();
		var kick = level.hero.kickTexture;
		// At 125 frames a second most frames run no fixed step: a Began or Ended in one still counts.
		Scene.Step(0.008f);
		// The first short frame runs the fixed step due at 0.04 and leaves fixedTime near 0.06, so
		// this Began, in the frame from 0.048 to 0.056, comes with no fixed step.
		level.Touch(kick, TouchPhase.Began);
		Scene.Step(0.008f);
		level.Touch(kick, TouchPhase.Stationary);
		level.Play(0.02f);
		// kickT, one kick clone and the K1 texture all show the held button.
		Assert.True(level.hero.kickT);
		Assert.Single(level.Spawned("prefabKick"));
		Assert.Equal("someTextureK1", kick.texture.name);
		Scene.Step(0.008f);
		level.Touch(kick, TouchPhase.Ended);
		Scene.Step(0.008f);
		Input.touches.Clear();
		level.Play(0.02f);
		Assert.False(level.hero.kickT);
		Assert.Equal("someTextureK", kick.texture.name);

		// With no hearts the hero dies within a second; after that a punch touch sets no punchT,
		// and a forced kickT leaves the kick texture as it is.
		control.countSerca = 0;
		level.Play(1f);
		level.Touch(level.hero.punchTexture, TouchPhase.Began);
		level.Play(0.02f);
		Assert.False(level.hero.punchT);
		level.hero.kickT = true;
		level.Play(0.02f);
		Assert.Equal("someTextureK", kick.texture.name);
	}

	[Fact]
	public void PickupsCountAndAHeartAtFullHeartsStays() {
		var level = Begin();
		// The star and the shuriken are taken and leave the scene; the heart at 10 hearts stays.
		level.Meet(level.star);
		level.Meet(level.shuriken);
		level.Meet(level.heart);
		level.Play(0.02f);
		Assert.Equal(1, control.countGwiazdy);
		Assert.Equal(1, control.countShuriken);
		Assert.Equal(10, control.countSerca);
		Assert.DoesNotContain(level.star.gameObject, Scene.objects);
		Assert.DoesNotContain(level.shuriken.gameObject, Scene.objects);
		Assert.Contains(level.heart.gameObject, Scene.objects);
		// At 9 hearts the heart is taken, bringing the count back to 10.
		control.countSerca = 9;
		level.Meet(level.heart);
		level.Play(0.02f);
		Assert.Equal(10, control.countSerca);
		Assert.DoesNotContain(level.heart.gameObject, Scene.objects);
	}

	[Fact]
	public void SpikesCostAHeartPerContactTimeAndDeathComesOnce() {
		var level = Begin();
		// 125 steps on the spike cost two hearts, 10 to 8, each with a prefabHit clone.
		level.Play(2.5f, level.spike);
		Assert.Equal(8, control.countSerca);
		Assert.Equal(2, level.Spawned("prefabHit").Count);
		// From 1 heart, death comes within 1.3 s with heroMove 3 and the buttons' parent removed;
		// after that keys don't move the hero and only one prefabDead appears.
		control.countSerca = 1;
		level.Play(1.3f, level.spike);
		Assert.True(control.dead);
		Assert.Equal(3f, HeroMove(level));
		Assert.DoesNotContain(level.przyciski, Scene.objects);
		Input.keys.Add("right");
		level.Play(1f, level.spike);
		Assert.Single(level.Spawned("prefabDead"));
		Assert.Equal(0, control.countSerca);
		Assert.Equal(0f, level.hero.transform.position.x);
	}

	[Theory]
	[InlineData(1, "star1")]
	[InlineData(2, "star2")]
	[InlineData(3, "star3")]
	[InlineData(4, null)]
	public void TheDoorWinsOnceWithTheStarRating(int stars, string rating) {
		var level = Begin();
		control.countGwiazdy = stars;
		// Two door messages in a row must still give one success clone; 1 to 3 stars give star1 to
		// star3, and 4 give no rating.
		level.Meet(level.door);
		level.Meet(level.door);
		level.Play(0.02f);
		Assert.True(control.sukces);
		Assert.Single(level.Spawned("prefabSukces"));
		var ratings = Scene.objects.Where(o => o.name.StartsWith("star") && o.name.EndsWith("(Clone)")).Select(o => o.name);
		Assert.Equal(rating == null ? new string[0] : new[] { rating + "(Clone)" }, ratings);
		Assert.DoesNotContain(level.przyciski, Scene.objects);
		// The hero is still in the scene 0.12 s after the door and gone by 0.32 s.
		level.Play(0.1f);
		Assert.Contains(level.hero.gameObject, Scene.objects);
		level.Play(0.2f);
		Assert.DoesNotContain(level.hero.gameObject, Scene.objects);
	}

	[Fact]
	public void TheCameraFollowsThenSnapsAndSavesTheStarsOnAWin() {
		var level = Begin(800, 3);
		level.follow.speed = 2;
		level.hero.transform.position = new Vector3(1, 1, 0);
		// The expected 0.12 on each axis is 0.02 * 3 * 2, with z kept at -10.
		level.Play(0.02f);
		Assert.Equal(0.02f * 3 * 2, level.follow.transform.position.x, 4);
		Assert.Equal(0.02f * 3 * 2, level.follow.transform.position.y, 4);
		Assert.Equal(-10f, level.follow.transform.position.z);
		control.countGwiazdy = 2;
		// On the win the camera jumps to the hero at (1, 1, -10) and the 2 stars are saved under
		// "x3".
		level.Meet(level.door);
		level.Play(0.02f);
		Assert.Equal((1f, 1f, -10f), (level.follow.transform.position.x, level.follow.transform.position.y, level.follow.transform.position.z));
		Assert.Equal(2f, PlayerPrefs.GetFloat("x3"));
	}

	[Fact]
	public void DeathAndWinInOneStepSnapWithoutSaving() {
		var level = Begin();
		// -1 marks the saved value, which must stay when death and the door fall in one step,
		// while the camera still snaps to x 1.
		PlayerPrefs.SetFloat("x1", -1);
		level.hero.transform.position = new Vector3(1, 1, 0);
		control.countSerca = 0;
		level.Meet(level.door);
		level.Play(0.02f);
		Assert.Equal(1f, level.follow.transform.position.x);
		Assert.Equal(-1f, PlayerPrefs.GetFloat("x1"));
	}

	[Fact]
	public void SensorsHoldOnlyWhileTouchingSolidColliders() {
		var level = Begin();
		// An exit from a trigger collider leaves the flag set, only the solid ground clears it,
		// and a trigger staying does not set it again.
		level.feet.SendMessage("OnTriggerExit2D", level.star);
		Assert.True(groundTest.bh);
		level.feet.SendMessage("OnTriggerExit2D", level.ground);
		Assert.False(groundTest.bh);
		level.feet.SendMessage("OnTriggerStay2D", level.star);
		Assert.False(groundTest.bh);
		level.front.SendMessage("OnTriggerStay2D", level.wall);
		Assert.True(wallControl.wallTest);
		level.front.SendMessage("OnTriggerExit2D", level.wall);
		Assert.False(wallControl.wallTest);
	}
}
