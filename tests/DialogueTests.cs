/*
 * The dialogue box and scene transitions are driven by sending OnContinueDialogue to the dialogue
 * manager (a trailing number picks a choice), and then checking the box's texts, which objects are
 * active, and Time.timeScale. The second test checks that a dialogue started after reloading a
 * scene reaches only the live box, not one kept from before. The last test checks that scene
 * transitions reveal, cover and load even when started with the game slowed, paused or without an
 * overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DialogueTests : GameTest
{
	const string Cont = "send \"dialogue manager\" OnContinueDialogue";

	static string Text(string name) { return Find(name).GetComponent<Text>().text; }

	[Fact]
	public void BoxShowsTextsAndChoicesThenClosesAndRunsTheCallback()
	{
		Load("Level Tutorial");
		Run("wait 4");
		Assert.True(Find("dialogue box").activeSelf);
		Assert.Equal(1f, Find("dialogue overlay").GetComponent<Image>().color.a, 2);
		Assert.Equal(155f, Find("dialogue avatar").transform.localPosition.x, 1);
		Assert.StartsWith("Welcome", Text("dialogue text"));
		Assert.False(Find("dialogue choice 1").activeSelf);

		Run(Cont);
		Assert.StartsWith("Hold the left", Text("dialogue text"));
		Assert.Equal("Got it", Text("dialogue choice 1 label"));
		Assert.Equal("Say that again", Text("dialogue choice 2 label"));
		Assert.True(Find("dialogue choice 2").activeSelf);
		Assert.False(Find("dialogue choice 3").activeSelf);

		// Choices are counted from 0, so 1 is "Say that again", which goes back to "Welcome".
		Run(Cont + " 1");
		Assert.StartsWith("Welcome", Text("dialogue text"));
		Assert.False(Find("dialogue choice 2").activeSelf);
		Run(Cont, Cont + " 0");
		Assert.StartsWith("Walk both ways", Text("dialogue text"));
		// Time is slowed to 0.1 while this line waits, and the next Continue restores it to 1.
		Assert.Equal(0.1f, Time.timeScale);

		Run(Cont);
		Assert.Equal(1f, Time.timeScale);
		Run("wait 1");
		Assert.False(Find("dialogue box").activeSelf);
		Assert.False(Find("dialogue overlay").activeSelf);
		Assert.False(Find("dialogue avatar").activeSelf);
	}

	[Fact]
	public void AfterASceneChangeADialogueReachesOnlyTheLiveBoxAndAnEndingChoiceClosesIt()
	{
		Load("Level Tutorial");
		GameObject oldBox = Find("dialogue box");
		Load("Level Select");
		Load("Level Tutorial");
		Run("wait 1.2");
		Assert.True(Find("dialogue box").activeSelf);
		// The box from the first Load was deactivated when the scene changed.
		Assert.False(oldBox.activeSelf);
		// Choosing 0 at the last line ends the dialogue, and the box closes within 1 s.
		Run(Cont, Cont + " 0", Cont + " 0", "wait 1");
		Assert.False(Find("dialogue box").activeSelf);
	}

	[Fact]
	public void TransitionsRevealCoverAndRunTheCallback()
	{
		Load("Home");
		Time.timeScale = 0.5f;
		Run("wait 4");
		// The reveal resets the 0.5 time scale set before it ran.
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Find("imgTransitionOverlay").activeSelf);

		Run("send HomeManager startNewGame", "wait 1");
		// After 1 s the overlay is fully opaque and the scene has not yet changed; it changes
		// about 0.5 s later.
		Assert.Equal("Home", Application.loadedLevelName);
		Assert.Equal(1f, Find("imgTransitionOverlay").GetComponent<Image>().color.a);
		Run("wait 0.5");
		Assert.Equal("Level Tutorial", Application.loadedLevelName);

		Load("Home");
		Run("set TransitionManager TransitionManager.ImageOverlay null", "send HomeManager startNewGameOverwrite");
		// With no overlay to fade, the new scene loads at once.
		Assert.Equal("Level Tutorial", Application.loadedLevelName);

		// A scene entered with the game paused still reveals itself and runs.
		Run("send \"level manager\" PauseGame");
		Load("Level 1");
		Run("wait 4");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Find("imgTransitionOverlay").activeSelf);
	}
}
