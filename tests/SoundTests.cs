/*
 * Checks which button and sound-manager commands print a sound line, with sound on and off. It
 * also checks how DSPlaySound's trigger, its own enabled flag and the button's enabled state gate
 * each sound.
 */
using UnityEngine;
using Xunit;

// Job 16: button sounds.
public class SoundTests : GameTest
{
	// The sounds the commands play, one per line.
	string Sounds(params string[] commands)
	{
		// Only output printed after this point is searched, so earlier sounds are ignored.
		int from = Printed.Length;
		Run(commands);
		// Keeps only the lines starting with [sound], joins them with spaces and strips carriage
		// returns so the result compares against one string.
		return string.Join(" ", System.Array.FindAll(Printed.Substring(from).Split('\n'), l => l.StartsWith("[sound]"))).Replace("\r", "");
	}

	[Fact]
	public void ButtonsClickErrorAndPowerUpPlayUnlessSoundIsOff()
	{
		Load("Home");
		// With no save the load button is disabled, so its click plays nothing.
		Assert.Equal("", Sounds("send btnLoad OnClick"));
		Assert.Equal("[sound] click", Sounds("send btnNewGame OnClick"));
		Assert.Equal("[sound] click [sound] error [sound] powerup",
			Sounds("send SoundManager PlayButtonClick", "send SoundManager PlayButtonErrorClick", "send SoundManager PlayPoperUpClick"));
		// With sound off every call is silent, the error and power-up sounds included.
		Assert.Equal("", Sounds("send GameSettingsManager OnSoundToggleStateChange false",
			"send btnNewGame OnClick", "send SoundManager PlayPoperUpClick", "send SoundManager PlayButtonErrorClick"));
		Assert.Equal("[sound] click", Sounds("send GameSettingsManager OnSoundToggleStateChange true", "send btnNewGame OnClick"));
	}

	[Fact]
	public void DSPlaySoundPlaysOnItsOwnTriggerOnlyWhileItAndItsButtonAreEnabled()
	{
		Load("Home");
		// The default trigger is a click, so pressing and hovering play nothing.
		Assert.Equal("", Sounds("send btnNewGame OnPress true", "send btnNewGame OnHover true"));
		// With OnPress, the two presses play a single click, and the release and click play
		// nothing.
		Assert.Equal("[sound] click", Sounds("set btnNewGame DSPlaySound.trigger OnPress", "send btnNewGame OnPress true",
			"send btnNewGame OnPress true", "send btnNewGame OnPress false", "send btnNewGame OnClick"));
		Assert.Equal("[sound] error", Sounds("set btnNewGame DSPlaySound.trigger OnRelease", "set btnNewGame DSPlaySound.type ButtonErrorClick",
			"send btnNewGame OnPress true", "send btnNewGame OnPress false"));
		Assert.Equal("[sound] error", Sounds("set btnNewGame DSPlaySound.trigger OnMouseOver", "send btnNewGame OnHover true",
			"send btnNewGame OnHover true", "send btnNewGame OnHover false"));
		Assert.Equal("[sound] error", Sounds("set btnNewGame DSPlaySound.trigger OnMouseOut", "send btnNewGame OnHover true", "send btnNewGame OnHover false"));
		// Either a disabled button or a disabled DSPlaySound silences the click.
		Assert.Equal("", Sounds("set btnNewGame DSPlaySound.trigger OnClick", "set btnNewGame UIButton.isEnabled false", "send btnNewGame OnClick",
			"set btnNewGame UIButton.isEnabled true", "set btnNewGame DSPlaySound.enabled false", "send btnNewGame OnClick"));
		Assert.Equal("[sound] click", Sounds("send btnExit OnClick"));

		GameObject button = Find("btnExit");
		Run("set btnExit DSPlaySound.trigger OnDisable");
		int from = Printed.Length;
		// OnDisable and OnEnable triggers fire when the object itself is hidden or shown.
		button.SetActive(false);
		Assert.Contains("[sound] click", Printed.Substring(from));
		Run("set btnExit DSPlaySound.trigger OnEnable");
		from = Printed.Length;
		button.SetActive(true);
		Assert.Contains("[sound] click", Printed.Substring(from));
	}
}
