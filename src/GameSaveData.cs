/*
 * Serializable records for one game save: a header with version, save time and stage, plus player
 * status and world state. Fields have defaults, so a fresh save starts at 100 life, with an
 * equipped weapon named NONE and empty inventories, stage states and played-scenario list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class GameSaveData
{
	public int FileVersion;
    public string SaveDateTime;

	public string SaveStageName;
	public PlayerStatusInfo PlayerStatusInfo;
	public GameEnvironmentData GameEnvironmentData;
}

[Serializable]
public class GameSaveDataInfo
{
	public GameSaveDataInfo(string saveDateTime, string rowSaveStageName)
	{
		SaveDateTime = saveDateTime;
		RowSaveStageName = rowSaveStageName;
	}
	
    public string SaveDateTime;
	public string RowSaveStageName;
}

[Serializable]
public class ItemInfo
{
    public MultiLang.ItemName name;
	public bool isQuestItem;
	public int num;
	/// <summary>
	/// An empty string, not null, when the item has no use sound.
	/// </summary>
	public string seWhenUse = string.Empty;
}

[Serializable]
public class WeaponInfo
{
    public MultiLang.ItemName name;
	public int magazineBulletNum;
	public bool isMelee;
}

[Serializable]
public class PlayerStatusInfo
{
	public bool isUsingPocketLight;
	public bool hasUsePocketLight;
    public int playerCurrentLife = 100;
    public WeaponInfo equipmentWeaponInfo = new WeaponInfo{ name = MultiLang.ItemName.NONE };
    public List<int> inventoryDoorKeyList = new List<int>();
    public List<ItemInfo> inventoryItemInfoList = new List<ItemInfo>();
    public List<WeaponInfo> inventoryWeaponInfoList = new List<WeaponInfo>();
}

[Serializable]
public class GameEnvironmentData
{
	public string currentStageName;
	public string restartPointName;
	public bool whiteNoiseEffectEnabled;
	public List<StageState> stageStateList = new List<StageState>();
	public List<string> playedScenarioNameList = new List<string>();
}

[Serializable]
public class StageState
{
    /// <summary>
    /// Per-stage record; each StatusChangableInfo pairs an object's uniqueName with an integer
    /// state number.
    /// </summary>
    public string name;
    public bool isDarkTime;
    public List<StatusChangableInfo> statusChangableInfoList = new List<StatusChangableInfo>();	
}

[Serializable]
public class StatusChangableInfo
{
    public string uniqueName;
    public int stateNo;
}
