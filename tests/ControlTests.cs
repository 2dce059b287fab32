/*
 * Movement and camera are driven through keyboard, gesture and touch commands, and checked with
 * the hero's line from show and with object positions. Hero and Count read the accumulated Printed
 * output, so each test's counts are cumulative from its Load. Other checks cover the joystick's
 * finger latch and dead zone, the camera's follow, shake and retarget timing, warp points, and
 * mounting the equipped weapon from saved player data.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ControlTests : GameTest
{
	// The hero's line of `show`: position, facing, ground, portal, clip.
	string Hero()
	{
		Run("show");
		string p = Printed;
		// LastIndexOf takes the newest hero line in case Printed still holds earlier show output.
		int i = p.LastIndexOf("hero(Clone): ");
		return p.Substring(i, p.IndexOf('\n', i) - i);
	}

	int Count(string text)
	{
		// Regex.Escape is needed because texts such as "[sound] dash" contain regex brackets.
		return Regex.Matches(Printed, Regex.Escape(text)).Count;
	}

	static Transform HeroT { get { return PlayerManager.use.mPlayer.transform; } }

	[Fact]
	public void KeysMoveTurnDashJumpDiveAndLand()
	{
		Load("Level 1");
		Run("wait 1", "key down D", "wait 1");
		// A first digit of 1–9 after "(" means the hero's x is now positive.
		Assert.Matches("at \\([1-9].*facing right, grounded, anim Run02", Hero());
		// Walking keeps the hero 10 units from the world origin, checked to one decimal place.
		Assert.Equal(10f, HeroT.position.magnitude, 1);
		Run("key up D", "wait 0.5", "key down LeftArrow", "wait 0.3", "key up LeftArrow");
		Assert.Contains("facing left", Hero());
		// a second press dashes only within 0.5 s of the first
		Run("wait 0.3", "key down A", "wait 0.1", "key up A");
		Assert.Equal(0, Count("[sound] dash"));
		// The first A press came 0.6 s after the LeftArrow press (0.3 + 0.3), so it did not dash.
		// This one comes 0.2 s after it, inside the 0.5 s window.
		Run("wait 0.1", "key down A", "wait 0.1", "key up A", "wait 0.1");
		Assert.Equal(1, Count("[sound] dash"));
		Assert.Contains("anim Dash01", Hero());
		// a dive only in the air; landing on the ground ends it
		Run("wait 1", "key down S", "wait 0.1", "key up S");
		Assert.Equal(0, Count("[sound] spin"));
		Run("key down UpArrow", "wait 0.2", "key up UpArrow");
		Assert.Contains("in the air, anim Jump", Hero());
		Run("key down DownArrow", "wait 0.1", "key up DownArrow");
		Assert.Contains("anim Smash01_Rolling", Hero());
		// Touching the planet lands the hero and ends the dive with one dive-attack sound.
		Run("contact \"hero(Clone)\" planet", "wait 0.1");
		Assert.Contains("grounded", Hero());
		Assert.Equal(1, Count("[sound] dive attack"));
	}

	[Fact]
	public void TheMovementTutorialHearsLeftAndRight()
	{
		Load("Level Tutorial");
		Run("wait 1.5");
		for (int i = 0; i < 3; i++)
			Run("send \"dialogue manager\" OnContinueDialogue", "wait 0.5");
		Run("key down A", "wait 0.3", "key up A", "wait 2.5", "show");
		Assert.DoesNotContain("Well done", Printed);
		// The tutorial's line appears only once the hero has walked right as well as left.
		Run("key down D", "wait 0.3", "key up D", "wait 2.5", "show");
		Assert.Contains("Well done", Printed);
	}

	[Fact]
	public void GesturesMoveDashJumpAndDiveUnlessPaused()
	{
		Load("Level 1");
		Run("wait 1", "gesture \"gesture left\" press", "wait 0.5");
		Assert.Matches("at \\(-[1-9].*facing left, grounded, anim Run02", Hero());
		Run("gesture \"gesture left\" release", "wait 0.3");
		Vector3 stopped = HeroT.position;
		Run("wait 0.3");
		// Exact equality means the hero has come to a complete stop within 0.3 s of the release.
		Assert.Equal(stopped, HeroT.position);
		// taps 0.4 s apart are two taps; 0.1 s apart a double tap (dash)
		Run("gesture \"gesture right\" tap", "wait 0.4", "gesture \"gesture right\" tap", "wait 0.1");
		Assert.Equal(0, Count("[sound] dash"));
		Run("gesture \"gesture right\" tap", "wait 0.1");
		Assert.Equal(1, Count("[sound] dash"));
		Assert.Contains("facing right", Hero());
		// While paused, neither the upward flick nor the left press has any effect, so after
		// unpausing the hero is still idle and facing right.
		Run("wait 1", "send \"game manager\" ToggleGamePause", "gesture \"gesture left\" flick 0 100",
			"gesture \"gesture left\" press", "send \"game manager\" ToggleGamePause", "wait 0.1");
		Assert.Contains("facing right, grounded, anim Idle03", Hero());
		Run("gesture \"gesture left\" flick 0 100", "wait 0.1");
		Assert.Contains("in the air, anim Jump", Hero());
		Run("gesture \"gesture left\" flick 0 -100", "wait 0.1");
		Assert.Contains("anim Smash01_Rolling", Hero());
		// A flick on the camera's own object also makes the hero jump.
		Run("contact \"hero(Clone)\" planet", "wait 1", "gesture \"Main Camera\" flick 0 100", "wait 0.1");
		Assert.Contains("in the air, anim Jump", Hero());
	}

	[Fact]
	public void JoystickLatchesAFingerAndKeepsItsDeadZone()
	{
		Load("Level 1");
		Joystick stick = Find("joystick").GetComponent<Joystick>();
		Run("wait 0.1", "touch 2 Began 600 300", "wait 0.05");
		// A touch far from the stick does not latch it.
		Assert.False(stick.isFingerDown);
		// the stick's centre is at (160, 160), 96 pixels to its edge; dead zone 0.2, normalized
		Run("touch 1 Began 160 160", "touch 1 Moved 170 150", "wait 0.05");
		Assert.True(stick.isFingerDown);
		// The offset (10, -10) is 0.10 and -0.10 of 96 on each axis, both inside the 0.2 dead
		// zone, so the stick reads zero.
		Assert.Equal(Vector2.zero, stick.position);
		Run("touch 1 Moved 250 80", "wait 0.05");
		// Each axis maps as (|offset/96| - 0.2) / 0.8 with its sign kept. For x, 90/96 = 0.9375
		// gives about 0.92; for y, -80/96 = -0.833 gives about -0.79.
		Assert.Equal(0.92f, stick.position.x, 2);
		Assert.Equal(-0.79f, stick.position.y, 2);
		Run("touch 2 Moved 620 300", "wait 0.05");
		// Moving a second finger does not change the latched finger's reading.
		Assert.Equal(0.92f, stick.position.x, 2);
		Run("touch 1 Ended 250 80", "wait 0.05");
		Assert.False(stick.isFingerDown);
		Assert.Equal(Vector2.zero, stick.position);
	}

	[Fact]
	public void CameraFollowsShakesOnACritAndRetargetsForAWhile()
	{
		Load("Level 1");
		SevenCamera cam = PlayerManager.use.mCamera;
		Run("key down D", "wait 1.5", "key up D", "wait 1");
		Vector3 rest = cam.transform.position;
		// At rest the camera sits at the hero's local point (0, 2, -8).
		Assert.True((HeroT.TransformPoint(0, 2, -8) - rest).magnitude < 0.01f);
		// the hero's strikes on enemy 1 until one is a crit
		Run("set \"enemy 1(Clone)\" EnemyAI.isHit true", "contact heroHitBox \"enemy 1 hitbox\"");
		// Frames are stepped until a crit starts a shake, up to 200 of them; one more step moves
		// the camera.
		for (int i = 0; i < 200 && cam.shake <= 0; i++)
			Engine.Step();
		Engine.Step();
		Assert.NotEqual(rest, cam.transform.position);
		Run("wait 0.2");
		// The shake is over within 0.2 s and the camera is back exactly at rest.
		Assert.Equal(rest, cam.transform.position);
		Run("part heroHitBox \"enemy 1 hitbox\"", "send \"Main Camera\" doRetarget \"enemy 2(Clone)\"", "wait 0.9");
		// The retarget has not started 0.9 s after it was asked for.
		Assert.Equal(HeroT, cam._target);
		Run("wait 0.2", "key down W", "wait 0.1", "key up W");
		// By 1.2 s the camera follows enemy 2. Between 2.3 s and 2.6 s it returns to the hero and
		// isRetargeting clears.
		Assert.Equal("enemy 2(Clone)", cam._target.name);
		Assert.Contains("grounded", Hero());
		Run("wait 1.1");
		Assert.Equal("enemy 2(Clone)", cam._target.name);
		Run("wait 0.3");
		Assert.Equal(HeroT, cam._target);
		Assert.False(cam.isRetargeting);
	}

	[Fact]
	public void JumpInAWarpPointMovesTheHeroToThatAreasTarget()
	{
		Load("Level 1");
		Run("wait 1", "contact \"warp 1\" \"hero(Clone)\"", "wait 0.1");
		Assert.Contains("in a portal", Hero());
		Run("key down W", "wait 0.1", "key up W");
		// Pressing W in the portal shows the fade, but the hero has not moved yet.
		Assert.True(Find("warp fade").activeSelf);
		Assert.Equal(10f, HeroT.position.magnitude, 1);
		Run("wait 0.15");
		Vector3 target = GameManager.instance.warpTarget[1].position;
		Assert.Equal(target, HeroT.position);
		Run("part \"warp 1\" \"hero(Clone)\"", "key down D", "wait 1", "key up D");
		// In the new area, walking keeps the hero 10 units from that area's attractor.
		Assert.Equal(10f, (HeroT.position - GameManager.instance.m_Attractor[1].transform.position).magnitude, 1);
		Assert.True(HeroT.position.x > target.x + 1);
	}

	[Fact]
	public void TheEquippedWeaponIsMountedWithItsTrail()
	{
		Load("Level 1");
		Assert.NotNull(Find("wooden sword(Clone)"));
		PlayerManager.use.playerData.collected_weapons.Add(1);
		PlayerManager.use.playerData.equipped_weapon = 1;
		// Saving first lets the next Load mount iron sword in place of the wooden one, under "hero
		// weapon", with that weapon's trail height and colour.
		PlayerManager.use.SavePlayerData();
		Load("Level 1");
		Assert.Null(Find("wooden sword(Clone)"));
		Assert.Equal("hero weapon", Find("iron sword(Clone)").transform.parent.name);
		WeaponTrail trail = PlayerManager.use.mPlayer.GetComponentInChildren<WeaponTrail>();
		Assert.Equal(1.2f, trail.height);
		Assert.Equal(Color.cyan, trail.startColor);
	}
}
