/// <summary>
/// The game's dialogues: one value per "[Name]" in the dialogue data (Data/dialogues.txt),
/// numbered in the order the data lists them.
/// </summary>
public enum DialoguerDialogues
{
	NewGameBriefing = 0,
	UpgradeTutorial = 1,
	Tutorial1 = 2,
	Tutorial1Complete = 3,
	TutorialPhase2 = 4,
	TutorialPhase2Compelte = 5,
	TutorialPhase3 = 6,
	TutorialPhase3Complete = 7,
	TutorialPhase4 = 8,
	TutorialPhase4Complete = 9,
	TutorialEnd = 10
}
