/*
 * Drives Level 1 through text commands to check the game-over flow, pausing, the energy cost of
 * moving to the next level and the double-reward ad. Each test loads a scene and feeds commands
 * through Run. It then inspects live objects by name and reads the persisted player model through
 * StageTests.Saved. The first test dies, restarts, then dies and restarts again, so its steps must
 * stay in this order.
 */
using UnityEngine;
using Xunit;

public class GameOverTests : GameTest
{
	/// <summary>
	/// Points enemy 3 at the hero, drops the hero to 1 hitpoint, then sends applyDamageToTargets
	/// six times. Enemy 3 only exists once the first group is dead and the wait has let it spawn.
	/// </summary>
	static readonly string[] Die = { "set \"enemy 3(Clone)\" EnemyAI.playerTarget \"hero(Clone)\"", "set \"hero(Clone)\" WarriorScript.hitpoints 1",
		"send \"enemy 3(Clone)\" applyDamageToTargets 50", "send \"enemy 3(Clone)\" applyDamageToTargets 50", "send \"enemy 3(Clone)\" applyDamageToTargets 50",
		"send \"enemy 3(Clone)\" applyDamageToTargets 50", "send \"enemy 3(Clone)\" applyDamageToTargets 50", "send \"enemy 3(Clone)\" applyDamageToTargets 50" };

	/// <summary>
	/// A missing object counts as inactive, and activeInHierarchy is also false when a parent is
	/// hidden.
	/// </summary>
	static bool Active(string name)
	{
		GameObject go = Find(name);
		return go != null && go.activeInHierarchy;
	}

	[Fact]
	public void DeathBanksTheTreasureAndTwoRunesReviveOnlyOnce()
	{
		Load("Level 1");
		// Killing the first group and waiting 3 seconds spawns enemy 3, so the Die script has an
		// attacker.
		Run("wait 1", StageTests.Kill("enemy 1"), StageTests.Kill("enemy 2"), "wait 3");
		Run(Die);
		Assert.True(Active("game over"));
		PlayerModel saved = StageTests.Saved();
		// Treasure collected before dying is saved even though the stage was not cleared.
		Assert.Equal(new[] { 105, 5, 0 }, new[] { saved.attackOrb, saved.defenseOrb, saved.healthOrb });
		// The 0.1-second wait gives the restart a frame to reset the hero, the health bar and the
		// dialogs.
		Run("send \"level manager\" RestartLevel", "wait 0.1");
		Assert.False(Active("game over") || Active("btnRestart"));
		// A revive restores 100 hitpoints and a full health bar fill of 1.
		Assert.Equal(100, PlayerManager.use.mPlayer.GetComponent<WarriorScript>().hitpoints);
		Assert.Equal(1f, PlayerManager.use.uis.fillAmount);
		// After the first restart the save holds 3 runes.
		Assert.Equal(3, StageTests.Saved().runes);
		Run(Die);
		saved = StageTests.Saved();
		// The second death banks nothing new, so the totals are unchanged.
		Assert.Equal(new[] { 105, 5, 0 }, new[] { saved.attackOrb, saved.defenseOrb, saved.healthOrb });
		Run("send \"level manager\" RestartLevel", "wait 0.1");
		// This time the restart is refused: the game over screen stays, the runes stay at 3 and
		// the error sound plays.
		Assert.True(Active("game over"));
		Assert.Equal(3, StageTests.Saved().runes);
		Assert.Contains("[sound] error", Printed);
	}

	[Fact]
	public void PauseFreezesTimeAndGesturesAndLevelSelectUnpauses()
	{
		Load("Level 1");
		// Only the load frame has run, so Time.time sits at one 0.02 step and the paused second
		// adds nothing.
		Run("send \"level manager\" PauseGame", "wait 1");
		Assert.True(GameManager.instance.isGamePaused);
		Assert.Equal(0.02f, Time.time, 3);
		Run("send \"level manager\" ResumeGame", "wait 1");
		// Resuming adds exactly the one waited second.
		Assert.Equal(1.02f, Time.time, 3);
		// ReturnToLevelSelect is sent while paused, yet timeScale ends at 1.
		Run("send \"level manager\" PauseGame", "send \"level manager\" ReturnToLevelSelect", "wait 3");
		Assert.Equal("Level Select", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		// Moving on to the next level unpauses too, so its transition runs.
		Load("Level 1");
		Run("send \"level manager\" PauseGame", "send \"level manager\" NextLevel", "wait 3");
		Assert.Equal("Level 2", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void NextLevelCostsEnergyAndAnEmptyTankIsRefilledByRunesOrVideo()
	{
		Load("Level 1");
		// Leaving Level 1 takes the energy to 14.
		Run("send \"level manager\" NextLevel", "wait 3");
		Assert.Equal("Level 2", Application.loadedLevelName);
		Assert.Equal(14, StageTests.Saved().energy);
		// Only the in-memory tank is emptied, which makes the next NextLevel stop at the depleted
		// dialog.
		PlayerManager.use.playerData.energy = 0;
		Run("send \"level manager\" NextLevel");
		Assert.True(Active("energy depleted dialog"));
		Assert.Equal(0, PlayerManager.use.playerData.energy);
		Run("send \"energy manager\" RestoreEnergyByRunes");
		Assert.True(Active("energy restored dialog"));
		// Runes pay for the refill: they drop to 4 and the energy returns to 15.
		Assert.Equal((4, 15), (StageTests.Saved().runes, StageTests.Saved().energy));
		PlayerManager.use.playerData.runes = 0;
		PlayerManager.use.playerData.energy = 0;
		// With no runes the refill is refused, the energy stays 0 and the error sound plays.
		Run("send \"energy manager\" RestoreEnergyByRunes");
		Assert.Equal(0, PlayerManager.use.playerData.energy);
		Assert.Contains("[sound] error", Printed);
		// The video ad path needs no runes and refills the tank to 15.
		Run("send \"energy manager\" RestoreEnergyByVideoAds");
		Assert.Equal(15, StageTests.Saved().energy);
	}

	[Fact]
	public void TheDoubleRewardAdDoublesTheShownTotalsAndSavesTheExtraOnce()
	{
		Load("Level 1");
		Run(StageTests.Waves);
		// The 6-second wait lets the stage-clear screen appear before the ad; the second wait lets
		// the doubled totals show.
		Run(StageTests.Kill("boss"), "wait 6", "send \"ads manager\" ShowDoubleRewardAd", "wait 3");
		Assert.Equal("x16", Find("defense orbs").GetComponent<UILabel>().text);
		// The double label shows the base count, an arrow and the doubled count inside a colour
		// tag.
		Assert.Equal("x8 -> [FF8000]16", Find("double health orbs").GetComponent<UILabel>().text);
		PlayerModel saved = StageTests.Saved();
		// Compared with a plain clear (108, 8, 8 in StageTests), each total gains the stage's 8
		// once more.
		Assert.Equal(new[] { 116, 16, 16 }, new[] { saved.attackOrb, saved.defenseOrb, saved.healthOrb });
	}
}
