/*
 * Plays the tutorial level through scripted key, wait, contact and message commands. After each
 * step it checks which dialogue opens, whether play is slowed, and what gets unlocked next. One
 * test walks the whole tutorial to the level select scene. The other counts dialogue starts to
 * show that repeating a trigger does not reopen its step.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : GameTest
{
	/// <summary>
	/// The leading space lets it be appended straight after a command word or another quoted name.
	/// </summary>
	const string Hero = " \"hero(Clone)\"";
	static readonly string[] MoveBothWays = { "key down A", "wait 0.3", "key up A", "key down D", "wait 0.3", "key up D", "wait 2.5" };
	/// <summary>
	/// Jumps off the planet, then presses S to dive back onto it, which the first test expects to
	/// print the guard crush message.
	/// </summary>
	static readonly string[] DiveOnto = { "key down W", "wait 0.1", "key up W", "part" + Hero + " planet", "key down S", "wait 0.1", "key up S", "contact" + Hero + " planet" };

	// The open dialogue starts with first, play is slowed (or not), and after its phases are
	// continued the time scale is back to 1.
	void Read(string first, int phases, float scale = 0.1f)
	{
		Assert.StartsWith(first, Find("dialogue text").GetComponent<Text>().text);
		Assert.Equal(scale, Time.timeScale);
		for (int i = 0; i < phases; i++)
			Run("send \"dialogue manager\" OnContinueDialogue");
		Assert.Equal(1f, Time.timeScale);
	}

	/// <summary>
	/// A missing object counts as inactive, so the check fails both when the object is absent and
	/// when it is disabled.
	/// </summary>
	static bool Active(string name) { GameObject go = Find(name); return go != null && go.activeInHierarchy; }

	[Fact]
	public void MoveJumpAttackShieldGuardBreakEndThenLevelSelect()
	{
		Load("Level Tutorial");
		Run("wait 1.2");
		Read("Welcome", 3);
		Assert.False(Active("jump obstacle"));
		Run(MoveBothWays);
		Assert.True(Active("jump obstacle"));
		Read("Well done", 2);
		Run("contact \"jump start trigger\"" + Hero);
		Read("An obstacle", 1);
		Assert.False(Active("tutorial monster"));
		Run("key down W", "wait 0.1", "key up W", "contact \"jump end trigger\"" + Hero, "contact" + Hero + " planet");
		Assert.True(Active("tutorial monster") && Active("attack trigger"));
		Read("Nicely", 1);
		Run("contact \"attack trigger\"" + Hero);
		Read("Here it comes", 2);
		Run("set \"tutorial monster\" EnemyAI.isHit true", "contact heroHitBox \"tutorial monster hitbox\"", "wait 6");
		Assert.False(Active("tutorial monster"));
		Assert.True(Active("shield monster"));
		Read("It's down", 1);
		Run("set \"shield monster\" EnemyAI.isHit true", "contact heroHitBox \"shield monster hitbox\"", "wait 1");
		Read("Its shield", 2);
		Run(DiveOnto);
		Assert.Contains("GUARD CRUSH!", Printed);
		Read("Guard crushed", 1);
		Run("wait 8");
		// The victory dialogue is expected to leave the time scale at 1 rather than slowing play.
		Read("Victory", 2, 1f);
		Run("wait 2.2");
		// The tutorial scene is still loaded 2.2 s later, and only switches after a further 0.5 s.
		Assert.Equal("Level Tutorial", Application.loadedLevelName);
		Run("wait 0.5");
		Assert.Equal("Level Select", Application.loadedLevelName);
	}

	[Fact]
	public void EachStepOpensOnce()
	{
		Load("Level Tutorial");
		int opened = 0;
		Dialoguer.events.onStarted += () => opened++;
		Run("wait 1.2");
		Read("Welcome", 3);
		Run(MoveBothWays);
		Run(MoveBothWays);
		// The Welcome and Well done dialogues are counted once each, even though the movement is
		// done twice.
		Assert.Equal(2, opened);
		Read("Well done", 2);
		foreach (string trigger in new[] { "jump start trigger", "jump end trigger", "jump start trigger", "jump end trigger" })
			Run("contact \"" + trigger + "\"" + Hero, "part \"" + trigger + "\"" + Hero, "send \"dialogue manager\" OnContinueDialogue");
		// Each trigger is passed twice but opens only one dialogue, so 2 + 2 = 4.
		Assert.Equal(4, opened);
		Run("send \"tutorial monster\" OnMonsterDeath", "send \"tutorial monster\" OnMonsterDeath");
		// The second death message adds nothing, so the count reaches only 5.
		Assert.Equal(5, opened);
		Read("It's down", 1);
		Run("set \"shield monster\" EnemyAI.isHit true", "contact heroHitBox \"shield monster hitbox\"", "wait 1", "send \"dialogue manager\" OnContinueDialogue", "send \"dialogue manager\" OnContinueDialogue", "wait 4");
		Assert.Equal(6, opened);
	}
}
