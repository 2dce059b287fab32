/*
 * Static helpers for hero stats, equipment bonuses, save slots, encryption, rarity colors and deep
 * copies. createNewPlayer fills in missing base stats, getCalculatedPlayerStats derives ratings
 * from the five primary stats, and applyEquipmentAttributes then adds equipped item bonuses on
 * top. A slot id from 1 to 3 picks a slot name and fixed file names. Text saves are encrypted and
 * then written with BinaryFormatter. Container XML is saved and then has its root content replaced
 * by ciphertext. Small values go into tagged entries of one shared ES2 file. Encrypt and Decrypt
 * form a pair through a fixed key and an IV prefix.
 */
using System.Collections.Generic;

using UnityEngine;
using System.IO;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Newtonsoft;


using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class CommonUtils {

	private const bool EnableDebugging = false;

	public CommonUtils ()
	{
	

	}
	
	
	/// <summary>
	/// Starting values for the eight base keys. These are the only keys GetOrDefault can supply;
	/// any other key makes its lookup throw KeyNotFoundException. The hp of 100 equals what
	/// getCalculatedPlayerStats derives from vit 5 (5 * 20).
	/// </summary>
	private static Dictionary<string, int> defaultPlayerStatValues = new Dictionary<string, int> {
		{"str",5},
		{"vit",5},
		{"dex",5},
		{"int",5},
		{"luk",5},
        {"exp",0},
		{"level",1},
		{"hp",100}
	};
	
	/// <summary>
	/// Makes sure each of the eight base keys exists, adding defaults only where a key is missing
	/// and leaving existing values as they are; the return values are discarded. The dictionary
	/// overload of getCalculatedPlayerStats indexes str, vit, dex, int and luk directly and throws
	/// if one is absent.
	/// </summary>
	public static void createNewPlayer (Dictionary<string, int> mHeroProfile)
	{
		// START COMMON PLAYER BASIC STAT VALUES
		// PRIMARY STATS
		// STRENGTH
		CommonUtils.GetOrDefault(mHeroProfile, "str");

		// VITALITY
		CommonUtils.GetOrDefault(mHeroProfile, "vit");

		// DEXTERITY
		CommonUtils.GetOrDefault(mHeroProfile, "dex");
		
		// INTELLECT
		CommonUtils.GetOrDefault(mHeroProfile, "int");

		// LUCK
		CommonUtils.GetOrDefault(mHeroProfile, "luk");

        // EXPERIENCE
        CommonUtils.GetOrDefault(mHeroProfile, "exp");

		// LEVEL
		CommonUtils.GetOrDefault(mHeroProfile, "level");

		// HP
		CommonUtils.GetOrDefault(mHeroProfile, "hp");
		// END COMMON PLAYER BASIC STAT VALUES		
	}
	
	/// <summary>
	/// Returns the stored value if the key is present. Otherwise it adds the default to the
	/// dictionary and returns it, so a later call finds the key; for example, a profile without
	/// "level" gets level 1 added. dict must be non-null.
	/// </summary>
	public static int GetOrDefault(Dictionary<string, int> dict, string key)
	{
	    int value = 0;

        if (!dict.TryGetValue(key, out value)) {
            value = CommonUtils.defaultPlayerStatValues[key];
            dict.Add(key, value);
        }

        return value;
	}
	
	/// <summary>
	/// Overwrites the derived keys, hp included, in place and returns the same dictionary; each
	/// formula rounds up with CeilToInt. With all primaries at 5: damage 10, hp 100, block
	/// ceil(1.25)=2, defense ceil(1.5)=2, hit 5+ceil(2.5)=8, dodge ceil(2.25)=3, atkspd 3,
	/// skilldamagebonus 1+3=4, skillcooldownbonus 1+2=3. Crit sums the unrounded strength and luck
	/// shares before one ceiling: 5+ceil(0.5+1.25)=7. luckydodge is ceil(0.5)=1.
	/// </summary>
	public static Dictionary<string, int> getCalculatedPlayerStats(Dictionary<string, int> heroStats) 
	{
		// DAMAGE
		heroStats["damage"] = Mathf.CeilToInt(heroStats["str"] * 2);
		
		// CRIT RATE
		float _strCRIT = heroStats["str"] * 0.1f;
		
		// HEALTH POINTS
		heroStats["hp"] = Mathf.CeilToInt(heroStats["vit"] * 20);
		
		// BLOCK -->
		heroStats["block"] = Mathf.CeilToInt(heroStats["vit"] * 0.25f);
		
		// DEFENSE-->
		heroStats["defense"] = Mathf.CeilToInt(heroStats["vit"] * 0.30f);
		
		// HIT RATING -->
		heroStats["hit"] = 5 + Mathf.CeilToInt(heroStats["dex"] * 0.50f);
		
		// DODGE RATING -->
		heroStats["dodge"] = Mathf.CeilToInt(heroStats["dex"] * 0.45f);
		
		// ATTACK SPEED RATE -->
		heroStats["atkspd"] = Mathf.CeilToInt(heroStats["dex"] * 0.50f);		
		
		// SKILL BONUS DAMAGE 
		heroStats["skilldamagebonus"] = 1 + Mathf.CeilToInt(heroStats["int"] * 0.50f);
		
		// SKILL COOLDOWN BONUS 
		heroStats["skillcooldownbonus"] = 1 + Mathf.CeilToInt(heroStats["int"] * 0.40f);
		
		// CRITICAL RATING -->
		heroStats["crit"] = 5 + Mathf.CeilToInt(_strCRIT + (heroStats["luk"] * 0.25f));	
		
		// LUCKY DOGE RATING	
		heroStats["luckydodge"] = Mathf.CeilToInt(heroStats["luk"] * 0.1f);
		
		
		return heroStats;		
	}
	
	/// <summary>
	/// Same formulas as the dictionary overload, written to the typed fields from STAT_STR through
	/// STAT_LUK. applyEquipmentAttributes reuses these per-point factors for weapon bonus stats.
	/// </summary>
	public static SevenPlayerStats getCalculatedPlayerStats(SevenPlayerStats heroStats) 
	{
		// DAMAGE
		heroStats.PLAYER_DAMAGE = Mathf.CeilToInt(heroStats.STAT_STR * 2);
		
		// CRIT RATE
		float _strCRIT = heroStats.STAT_STR * 0.1f;
		
		// HEALTH POINTS
		heroStats.playerHitPoints = Mathf.CeilToInt(heroStats.STAT_VIT * 20);
		
		// BLOCK -->
		heroStats.BLOCK_RATING = Mathf.CeilToInt(heroStats.STAT_VIT * 0.25f);
		
		// DEFENSE-->
		heroStats.PLAYER_DEF = Mathf.CeilToInt(heroStats.STAT_VIT * 0.30f);
		
		// HIT RATING -->
		heroStats.HIT_RATING = 5 + Mathf.CeilToInt(heroStats.STAT_DEX * 0.50f);
		
		// DODGE RATING -->
		heroStats.DODGE_RATING = Mathf.CeilToInt(heroStats.STAT_DEX * 0.45f);
		
		// ATTACK SPEED RATE -->
		heroStats.ATTACK_SPEED = Mathf.CeilToInt(heroStats.STAT_DEX * 0.50f);		
		
		// SKILL BONUS DAMAGE 
		heroStats.SKILL_BONUS_DAMAGE = 1 + Mathf.CeilToInt(heroStats.STAT_INT * 0.50f);
		
		// SKILL COOLDOWN BONUS 
		heroStats.SKILL_BONUS_COOLDOWN = 1 + Mathf.CeilToInt(heroStats.STAT_INT * 0.40f);
		
		// CRITICAL RATING -->
		heroStats.CRIT_RATING = 5 + Mathf.CeilToInt(_strCRIT + (heroStats.STAT_LUK * 0.25f));	
		
		// LUCKY DOGE RATING	
		heroStats.LUCKY_DODGE_RATING = Mathf.CeilToInt(heroStats.STAT_LUK * 0.1f);
		
		
		return heroStats;		
	}
	
	/// <summary>
	/// For each equipped item in playerItems, adds its contributions onto heroData.playerStats.
	/// Nothing is reset first, so the results build on whatever the stats hold at the time of the
	/// call. playerItems must be non-null.
	/// </summary>
	public static SevenPlayerStats applyEquipmentAttributes(SevenPlayer heroData) {
		
		SevenPlayerStats heroStats = heroData.playerStats;
		if(heroData.playerItems.Count > 0) {
			
			// Check equipment type
			for(int i = 0; i < heroData.playerItems.Count; i++) {
				if(heroData.playerItems[i].isEquiped) {
					switch(heroData.playerItems[i].equipment_type) {
					
						// ARMOR
                        case (int)EQUIPMENT_TYPE.ARMOR:
						// Armor, boots and shield share one branch: the item's defense is added to
						// PLAYER_DEF, then its flat defense bonuses apply.
						case (int)EQUIPMENT_TYPE.BOOTS:
                        case (int)EQUIPMENT_TYPE.SHIELD:

							heroStats.PLAYER_DEF = Mathf.CeilToInt(heroData.playerStats.PLAYER_DEF + heroData.playerItems[i].defense);
																
							// defense_bonus_attributes is positional: index 0 adds flat
							// BLOCK_RATING and index 2 adds flat DODGE_RATING. Values of zero or
							// less add nothing.
							if(heroData.playerItems[i].defense_bonus_attributes != null) {
								for(int x = 0; x < heroData.playerItems[i].defense_bonus_attributes.Length; x++) {
									int _bonusVal = heroData.playerItems[i].defense_bonus_attributes[x];
									if(_bonusVal > 0) {
										switch(x) {
											case 0:
												heroStats.BLOCK_RATING += _bonusVal;
												break;
											case 1:											
												break;
											case 2:
												heroStats.DODGE_RATING += _bonusVal;
												break;
										}
									}
								}
							}
							break;
						
						// HELMET
						case (int)EQUIPMENT_TYPE.HELMET:
							
							break;
						
						// WEAPON	
						case (int)EQUIPMENT_TYPE.WEAPON:
		
							// A weapon adds max_damage straight onto PLAYER_DAMAGE, then applies
							// its positional bonus_stats.
							heroStats.PLAYER_DAMAGE = Mathf.CeilToInt(heroStats.PLAYER_DAMAGE + heroData.playerItems[i].max_damage);
							// bonus_stats positions 0 to 4 (STR, VIT, DEX, INT, LUK) raise the
							// primary stat and its derived ratings by the per-point factors of
							// getCalculatedPlayerStats. Position 5 adds flat CRIT_RATING and 6
							// adds flat HIT_RATING. Zero or negative entries, and any position
							// past 6, are skipped.
							if(heroData.playerItems[i].bonus_stats != null) {
								for(int x = 0; x < heroData.playerItems[i].bonus_stats.Length; x++) {
									int _bonusStat = heroData.playerItems[i].bonus_stats[x];
									if(_bonusStat > 0) {
										switch(x) {
											case 0:
												heroStats.STAT_STR += _bonusStat;
												heroStats.PLAYER_DAMAGE += Mathf.CeilToInt(_bonusStat * 2f);
												heroStats.CRIT_RATING += Mathf.CeilToInt(_bonusStat * 0.1f);
												break;
											case 1:											
												// Each increment is rounded up on its own rather
												// than recomputed from the new total: a VIT bonus of
												// 3 adds 60 hit points, ceil(0.75)=1 block and
												// ceil(0.9)=1 defense.
												heroStats.STAT_VIT += _bonusStat;
												heroStats.playerHitPoints += Mathf.CeilToInt(_bonusStat * 20f);
												heroStats.BLOCK_RATING += Mathf.CeilToInt(_bonusStat * 0.25f);
												heroStats.PLAYER_DEF += Mathf.CeilToInt(_bonusStat * 0.30f);
												break;
											case 2:
												heroStats.STAT_DEX += _bonusStat;
												heroStats.HIT_RATING += Mathf.CeilToInt(_bonusStat * 0.50f);
												heroStats.DODGE_RATING += Mathf.CeilToInt(_bonusStat * 0.45f);
												heroStats.ATTACK_SPEED += Mathf.CeilToInt(_bonusStat * 0.50f);
												break;
											case 3:
												heroStats.STAT_INT += _bonusStat;
												heroStats.SKILL_BONUS_DAMAGE += Mathf.CeilToInt(_bonusStat * 0.50f);
												heroStats.SKILL_BONUS_COOLDOWN += Mathf.CeilToInt(_bonusStat * 0.40f);
												break;
											case 4:
												heroStats.STAT_LUK += _bonusStat;
												heroStats.CRIT_RATING += Mathf.CeilToInt(_bonusStat * 0.25f);
												heroStats.LUCKY_DODGE_RATING += Mathf.CeilToInt(_bonusStat * 0.1f);
												break;
											case 5:
												heroStats.CRIT_RATING += _bonusStat;
												break;
											case 6:
												heroStats.HIT_RATING += _bonusStat;
												break;
										}
									}
								}
							}
							break;
					}
				}
			}
		}	
		
		return heroStats;
	}
	

	/// <summary>
	/// Deletes the whole shared tagged file. That file holds the name, class, stats and skills
	/// entries of every slot plus the selected slot; the per-slot .dat files written by
	/// savePlayerData, saveStageProgress and the XML saves are not touched.
	/// </summary>
	public static void doDeleteSave () {
		ES2.Delete("_889arsvent32trl.dat");		
	}
	
	/// <summary>
	/// Encrypts the UTF-8 text with Rijndael at its default 128-bit block, in CBC mode with PKCS7
	/// padding. The output is Base64 of the IV followed by the ciphertext. For example, 5 bytes of
	/// text pad to 16, plus a 16-byte IV makes 32 bytes, which is 44 Base64 characters.
	/// </summary>
	public static string Encrypt(string toEncrypt)
	{
	    // Decrypt must use identical key bytes. The string must encode to 16, 24 or 32 bytes, or
	    // the Key setter throws.
	    byte[] keyArray = System.Text.Encoding.UTF8.GetBytes("REPLACE_WITH_32_BYTE_SECRET_KEY!");
	    byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(toEncrypt);
	    RijndaelManaged rDel = new RijndaelManaged();
	    rDel.Key = keyArray;
	    rDel.Mode = CipherMode.CBC;
	    rDel.Padding = PaddingMode.PKCS7;
	    ICryptoTransform cTransform = rDel.CreateEncryptor();
	    byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
	    // This is the IV CreateEncryptor used; it is generated fresh for each new instance, so
	    // equal inputs give different outputs. Decrypt reads it from the front of the output.
	    byte[] ivArray = rDel.IV;
	    byte[] outputArray = new byte[ivArray.Length + resultArray.Length];
	    Buffer.BlockCopy(ivArray, 0, outputArray, 0, ivArray.Length);
	    Buffer.BlockCopy(resultArray, 0, outputArray, ivArray.Length, resultArray.Length);
	    return Convert.ToBase64String(outputArray, 0, outputArray.Length);
	}
	
	/// <summary>
	/// Reverses Encrypt: takes the first BlockSize/8 = 16 bytes as the IV and decrypts the rest
	/// with the same key, mode and padding, returning UTF-8 text. Invalid Base64 throws
	/// FormatException.
	/// </summary>
	public static string Decrypt(string toDecrypt)
	{
	    byte[] keyArray = System.Text.Encoding.UTF8.GetBytes("REPLACE_WITH_32_BYTE_SECRET_KEY!");
	    byte[] toDecryptArray = Convert.FromBase64String(toDecrypt);
	    RijndaelManaged rDel = new RijndaelManaged();
	    rDel.Key = keyArray;
	    rDel.Mode = CipherMode.CBC;
	    rDel.Padding = PaddingMode.PKCS7;
	    byte[] ivArray = new byte[rDel.BlockSize / 8];
	    // Math.Min keeps the copy and the offset below within range when the input is shorter than
	    // one block.
	    int ivLength = Math.Min(ivArray.Length, toDecryptArray.Length);
	    Buffer.BlockCopy(toDecryptArray, 0, ivArray, 0, ivLength);
	    rDel.IV = ivArray;
	    ICryptoTransform cTransform = rDel.CreateDecryptor();
	    byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, ivLength, toDecryptArray.Length - ivLength);
	    return System.Text.Encoding.UTF8.GetString(resultArray);
	}


	/// <summary>
	/// The body is empty, so every debug call in this class produces no output.
	/// </summary>
	public static void CommonDebug (string msg)
	{
	}

	/// <summary>
	/// Rarity 2 is blue, 3 yellow, 4 cyan and 5 magenta; any other value, such as 0, 1 or 6, gives
	/// white.
	/// </summary>
	public static void assignColorByRarity(UISprite uis, int rarity) {
		Color newColor = Color.white;
		switch(rarity) {
			case 2:
				newColor = Color.blue;
				break;
			case 3:
				newColor = Color.yellow;
				break;
			case 4:
				newColor = Color.cyan;
				break;
			case 5:
				newColor = Color.magenta;
				break;
			default:
				newColor = Color.white;
				break;
		}
		
		uis.color = newColor;
    }

    /// <summary>
    /// Same mapping as the UISprite overload, applied to the button's defaultColor.
    /// </summary>
    public static void assignColorByRarity(UIButton uib, int rarity)
    {
        Color newColor = Color.white;
        switch (rarity)
        {
            case 2:
                newColor = Color.blue;
                break;
            case 3:
                newColor = Color.yellow;
                break;
            case 4:
                newColor = Color.cyan;
                break;
            case 5:
                newColor = Color.magenta;
                break;
            default:
                newColor = Color.white;
                break;
        }

        uib.defaultColor = newColor;
    }

    public static int getGenderByBool(bool value) {
		return value ? (int)GENDER.MALE : (int)GENDER.FEMALE;
	}
	
	/// <summary>
	/// Encrypts the text, then writes the Base64 result as the single BinaryFormatter object in
	/// savePath. FileMode.Create replaces any existing file.
	/// </summary>
	public static void saveStageProgress (string saveData, string savePath) 
	{
		string _encryptedData = CommonUtils.Encrypt(saveData);
		BinaryFormatter _binaryFormatter = new BinaryFormatter();
		using (Stream fileStream = File.Open(savePath, FileMode.Create)) {
			_binaryFormatter.Serialize(fileStream, _encryptedData);
		}
	}

	/// <summary>
	/// Returns null when the file does not exist. Otherwise it reads one object, casts it to string
	/// and decrypts it; content that is not such a string ends in an exception, not null.
	/// </summary>
	public static string loadStageProgress (string savePath) 
	{
		if(File.Exists(savePath)) {
			BinaryFormatter bf = new BinaryFormatter();
			// The binder throws for every type the formatter asks it to resolve, so only a payload
			// read without a type lookup gets through.
			bf.Binder = new SaveStringBinder();
			string _encryptedData = "";
			using (Stream fileStream = File.Open(savePath, FileMode.Open)) {
				_encryptedData = (string) bf.Deserialize(fileStream);
			}
			
			if(_encryptedData != null) {
				return CommonUtils.Decrypt(_encryptedData);
			}
		}
		
		return null;
		
	}
	
	
	/// <summary>
	/// The container writes its XML to the slot's consumables file, and the file is then reloaded.
	/// When the root has at least one child node, the root's inner XML is replaced by the Base64
	/// output of Encrypt and the file is overwritten.
	/// </summary>
	public static void SaveConsumables(ConsumableContainer cc, string PATH_FOR_SAVE, int saveSlot) {
		cc.Save(Path.Combine(PATH_FOR_SAVE, CommonUtils.getConsumableXmlFileBySaveSlotId(saveSlot)));
		
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.Load(Path.Combine(PATH_FOR_SAVE, CommonUtils.getConsumableXmlFileBySaveSlotId(saveSlot)));

		// GET DOC ELEMENT -->
		XmlElement xmlElem = xmlDoc.DocumentElement;		
		
		string debugXmlVal = xmlDoc.OuterXml;
		CommonDebug("Consumables Data: \n");
		CommonDebug(debugXmlVal);

        // A root with no children is left as written, so this file holds either plain XML or a
        // root whose only content is ciphertext.
        if (xmlElem.ChildNodes.Count >= 1)
        {
            // ENCRYPT ALL CONTENT -->
            xmlElem.InnerXml = CommonUtils.Encrypt(xmlElem.InnerXml);
            xmlDoc.Save(Path.Combine(PATH_FOR_SAVE, CommonUtils.getConsumableXmlFileBySaveSlotId(saveSlot)));
        }
	}
	
	/// <summary>
	/// Same save, reload and encrypt sequence as SaveConsumables, on the slot's equipment file.
	/// </summary>
	public static void SaveEquipments(EquipmentContainer ec, string PATH_FOR_SAVE, int saveSlot) {
		ec.Save(Path.Combine(PATH_FOR_SAVE, CommonUtils.getEquipmentXmlFileBySaveSlotId(saveSlot)));
		
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.Load(Path.Combine(PATH_FOR_SAVE, CommonUtils.getEquipmentXmlFileBySaveSlotId(saveSlot)));

		// GET DOC ELEMENT -->
		XmlElement xmlElem = xmlDoc.DocumentElement;		
		
		string debugXmlVal = xmlDoc.OuterXml;
		CommonDebug("Equipment Data: \n");
		CommonDebug(debugXmlVal);

        if (xmlElem.ChildNodes.Count >= 1)
        {
            // ENCRYPT ALL CONTENT -->
            xmlElem.InnerXml = CommonUtils.Encrypt(xmlElem.InnerXml);
            xmlDoc.Save(Path.Combine(PATH_FOR_SAVE, CommonUtils.getEquipmentXmlFileBySaveSlotId(saveSlot)));
        }
	}

	/// <summary>
	/// Each slot has its own quest file.
	/// </summary>
	public static void SaveQuestProgress(QuestProgressContainer qpc, string PATH_FOR_SAVE, int saveSlot) {
		// Same sequence as SaveConsumables, on the quest progress file of the given slot.
		qpc.Save(Path.Combine(PATH_FOR_SAVE, CommonUtils.getQuestProgressXmlFileBySaveSlotId(saveSlot)));		
		
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.Load(Path.Combine(PATH_FOR_SAVE, CommonUtils.getQuestProgressXmlFileBySaveSlotId(saveSlot)));

		// GET DOC ELEMENT -->
		XmlElement xmlElem = xmlDoc.DocumentElement;		
		
		string debugXmlVal = xmlDoc.OuterXml;
		CommonDebug("Quest Progress Data: \n");
		CommonDebug(debugXmlVal);

        if (xmlElem.ChildNodes.Count >= 1)
        {
            // ENCRYPT ALL CONTENT -->
            xmlElem.InnerXml = CommonUtils.Encrypt(xmlElem.InnerXml);
            xmlDoc.Save(Path.Combine(PATH_FOR_SAVE, CommonUtils.getQuestProgressXmlFileBySaveSlotId(saveSlot)));
        }
	}
	
	
	/// <summary>
	/// Each entry lives in the one shared file under a tag made of the slot name plus a fixed
	/// suffix. Saves pass encrypt=true; loads first check the tag with ES2.Exists.
	/// </summary>
	public static void DoSavePlayerName (string mHeroName, string saveNameFile) {
		ES2.Save(mHeroName, "_889arsvent32trl.dat?tag=" + saveNameFile + "_namaep&encrypt=true");
	}
	
	public static string DoLoadPlayerName (string saveNameFile) {
        if (ES2.Exists("_889arsvent32trl.dat?tag=" + saveNameFile + "_namaep")) {
            return ES2.Load<string>("_889arsvent32trl.dat?tag=" + saveNameFile + "_namaep");	
        }
		
		return null;
	}

    /// <summary>
    /// LoadPlayerClass returns null when no class is stored under this slot's playerclass tag.
    /// </summary>
    public static void SavePlayerClass(Dictionary<string, int> mHeroClass, string saveNameFile) {
        ES2.Save(mHeroClass, "_889arsvent32trl.dat?tag=" + saveNameFile + "playerclass&encrypt=true");
	}
	
	public static Dictionary<string, int> LoadPlayerClass (string saveNameFile) {

        if (ES2.Exists("_889arsvent32trl.dat?tag=" + saveNameFile + "playerclass")) {
            return ES2.LoadDictionary<string, int>("_889arsvent32trl.dat?tag=" + saveNameFile + "playerclass");
		}
		
		return null;
	}
	
	
	public static Dictionary<string, int> LoadPlayerStats (string saveNameFile) {
		if ( ES2.Exists("_889arsvent32trl.dat?tag=" + saveNameFile + "playerstats") ) {
			return ES2.LoadDictionary<string, int>("_889arsvent32trl.dat?tag=" + saveNameFile + "playerstats");			
		}
		
		return null;
	}
	
	
    /// <summary>
    /// For slot name saveslot2 the tag is saveslot2playerstats. LoadPlayerStats returns null when
    /// it is absent, so a fresh slot yields null rather than defaults.
    /// </summary>
    public static void DoSavePlayerStats(Dictionary<string, int> mHeroProfile, string saveNameFile)
    {
        ES2.Save(mHeroProfile, "_889arsvent32trl.dat?tag=" + saveNameFile + "playerstats&encrypt=true");
	}
	
	/// <summary>
	/// LoadPlayerSkills returns null when the slot's playerskills tag is missing.
	/// </summary>
	public static void DoSavePlayerSkills(int[] mHeroSkills, string saveNameFile)
	{
        ES2.Save(mHeroSkills, "_889arsvent32trl.dat?tag=" + saveNameFile + "playerskills&encrypt=true");
	}
	
	public static int[] LoadPlayerSkills(string saveNameFile) {
		if ( ES2.Exists("_889arsvent32trl.dat?tag=" + saveNameFile + "playerskills") ) {
            return ES2.LoadArray<int>("_889arsvent32trl.dat?tag=" + saveNameFile + "playerskills");
		}
		
		return null;
	}
	
	/// <summary>
	/// The selected slot uses the fixed tag loadedSlot, shared by all slots. DoLoadSelectedSlot
	/// returns -1 if it was never saved.
	/// </summary>
	public static void DoSaveSelectedSlot(int selectedSlot) {
        ES2.Save(selectedSlot, "_889arsvent32trl.dat?tag=loadedSlot&encrypt=true");
	}
	
	public static int DoLoadSelectedSlot() {
		
        if (ES2.Exists("_889arsvent32trl.dat?tag=loadedSlot")) {
            return ES2.Load<int>("_889arsvent32trl.dat?tag=loadedSlot");			
		}
		
		return -1;
	}
	

	
	/// <summary>
	/// Ids 1 to 3 map to their own names; any other id, such as -1 from DoLoadSelectedSlot, falls
	/// back to slot 1. Every file-name getter below applies the same fallback.
	/// </summary>
	public static string getSaveNameBySlotID(int saveSlotId) {
		
		switch (saveSlotId)
		{
			case 1:
					return "saveslot1";
			
			case 2:
					return "saveslot2";
			
			case 3:
					return "saveslot3";
			
			default:
					return "saveslot1";
			
		}
	}
	
	public static string getStageProgressFileBySaveSlotId(int saveSlotId) {
		
		switch (saveSlotId)
		{
			case 1:
					return "lalamcm10932aadT_29.dat";
			
			case 2:
					return "ampersandot1399s_13daza__.dat";
			
			case 3:
					return "lakjsdf1209slkj123s93__oisduf.dat";
			
			default:
					return "lalamcm10932aadT_29.dat";
			
		}
	}
	
	public static string getPlayerSaveDataBySaveSlotId(int saveSlotId) {
		
		switch (saveSlotId)
		{
			case 1:
					return "seven001923884T01wszxTT_r.dat";
			
			case 2:
					return "seven0021ljksfoiwwxyy__rs.dat";
			
			case 3:
					return "seven003TTLXLRXZZ__RST144.dat";
			
			default:
					return "seven001923884T01wszxTT_r.dat";
			
		}
	}
	

	public static void savePlayerData (string saveData, string savePath) 
	{
		string _encryptedData = CommonUtils.Encrypt(saveData);
		BinaryFormatter _binaryFormatter = new BinaryFormatter();
		using (Stream fileStream = File.Open(savePath, FileMode.Create)) {
			_binaryFormatter.Serialize(fileStream, _encryptedData);
		}
		
	}

	public static string loadPlayerData (string savePath) 
	{
		if(File.Exists(savePath)) {
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveStringBinder();
			string _encryptedData;
			using (Stream fileStream = File.Open(savePath, FileMode.Open)) {
				_encryptedData = (string) bf.Deserialize(fileStream);
			}
			
			if(_encryptedData != null) {
				return CommonUtils.Decrypt(_encryptedData);
			}
		}
		
		return null;
	}
	
	public static string getConsumableXmlFileBySaveSlotId(int saveSlotId) {
		
		switch (saveSlotId)
		{
			case 1:
					return "ZZzz123332asd_12.dat";
			
			case 2:
					return "aaaaa14trs3332asd_12.dat";
			
			case 3:
					return "ytdhh21142asd_12.dat";
			
			default:
					return "ZZzz123332asd_12.dat";
			
		}
	}
	
	public static string getEquipmentXmlFileBySaveSlotId(int saveSlotId) {
		
		switch (saveSlotId)
		{
			case 1:
					return "_poozASDLKX1373.dat";
			
			case 2:
					return "_p2zlrzASDLKX137343.dat";
			
			case 3:
					return "_1p3oozASDLKX1AAtrl373.dat";
			
			default:
					return "_poozASDLKX1373.dat";
			
		}
	}
	
	public static string getQuestProgressXmlFileBySaveSlotId(int saveSlotId) {
		
		switch (saveSlotId)
		{
			case 1:
					return "_qpp11alskdjfSA39_2.dat";
			
			case 2:
					return "_qpp21alskdjfSA39_2.dat";
			
			case 3:
					return "_qpp31alskdjfSA39_2.dat";
			
			default:
					return "_qpp11alskdjfSA39_2.dat";
			
		}
	}
	
	
	public static string getItemXmlFileBySaveSlotId(int saveSlotId) {

		switch (saveSlotId)
		{
			case 1:
					return "_ALKJDalkjasdf245.dat";
			
			case 2:
					return "_A2LKJDalkjasdf2ztrAB93345.dat";
			
			case 3:
					return "_A3LKJDalkjasdfhtfy245z.dat";
			
			default:
					return "_ALKJDalkjasdf245.dat";
			
		}		
	}

    /// <summary>
    /// Builds a new SkillManager on each call and returns the first skill_list entry whose skill_id
    /// matches, or null when none does.
    /// </summary>
    public static Skill getSkillById(int skill_id)
    {
        SkillManager mSkillManager = new SkillManager();
        for (int i = 0; i < mSkillManager.skill_list.Count; i++)
        {
            if (skill_id.Equals(mSkillManager.skill_list[i].skill_id))
            {
                return mSkillManager.skill_list[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Deep copy through a JSON round trip. Only members that Json.NET serializes are kept.
    /// </summary>
    public static T Clone<T>(T source)
    {
        // A null source serializes as the text null and comes back as null.
        string serializedSource = JsonConvert.SerializeObject(source); // object can be of any type
        return JsonConvert.DeserializeObject<T>(serializedSource);
    }

    /// <summary>
    /// Used by both loaders; BindToType rejects every type it is asked to resolve.
    /// </summary>
    private sealed class SaveStringBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            throw new SerializationException("Unexpected type in save data: " + typeName);
        }
    }
}
