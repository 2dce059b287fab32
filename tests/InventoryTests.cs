using UnityEngine;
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
		return Find(button).GetComponent<InvItemHandler>().equipment;
	}

	void Open(string button)
	{
		Run("send \"" + button + "\" OnClick", "send \"" + button + "\" OnItemBtnClick");
	}

	string EquipLabel
	{
		get { return Find("btnEquip").transform.Find("Label").GetComponent<UILabel>().text; }
	}

	[Fact]
	public void AnItemShowsItsDetailsByTypeAndRarity()
	{
		Load("Town");
		Run("wait 0.1");
		Item("item Wooden Sword 2").rarity = 3;
		Item("item Wooden Sword 2").bonus_stats[5] = 4;
		Open("item Wooden Sword 2");
		Assert.True(Find("InvInfoWindow").activeSelf);
		Assert.Equal("Wooden Sword", Label("labelItemTitle").text);
		Assert.Equal(Color.yellow, Label("labelItemTitle").color);
		Assert.Equal(Color.yellow, Find("spriteItem").GetComponent<UISprite>().color);
		Assert.Equal("sword", Find("spriteItem").GetComponent<UISprite>().spriteName);
		Assert.StartsWith("Sword made of wood", Label("labelItemDescription").text);
		Assert.Equal("Damage: 5 - 10\nCrit: 4\n", Label("labelDamage").text);
		Assert.True(Find("groupAttack").activeSelf && !Find("groupDefense").activeSelf);
		Assert.Equal("EQUIP", EquipLabel);

		Item("item Leather Helmet").defense_bonus_attributes[2] = 7;
		Open("item Leather Helmet");
		Assert.Equal(Color.white, Label("labelItemTitle").color);
		Assert.Equal("Defense: 2\nDodge: 7\n", Label("labelDefense").text);
		Assert.True(Find("groupDefense").activeSelf && !Find("groupAttack").activeSelf);
	}

	[Fact]
	public void EquippingClearsItsTypeAndOnlyAnUnequippedItemIsDestroyed()
	{
		Load("Town");
		Run("wait 0.1");
		Equipment helmet = Item("item Leather Helmet"), helmet2 = Item("item Leather Helmet 2"), sword = Item("item Wooden Sword");
		sword.isEquiped = true;
		Open("item Leather Helmet");
		Run("send InvInfoWindow OnItemEquip");
		Assert.True(helmet.isEquiped);
		Assert.Equal("UNEQUIP", EquipLabel);
		Open("item Leather Helmet 2");
		Assert.Equal("EQUIP", EquipLabel);
		Run("send InvInfoWindow OnItemEquip");
		Assert.True(helmet2.isEquiped && !helmet.isEquiped && sword.isEquiped);

		Run("send InvInfoWindow OnItemDestroy");
		Assert.Contains(helmet2, PlayerManager.use.mSevenPlayer.playerItems);
		Assert.True(Find("item Leather Helmet 2").activeSelf);
		Run("send InvInfoWindow OnItemEquip");
		Assert.False(helmet2.isEquiped);
		Assert.Equal("EQUIP", EquipLabel);
		Run("send InvInfoWindow OnItemDestroy");
		Assert.DoesNotContain(helmet2, PlayerManager.use.mSevenPlayer.playerItems);
		Assert.False(Find("item Leather Helmet 2").activeSelf);
	}
}
