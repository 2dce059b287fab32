/*
 * Checks the town's inventory grid and item window against a planted player save.
 * LoadTownWithItems writes two helmets and a sword as JSON to the selected save slot, then loads
 * the Town. Open sends a slot button its click and item handlers so the info window fills for that
 * item. The tests read labels, sprites and colours by object name, and change items through the
 * window's equip and destroy handlers.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using GameHost;
using Xunit;

// Job 14: the inventory item window.
public class InventoryTests : GameTest
{
	static UILabel Label(string name)
	{
		return Find(name).GetComponent<UILabel>();
	}

	static Equipment Item(string button)
	{
		// Returns the same Equipment instance the window edits, so changes can be checked on it
		// directly.
		return Find(button).GetComponent<InvItemHandler>().equipment;
	}

	// Two helmets and a sword in the player's save, written as PlayerManager reads it; then the Town.
	void LoadTownWithItems()
	{
		// Rarity 3 gives the yellow title, and the 4 at bonus index 5 becomes the "Crit: 4" line.
		Equipment sword = new Equipment { name = "Wooden Sword", spriteName = "sword", description = "Sword made of wood.",
			equipment_type = 1005, rarity = 3, min_damage = 5, max_damage = 10, bonus_stats = new int[] { 0, 0, 0, 0, 0, 4, 0 } };
		// List order sets the slots: the helmet with dodge 7 in slot 1, the other helmet in slot 2
		// and the sword in slot 3.
		SevenPlayer player = new SevenPlayer { playerItems = new List<Equipment> { Helmet(7), Helmet(0), sword } };
		// Written to the path of the currently selected slot, where PlayerManager reads it when
		// the Town loads.
		CommonUtils.savePlayerData(JsonConvert.SerializeObject(player),
			Path.Combine(Application.persistentDataPath, CommonUtils.getPlayerSaveDataBySaveSlotId(CommonUtils.DoLoadSelectedSlot())));
		Load("Town");
		// The short wait lets the grid fill from the save.
		Run("wait 0.1");
	}

	static Equipment Helmet(int dodge)
	{
		// The third defense bonus is the value shown on the Dodge line.
		return new Equipment { name = "Leather Helmet", spriteName = "helmet", equipment_type = 1001, rarity = 1, defense = 2,
			defense_bonus_attributes = new int[] { 0, 0, dodge } };
	}

	void Open(string button)
	{
		// Both handlers are sent, in this order, to open the window for that slot.
		Run("send \"" + button + "\" OnClick", "send \"" + button + "\" OnItemBtnClick");
	}

	string EquipLabel
	{
		get { return Find("btnEquip").transform.Find("Label").GetComponent<UILabel>().text; }
	}

	[Fact]
	public void TheGridShowsTheSavedItemsAndEachItemItsDetailsByTypeAndRarity()
	{
		LoadTownWithItems();
		Assert.Equal("Leather Helmet", Find("item slot 2").transform.Find("Label").GetComponent<UILabel>().text);
		Assert.Equal("sword", Find("item slot 3").GetComponent<UISprite>().spriteName);
		// Slots past the three saved items stay hidden.
		Assert.False(Find("item slot 4").activeSelf);

		Open("item slot 3");
		Assert.True(Find("InvInfoWindow").activeSelf);
		Assert.Equal("Wooden Sword", Label("labelItemTitle").text);
		// Rarity colours both the title and the item sprite: 3 is yellow and 1 is white.
		Assert.Equal(Color.yellow, Label("labelItemTitle").color);
		Assert.Equal(Color.yellow, Find("spriteItem").GetComponent<UISprite>().color);
		Assert.Equal("sword", Find("spriteItem").GetComponent<UISprite>().spriteName);
		Assert.Equal("Sword made of wood.", Label("labelItemDescription").text);
		// Type 1005 shows the attack group with the damage range and crit; type 1001 shows the
		// defense group.
		Assert.Equal("Damage: 5 - 10\nCrit: 4\n", Label("labelDamage").text);
		Assert.True(Find("groupAttack").activeSelf && !Find("groupDefense").activeSelf);
		Assert.Equal("EQUIP", EquipLabel);

		Open("item slot 1");
		Assert.Equal(Color.white, Label("labelItemTitle").color);
		Assert.Equal("Defense: 2\nDodge: 7\n", Label("labelDefense").text);
		Assert.True(Find("groupDefense").activeSelf && !Find("groupAttack").activeSelf);
	}

	[Fact]
	public void APlayerWithoutItemsSeesEverySlotHidden()
	{
		Load("Town");
		Run("wait 0.1");
		// With no saved items, every slot up to the scene's slot count is hidden.
		for (int i = 1; i <= TownScene.InventorySlots; i++)
			Assert.False(Find("item slot " + i).activeSelf);
	}

	[Fact]
	public void EquippingClearsItsTypeAndOnlyAnUnequippedItemIsDestroyed()
	{
		LoadTownWithItems();
		Equipment helmet = Item("item slot 1"), helmet2 = Item("item slot 2"), sword = Item("item slot 3");
		// The sword is marked equipped directly, to show that equipping a helmet leaves other
		// types alone.
		sword.isEquiped = true;
		Open("item slot 1");
		Run("send InvInfoWindow OnItemEquip");
		Assert.True(helmet.isEquiped);
		Assert.Equal("UNEQUIP", EquipLabel);
		Open("item slot 2");
		Assert.Equal("EQUIP", EquipLabel);
		Run("send InvInfoWindow OnItemEquip");
		// Equipping the second helmet unequips the first, since both share a type, but leaves the
		// sword equipped.
		Assert.True(helmet2.isEquiped && !helmet.isEquiped && sword.isEquiped);

		// Destroying an equipped item is refused, so it stays in the list and in its slot.
		Run("send InvInfoWindow OnItemDestroy");
		Assert.Contains(helmet2, PlayerManager.use.mSevenPlayer.playerItems);
		Assert.True(Find("item slot 2").activeSelf);
		// Equip on an equipped item unequips it, and the button reads EQUIP again.
		Run("send InvInfoWindow OnItemEquip");
		Assert.False(helmet2.isEquiped);
		Assert.Equal("EQUIP", EquipLabel);
		Run("send InvInfoWindow OnItemDestroy");
		Assert.DoesNotContain(helmet2, PlayerManager.use.mSevenPlayer.playerItems);
		Assert.False(Find("item slot 2").activeSelf);
	}
}
