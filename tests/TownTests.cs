/*
 * Drives the Town scene to check the briefing and power-up tutorial dialogues, the NPC windows and
 * the quest life cycle. Go resolves a "name/child" path by finding the named object and then its
 * child transform, and Label and Active build on it. Log reads quest state from the player's
 * QuestProgressManager container. Kills reach quests either by playing Level 1 or by broadcasting
 * the quest events directly. Within a test the order matters, because accepting, killing and
 * claiming all update the log that later NPC presses show.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 13: the town map's tutorials, NPCs and quests.
public class TownTests : GameTest
{
	static GameObject Go(string path)
	{
		// Splits into at most two pieces, so the child part may hold further slashes for
		// Transform.Find.
		string[] parts = path.Split('/', 2);
		GameObject go = Find(parts[0]);
		// A name that isn't found yields null here.
		return parts.Length > 1 ? go.transform.Find(parts[1]).gameObject : go;
	}

	static string Label(string path)
	{
		return Go(path).GetComponent<UILabel>().text;
	}

	static bool Active(string path)
	{
		return Go(path).activeInHierarchy;
	}

	static QuestProgressContainer Log
	{
		get { return PlayerManager.use.mPlayer.GetComponent<QuestProgressManager>().qpc; }
	}

	void Continue(int times)
	{
		for (int i = 0; i < times; i++)
			Run("send \"dialogue manager\" OnContinueDialogue");
		// The wait after the continues lets the dialogue close or move on.
		Run("wait 1");
	}

	[Fact]
	public void BriefingPlaysOnceTwoSecondsInAndThePowerUpTutorialOnce()
	{
		Load("Town");
		// Nothing shows at 1.5 seconds but the briefing is up by 2.5, so it starts about two
		// seconds in.
		Run("wait 1.5");
		Assert.False(Active("dialogue box"));
		Run("wait 1");
		Assert.StartsWith("Welcome to town", Find("dialogue text").GetComponent<Text>().text);
		// Four continues finish the briefing.
		Continue(4);
		Assert.False(Active("dialogue box"));
		Assert.False(Active("tutorialOverlay"));
		Run("send MapTutorial OnStartPowerUpTutorialPressed", "wait 0.5");
		Assert.StartsWith("This is where", Find("dialogue text").GetComponent<Text>().text);
		Continue(3);
		// A second press of the power-up tutorial shows nothing.
		Run("send MapTutorial OnStartPowerUpTutorialPressed", "wait 0.5");
		Assert.False(Active("dialogue box"));
		// Reloading the town replays neither the briefing nor the overlay.
		Load("Town");
		Run("wait 3");
		Assert.False(Active("dialogue box"));
		Assert.False(Active("tutorialOverlay"));
	}

	[Fact]
	public void NpcsShowTheirIconAndQuestListOrAGreeting()
	{
		Load("Town");
		Run("wait 0.1");
		// Only the first NPC has a quest to offer, so only it shows the icon.
		Assert.True(Active("NPC 1/questIcon"));
		Assert.False(Active("NPC 2/questIcon"));
		Run("send \"NPC 1\" OnPress true");
		Assert.Equal("Anya Thundershield", Label("labelNpcName"));
		Assert.Equal("npc_sprite_anya", Go("spriteNpcPortrait").GetComponent<UISprite>().spriteName);
		Assert.Equal("Death Comes From On High", Label("questRow 1/labelQuestTitle"));
		// An empty status means the quest has not been accepted.
		Assert.Equal("", Label("questRow 1/labelQuestStatus"));
		Assert.False(Active("questRow 2"));
		Run("send \"NPC 2\" OnPress true");
		Assert.Equal("Sarah Kerrigan", Label("labelNpcName"));
		Assert.Equal("npc_sprite_sarah", Go("spriteNpcPortrait").GetComponent<UISprite>().spriteName);
		Assert.False(Active("groupQuestListing"));
		// An NPC without quests shows one of its greeting lines from the dialog container.
		Assert.Contains(Label("labelNpcDialog"), new NPCDialogContainer().npc_list[1].dialog);
	}

	[Fact]
	public void AQuestIsAcceptedKilledInAStageCompletedAndPaid()
	{
		Load("Town");
		Run("wait 0.1", "send \"NPC 1\" OnPress true", "send \"questRow 1\" OnClick");
		Assert.Equal("Death Comes From On High", Label("labelDetailTitle"));
		Assert.Equal("Reward(s): 200 EXP ", Label("labelDetailRewards"));
		Assert.True(Active("btnAccept") && Active("btnDecline") && !Active("btnComplete"));
		// Declining returns to the list and adds nothing to the log.
		Run("send NPCDialogWindow onNpcDialogDetailsDeclined");
		Assert.True(Active("groupQuestListing") && !Active("groupQuestDetails"));
		Assert.Empty(Log.questProgress);
		// Pressing the NPC again refreshes the list to show the accepted status.
		Run("send \"questRow 1\" OnClick", "send NPCDialogWindow onConfirmAcceptQuest", "send \"NPC 1\" OnPress true");
		Assert.Equal("[In Progress]", Label("questRow 1/labelQuestStatus"));

		Load("Level 1");
		// Killing Level 1's first group is enough to complete the quest.
		Run("wait 0.5", "send \"enemy 1(Clone)\" OnApplyDamageToHitPoints 999.5", "send \"enemy 2(Clone)\" OnApplyDamageToHitPoints 999.5", "wait 0.5");
		Load("Town");
		Run("wait 0.1", "send \"NPC 1\" OnPress true");
		Assert.Equal("[Completed]", Label("questRow 1/labelQuestStatus"));
		Run("send \"questRow 1\" OnClick");
		Assert.True(Active("btnComplete") && !Active("btnAccept"));
		WarriorScript hero = PlayerManager.use.mPlayer.GetComponent<WarriorScript>();
		int exp = hero.exp;
		// Completing twice pays only once, so exp rises by exactly 200.
		Run("send NPCDialogWindow onCompleteQuest", "send NPCDialogWindow onCompleteQuest");
		Assert.Equal(exp + 200, hero.exp);
		Assert.Contains("Got 200 EXP.", Printed);
		Assert.True(Log.questProgress[0].isClaimedReward);
		Run("send \"NPC 1\" OnPress true");
		// With its only quest claimed, the NPC falls back to its greeting.
		Assert.True(Active("groupNpcDialog") && !Active("groupQuestListing"));
	}

	[Fact]
	public void QuestsNeedTheirLevelAndTheirPrerequisiteClaimed()
	{
		Load("Town");
		// Quest 1 is done and claimed and the player is at level 3; the follow-up quest needs
		// level 4.
		Log.questProgress.Add(new QuestProgressVO { quest_id = 1, is_completed = true, isClaimedReward = true });
		SevenPlayerStats stats = PlayerManager.use.mSevenPlayer.playerStats;
		stats.playerLevel = 3;
		Run("wait 0.1");
		Assert.False(Active("NPC 1/questIcon"));
		Run("send \"NPC 1\" OnPress true");
		Assert.True(Active("groupNpcDialog"));
		stats.playerLevel = 4;
		Run("send \"NPC 1\" OnPress true");
		Assert.Equal("Pig Slaughter Part 2", Label("questRow 1/labelQuestTitle"));
		stats.playerLevel = 6;
		Run("send \"NPC 2\" OnPress true");
		Assert.True(Active("groupNpcDialog"));
		// A completed but unclaimed quest 2 still blocks the next quest, and after claiming, level
		// 5 is not enough while level 6 is.
		Log.questProgress.Add(new QuestProgressVO { quest_id = 2, is_completed = true, isClaimedReward = false });
		Run("send \"NPC 2\" OnPress true");
		Assert.True(Active("groupNpcDialog"));
		Log.questProgress[1].isClaimedReward = true;
		stats.playerLevel = 5;
		Run("send \"NPC 2\" OnPress true");
		Assert.True(Active("groupNpcDialog"));
		stats.playerLevel = 6;
		Run("send \"NPC 2\" OnPress true");
		Assert.Equal("Find the Dragon", Label("questRow 1/labelQuestTitle"));
	}

	[Fact]
	public void KillsCountOnlyOnAcceptedUnfinishedQuestsUpToTheirQuantity()
	{
		Load("Town");
		List<int> quest1 = new List<int> { 1 };
		// A kill before the quest is in the log is ignored.
		Messenger.Broadcast(SevenConstants.eventQuestMonsterDeath, quest1);
		Assert.Empty(Log.questProgress);
		Messenger.Broadcast(SevenConstants.eventQuestAddToQuestLog, new QuestContainer().quest_list[0]);
		QuestProgressVO progress = Log.questProgress[0];
		// Kills of other monster ids don't count.
		Messenger.Broadcast(SevenConstants.eventQuestMonsterDeath, new List<int> { 2, 3 });
		Messenger.Broadcast(SevenConstants.eventQuestMonsterDeath, quest1);
		Assert.Equal(1, progress.collected_qty);
		Assert.False(progress.is_completed);
		// Two more kills stop the count at 2, which marks the quest completed.
		Messenger.Broadcast(SevenConstants.eventQuestMonsterDeath, quest1);
		Messenger.Broadcast(SevenConstants.eventQuestMonsterDeath, quest1);
		Assert.Equal(2, progress.collected_qty);
		Assert.True(progress.is_completed);
		// Reloading the town keeps the completion, so the log persists across scenes.
		Load("Town");
		Assert.True(Log.questProgress[0].is_completed);
	}
}
