/*
 * Covers the home menu, the settings toggles and the intro sequence, driven by commands sent to
 * HomeManager, GameSettingsManager and IntroManager. Saved reads a save back by decrypting the
 * string stored under the player save key and deserializing it as a PlayerModel. This lets a test
 * plant a save before Load, or inspect what a command wrote. The intro tests advance time in waits
 * and read the dialog label and sprites as they go.
 */
using System.Collections.Generic;
using MadLevelManager;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class HomeTests : GameTest
{
	/// <summary>
	/// Path and tag of the player save; Saved and the planted saves must both use it.
	/// </summary>
	const string Save = "_889arsvent32trl.dat?tag=" + SevenConstants.playerSaveKey;
	/// <summary>
	/// Advances the intro to its next caption unless the skip is still cooling down.
	/// </summary>
	const string Skip = "send IntroManager introSequenceSkipNextSequence";

	static PlayerModel Saved()
	{
		return JsonConvert.DeserializeObject<PlayerModel>(CommonUtils.Decrypt(ES2.Load<string>(Save)));
	}

	/// <summary>
	/// Whether the load button is enabled shows whether the menu found a readable save.
	/// </summary>
	static bool LoadEnabled { get { return Find("btnLoad").GetComponent<UIButton>().isEnabled; } }
	static string Caption { get { return Find("lblDialog").GetComponent<UILabel>().text; } }

	[Fact]
	public void NewGameWithoutASaveWritesTheStartingSaveResetsProgressAndOpensTheTutorial()
	{
		Load("Home");
		Assert.False(LoadEnabled);
		// A completed level and an unrelated preference are set so the test can check that a new
		// game wipes both.
		MadLevelProfile.SetCompleted("Level 1", true);
		PlayerPrefs.SetInt("other", 3);
		Run("send HomeManager startNewGame");
		PlayerModel m = Saved();
		// New-game starting values, in the order of the array on the right.
		Assert.Equal(new[] { 1, 1, 1, 100, 0, 0, 15, 5, 2, 0 }, new[] { m.weaponLevel, m.healthLevel, m.armorLevel,
			m.attackOrb, m.defenseOrb, m.healthOrb, m.energy, m.runes, m.healthPotion, m.equipped_weapon });
		Assert.Equal(new List<int> { 0 }, m.collected_weapons);
		Assert.False(MadLevelProfile.IsCompleted("Level 1"));
		// -1 is the fallback value, so the key was deleted and not merely reset.
		Assert.Equal(-1, PlayerPrefs.GetInt("other", -1));
		Run("wait 2");
		// The tutorial scene is only reached after the transition, hence the 2-second wait.
		Assert.Contains("[scene] Level Tutorial", Printed);
	}

	[Fact]
	public void WithASaveNewGameAsksBeforeOverwritingAndLoadGoesToLevelSelect()
	{
		// Plants an encrypted save holding only attackOrb 7, so every other field takes its
		// default.
		ES2.Save(CommonUtils.Encrypt("{\"attackOrb\":7}"), Save);
		Load("Home");
		Assert.True(LoadEnabled);
		Run("send HomeManager startNewGame", "wait 2");
		// With a save present, startNewGame opens the overwrite dialog instead of starting, and
		// the save keeps 7 until the player confirms.
		Assert.True(Find("dialogOverwrite").activeSelf);
		Assert.Equal(7, Saved().attackOrb);
		Assert.DoesNotContain("[scene] Level Tutorial", Printed);
		Run("send HomeManager startNewGameOverwrite", "wait 2");
		Assert.Equal(100, Saved().attackOrb);
		Assert.Contains("[scene] Level Tutorial", Printed);
		// Each menu action starts from a freshly loaded home screen.
		Run("load Home", "send HomeManager loadGame", "wait 2");
		Assert.Contains("[scene] Level Select", Printed);
		Run("load Home", "send HomeManager ExitGame");
		// ExitGame only records a quit request in the engine.
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void ASaveThatDoesNotDecryptKeepsLoadDisabledAndNewGameDoesNotAsk()
	{
		// Loading this save logs an error, so the base class must not fail the test on it.
		errorsExpected = true;
		// Plain Base64 of a valid model is not in the encrypted form, so decryption fails on load.
		ES2.Save(System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new PlayerModel()))), Save);
		Load("Home");
		Assert.Contains("[error]", Printed);
		Assert.False(LoadEnabled);
		// loadGame does nothing with an unreadable save, and startNewGame treats it as no save, so
		// no overwrite dialog appears.
		Run("send HomeManager loadGame", "send HomeManager startNewGame", "wait 2");
		Assert.DoesNotContain("[scene] Level Select", Printed);
		Assert.Contains("[scene] Level Tutorial", Printed);
		Assert.Equal(100, Saved().attackOrb);
	}

	[Fact]
	public void SettingsAreSavedSoundOffMutesAndBothSurviveANewGame()
	{
		Load("Home");
		Assert.True(Find("toggleGraphics").GetComponent<UIToggle>().value && Find("toggleSound").GetComponent<UIToggle>().value);
		// Sound off sets the listener volume to 0.
		Run("send GameSettingsManager OnSoundToggleStateChange false", "send GameSettingsManager OnGraphicToggleStateChange false");
		Assert.Equal(0f, AudioListener.volume);
		// Reloading home after a new game shows whether the settings survived the progress reset.
		Run("send HomeManager startNewGame", "wait 2", "load Home");
		Assert.Equal(0, PlayerPrefs.GetInt(SevenConstants.SETTING_GRAPHIC_QUALITY_TOGGLE, 1));
		Assert.False(Find("toggleGraphics").GetComponent<UIToggle>().value || Find("toggleSound").GetComponent<UIToggle>().value);
		Assert.Equal(0f, AudioListener.volume);
		Run("send GameSettingsManager OnSoundToggleStateChange true");
		Assert.Equal(1f, AudioListener.volume);
		// The fallback is 0, so a result of 1 proves the sound setting was written.
		Assert.Equal(1, PlayerPrefs.GetInt(SevenConstants.SETTING_AUDIO_TOGGLE, 0));
	}

	[Fact]
	public void IntroShowsEachCaptionFadedInOneIntervalApartWithThePictureThenFadesToTheTown()
	{
		Load("Intro");
		List<string> seen = new List<string>();
		List<float> times = new List<float>();
		Dictionary<string, float> alpha = new Dictionary<string, float>();
		bool black = false;
		// Samples every half second until the intro manager is gone, which happens once the scene
		// changes.
		while (Find("IntroManager") != null)
		{
			// A caption is recorded only when it differs from the last one, together with the time
			// it first appeared.
			if (seen.Count == 0 || seen[seen.Count - 1] != Caption)
			{
				seen.Add(Caption);
				times.Add(Time.time);
				// The fifth caption is shown with the map picture.
				if (seen.Count == 5)
					Assert.Equal("map2", Find("spriteDialogImage").GetComponent<UISprite>().spriteName);
			}
			// Keeps the highest alpha seen for each caption, so every caption must fully fade in
			// at some sample.
			alpha[Caption] = Mathf.Max(alpha.GetValueOrDefault(Caption), Find("lblDialog").GetComponent<UILabel>().alpha);
			black |= Find("spriteFadeToBlack").activeSelf;
			Run("wait 0.5");
		}
		Assert.Equal(8, seen.Count);
		Assert.StartsWith("Svenia", seen[0]);
		Assert.StartsWith("[FFFFFF]The invasion", seen[4]);
		for (int i = 1; i < 8; i++)
			Assert.InRange(times[i] - times[i - 1], 8.5f, 9.5f);
		Assert.All(alpha.Values, a => Assert.True(a > 0.99f));
		Assert.True(black);
		Assert.Contains("[scene] Town", Printed);
	}

	[Fact]
	public void IntroSkipAdvancesAtOnceIsBlockedForItsCooldownAndStillEndsInTown()
	{
		Load("Intro");
		// A skip after 2 seconds moves straight to the second caption.
		Run("wait 2", Skip);
		Assert.StartsWith("The exceeding", Caption);
		// A skip right after another and one 2.9 seconds later are both ignored; the extra 0.2
		// below passes the cooldown.
		Run(Skip, "wait 2.9", Skip);
		Assert.StartsWith("The exceeding", Caption);
		Run("wait 0.2", Skip, "wait 3", Skip, "wait 3", Skip);
		Assert.StartsWith("[FFFFFF]The invasion", Caption);
		Assert.True(Find("spriteDialogImage").activeSelf);
		Run("wait 3", Skip, "wait 3", Skip, "wait 3", Skip, "wait 3", Skip);
		Assert.StartsWith("When all hope", Caption);
		// After the last caption the town has not loaded 8 seconds later, but it has by 12.
		Run("wait 8");
		Assert.DoesNotContain("[scene] Town", Printed);
		Run("wait 4");
		Assert.Contains("[scene] Town", Printed);
	}
}
