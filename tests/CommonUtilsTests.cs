/*
 * CommonUtils's static helpers are exercised without loading a scene. The checks cover how player
 * stats are derived from the five base stats and from equipped items, how save data is encrypted
 * and kept apart per slot, how ES2 entries are saved, loaded and deleted, how XML containers are
 * written, and how Clone copies items. Save files go under dataPath from the GameTest base.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using UnityEngine;
using Xunit;

public class CommonUtilsTests : GameTest
{
	/// <summary>
	/// These keys are in the same order as the fields in Derived, so Array.ConvertAll can compare
	/// dictionary values with the derived fields position by position.
	/// </summary>
	static readonly string[] Keys = { "damage", "hp", "block", "defense", "hit", "dodge", "atkspd", "skilldamagebonus", "skillcooldownbonus", "crit", "luckydodge" };

	static int[] Derived(SevenPlayerStats s)
	{
		return new[] { s.PLAYER_DAMAGE, s.playerHitPoints, s.BLOCK_RATING, s.PLAYER_DEF, s.HIT_RATING, s.DODGE_RATING,
			s.ATTACK_SPEED, s.SKILL_BONUS_DAMAGE, s.SKILL_BONUS_COOLDOWN, s.CRIT_RATING, s.LUCKY_DODGE_RATING };
	}

	/// <summary>
	/// This helper builds a stats object from the five base values of a dictionary and runs it
	/// through the object overload of getCalculatedPlayerStats.
	/// </summary>
	static SevenPlayerStats Stats(Dictionary<string, int> d)
	{
		return CommonUtils.getCalculatedPlayerStats(new SevenPlayerStats { STAT_STR = d["str"], STAT_VIT = d["vit"], STAT_DEX = d["dex"], STAT_INT = d["int"], STAT_LUK = d["luk"] });
	}

	[Fact]
	public void NewPlayerStatsAreFilledAndBothOverloadsDeriveTheSameNumbers()
	{
		Dictionary<string, int> d = new Dictionary<string, int>();
		CommonUtils.createNewPlayer(d);
		// These are the derived values for a freshly created player, in Keys order.
		Assert.Equal(new[] { 10, 100, 2, 2, 8, 3, 3, 4, 3, 7, 1 }, Derived(Stats(d)));
		d = new Dictionary<string, int> { { "str", 7 }, { "vit", 9 }, { "dex", 11 }, { "int", 13 } };
		CommonUtils.createNewPlayer(d);
		// A value already in the dictionary (str 7) is kept, while missing ones get defaults: luk
		// 5, level 1, exp 0.
		Assert.Equal(new[] { 7, 5, 1, 0 }, new[] { d["str"], d["luk"], d["level"], d["exp"] });
		// The dictionary overload writes its derived values into d under the names in Keys, and
		// these must match what the object overload derives.
		CommonUtils.getCalculatedPlayerStats(d);
		Assert.Equal(Array.ConvertAll(Keys, k => d[k]), Derived(Stats(d)));
		Assert.Equal(0, CommonUtils.getGenderByBool(true));
		UISprite sprite = new GameObject("s").AddComponent<UISprite>();
		CommonUtils.assignColorByRarity(sprite, 5);
		Assert.Equal(Color.magenta, sprite.color);
	}

	[Fact]
	public void EquippedArmourAndWeaponAddTheirDefenceDamageAndBonusStats()
	{
		SevenPlayer hero = new SevenPlayer { playerItems = new List<Equipment>() };
		hero.playerStats = Stats(new Dictionary<string, int> { { "str", 5 }, { "vit", 5 }, { "dex", 5 }, { "int", 5 }, { "luk", 5 } });
		hero.playerItems.Add(new Equipment { equipment_type = 1005, isEquiped = true, max_damage = 12, bonus_stats = new[] { 3, 0, 2, 0, 0, 4, 1 } });
		hero.playerItems.Add(new Equipment { equipment_type = 1002, isEquiped = true, defense = 4, defense_bonus_attributes = new[] { 2, 7, 1 } });
		hero.playerItems.Add(new Equipment { equipment_type = 1003, defense = 50 });
		hero.playerItems.Add(new Equipment { equipment_type = 1001, isEquiped = true, defense = 9 });
		SevenPlayerStats s = CommonUtils.applyEquipmentAttributes(hero);
		// damage 10+12+6, hp, block 2+2, defense 2+4, hit 8+1+1, dodge 3+1+1, atkspd 3+1, crit 7+1+4
		Assert.Equal(new[] { 28, 100, 4, 6, 10, 5, 4, 4, 3, 12, 1 }, Derived(s));
		// The weapon's bonus_stats add 3 to STAT_STR (5 to 8) and 2 to STAT_DEX (5 to 7), from
		// their positions 0 and 2.
		Assert.Equal(new[] { 8, 7 }, new[] { s.STAT_STR, s.STAT_DEX });
	}

	[Fact]
	public void SaveFilesAreEncryptedAndReadBackPerSlot()
	{
		string player = Path.Combine(dataPath, CommonUtils.getPlayerSaveDataBySaveSlotId(2));
		string stage = Path.Combine(dataPath, CommonUtils.getStageProgressFileBySaveSlotId(2));
		// Encrypting the same text twice gives different output, so two ciphertexts cannot be
		// compared to tell whether their plaintexts are equal.
		Assert.NotEqual(CommonUtils.Encrypt("x"), CommonUtils.Encrypt("x"));
		CommonUtils.savePlayerData("{\"hero\":2}", player);
		CommonUtils.saveStageProgress("{\"stage\":2}", stage);
		Assert.DoesNotContain("hero", File.ReadAllText(player));
		Assert.Equal("{\"hero\":2}", CommonUtils.loadPlayerData(player));
		Assert.Equal("{\"stage\":2}", CommonUtils.loadStageProgress(stage));
		// A slot with no file loads as null rather than throwing.
		Assert.Null(CommonUtils.loadPlayerData(Path.Combine(dataPath, CommonUtils.getPlayerSaveDataBySaveSlotId(3))));
		// Slot 9 maps to the same file name as slot 1.
		Assert.Equal(CommonUtils.getPlayerSaveDataBySaveSlotId(1), CommonUtils.getPlayerSaveDataBySaveSlotId(9));
		Assert.NotEqual(CommonUtils.getStageProgressFileBySaveSlotId(1), CommonUtils.getStageProgressFileBySaveSlotId(2));
	}

	[Fact]
	public void SaveFilesHoldingAnotherTypeOrCorruptDataAreRefused()
	{
		string path = Path.Combine(dataPath, "save.dat");
		// Each of these is written with BinaryFormatter in place of a real save, including a bare
		// string holding the same JSON, and each must make the load throw.
		foreach (object other in new object[] { new SevenPlayerStats(), new List<string> { "x" }, 5, "{\"hero\":2}" })
		{
			using (Stream s = File.Open(path, FileMode.Create))
				new BinaryFormatter().Serialize(s, other);
			Assert.ThrowsAny<Exception>(() => CommonUtils.loadPlayerData(path));
		}
		// Eight arbitrary bytes are not a readable save either.
		File.WriteAllBytes(path, new byte[] { 0, 1, 2, 3, 4, 5, 6, 7 });
		Assert.ThrowsAny<Exception>(() => CommonUtils.loadStageProgress(path));
	}

	[Fact]
	public void Es2EntriesOfASlotSaveLoadAndAreDeleted()
	{
		string slot = CommonUtils.getSaveNameBySlotID(2);
		Assert.Null(CommonUtils.DoLoadPlayerName(slot));
		// -1 means no slot has been selected.
		Assert.Equal(-1, CommonUtils.DoLoadSelectedSlot());
		CommonUtils.DoSavePlayerName("Ayla", slot);
		CommonUtils.SavePlayerClass(new Dictionary<string, int> { { "job", 2 } }, slot);
		CommonUtils.DoSavePlayerStats(new Dictionary<string, int> { { "str", 9 } }, slot);
		CommonUtils.DoSavePlayerSkills(new[] { 1, 2 }, slot);
		CommonUtils.DoSaveSelectedSlot(2);
		Assert.Equal("Ayla", CommonUtils.DoLoadPlayerName(slot));
		// Entries are kept per slot, so slot 1 still has no name.
		Assert.Null(CommonUtils.DoLoadPlayerName(CommonUtils.getSaveNameBySlotID(1)));
		Assert.Equal(2, CommonUtils.LoadPlayerClass(slot)["job"]);
		Assert.Equal(9, CommonUtils.LoadPlayerStats(slot)["str"]);
		Assert.Equal(new[] { 1, 2 }, CommonUtils.LoadPlayerSkills(slot));
		Assert.Equal(2, CommonUtils.DoLoadSelectedSlot());
		// doDeleteSave takes no slot, yet it clears slot 2's entries and the selected slot.
		CommonUtils.doDeleteSave();
		Assert.Null(CommonUtils.LoadPlayerClass(slot));
		Assert.Null(CommonUtils.LoadPlayerStats(slot));
		Assert.Null(CommonUtils.LoadPlayerSkills(slot));
		Assert.Equal(-1, CommonUtils.DoLoadSelectedSlot());
	}

	[Fact]
	public void ContainerSavesEncryptTheirXmlAndCloneIsIndependent()
	{
		EquipmentContainer ec = new EquipmentContainer();
		ec.equipments.Add(new Equipment { name = "Sword", bonus_stats = new[] { 3 } });
		CommonUtils.SaveEquipments(ec, dataPath, 2);
		XmlDocument doc = new XmlDocument();
		doc.Load(Path.Combine(dataPath, CommonUtils.getEquipmentXmlFileBySaveSlotId(2)));
		Assert.DoesNotContain("Sword", doc.OuterXml);
		// The root element's text is the encrypted XML of the container, and decrypting it gives
		// back the serialized equipment.
		Assert.Contains("<name>Sword</name>", CommonUtils.Decrypt(doc.DocumentElement.InnerText));
		QuestProgressContainer qpc = new QuestProgressContainer();
		qpc.questProgress.Add(new QuestProgressVO { quest_id = 4, req_qty = 3 });
		CommonUtils.SaveQuestProgress(qpc, dataPath, 3);
		// QuestProgressContainer.Load reads the encrypted file back into objects.
		QuestProgressVO q = QuestProgressContainer.Load(Path.Combine(dataPath, CommonUtils.getQuestProgressXmlFileBySaveSlotId(3))).questProgress[0];
		Assert.Equal(new[] { 4, 3 }, new[] { q.quest_id, q.req_qty });
		// Each slot keeps its own quest log.
		Assert.False(File.Exists(Path.Combine(dataPath, CommonUtils.getQuestProgressXmlFileBySaveSlotId(1))));
		Equipment copy = CommonUtils.Clone(ec.equipments[0]);
		// Clone is a deep copy: changing the copy's array leaves the original's value at 3.
		copy.bonus_stats[0] = 9;
		Assert.Equal("Sword", copy.name);
		Assert.Equal(3, ec.equipments[0].bonus_stats[0]);
	}
}
