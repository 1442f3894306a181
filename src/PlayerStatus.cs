/*
 * Keeps the hero's run data in one PlayerStatusInfo object inside a singleton that survives scene
 * loads: life, the equipped weapon, owned weapons, carried items, door keys and flashlight flags.
 * The equipped weapon is a reference to an entry in the owned-weapon list, so magazine changes
 * land on that entry; the Info setter restores this link after a load. One item list holds both
 * counted expendables and quest items, all looked up by name. Door keys are mirrored in a static
 * HashSet for quick checks, and Clear and the Info setter rebuild it.
 */
using MainGameState;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Constants.Const_SoundData;

public class PlayerStatus : SingletonMonoBehaviour<PlayerStatus>
{
    /// <summary>
    /// The whole saved state; Clear and the Info setter replace it as a unit.
    /// </summary>
    PlayerStatusInfo info = new PlayerStatusInfo();
    /// <summary>
    /// Static, so every instance shares it; it must stay in step with info.inventoryDoorKeyList.
    /// </summary>
    static HashSet<int> doorKeyHashSet = new HashSet<int>();
    public int CurrentLifePoint
    {
        get
        {
            return info.playerCurrentLife;
        }
    }

    /// <summary>
    /// isUsingPocketLight is the on/off switch, while hasUsePocketLight is a one-way flag that can
    /// only be set to true here.
    /// </summary>
    public void SetActiveFlashLight(bool value) => info.isUsingPocketLight = value;
    public bool ToggleActiveFlashLight()
    {
        info.isUsingPocketLight = !info.isUsingPocketLight;
        return info.isUsingPocketLight;
    }
    public bool IsPocketLightOn => info.isUsingPocketLight;
    public bool GethasUsePocketLight() => info.hasUsePocketLight;
    public void SetHasUsePocketLight() => info.hasUsePocketLight = true;



    public MultiLang.ItemName EquipmentWeaponName
    {
        get { return info.equipmentWeaponInfo.name; }
        set
        {
            // Callers pass an owned weapon (List.Find yields null for any other); the ammo bar
            // then shows its magazine.
            info.equipmentWeaponInfo = info.inventoryWeaponInfoList.Find(wi => wi.name == value);
            UIBase<UI_InGame>.Instance.SetBulletNum(info.equipmentWeaponInfo.magazineBulletNum);
        }
    }

    public int EquipmentWeaponMagazineBulletNum
    {
        // The count lives on the equipped WeaponInfo, which is shared with its list entry, so it
        // carries over when weapons are switched.
        get { return info.equipmentWeaponInfo.magazineBulletNum; }
        set
        {
            info.equipmentWeaponInfo.magazineBulletNum = value;
            UIBase<UI_InGame>.Instance.SetBulletNum(value);
        }
    }


    private void Awake()
    {
        CheckInstance();
        // Keeps the status alive across scene loads together with the Player.
        DontDestroyOnLoad(this.gameObject);
    }

    public bool debug_hasMasterKey;
    public bool debug_hasAllBulletAndItem;
    public bool debug_getAllWeapon;

    public bool debug_dontGetDamage;
    /// <summary>
    /// Runs in the editor when Inspector values change. Each run with a flag on adds another 9999
    /// of every expendable, and weapons are added with isDebug so no achievements fire.
    /// AddInventoryWeapon also equips each weapon it adds, so the shotgun ends up equipped.
    /// </summary>
    private void OnValidate()
    {
        if (debug_getAllWeapon)
        {
            AddInventoryWeapon(MultiLang.ItemName.PIPEWRENCH, true);
            AddInventoryWeapon(MultiLang.ItemName.PISTOL, true);
            AddInventoryWeapon(MultiLang.ItemName.SHOTGUN, true);
            Debug.Log("Get All Weapon");
        }

        if (debug_hasAllBulletAndItem)
        {
            AddExpentableItemInventory(MultiLang.ItemName.PILL_BOTTLE, 9999);
            AddExpentableItemInventory(MultiLang.ItemName.BULLET_PISTOL, 9999);
            AddExpentableItemInventory(MultiLang.ItemName.BULLET_SHOTGUN, 9999);
            AddQuestItemInventory(MultiLang.ItemName.CRANK, true);
            AddQuestItemInventory(MultiLang.ItemName.FLASHLIGHT, true);

        }
    }

    public void Clear()
    {
        // A fresh run starts with 100 life, nothing equipped, empty lists and the light off;
        // hasUsePocketLight is not reset here.
        info = new PlayerStatusInfo
        {
            playerCurrentLife = 100,
            equipmentWeaponInfo = new WeaponInfo { name = MultiLang.ItemName.NONE, },
            inventoryDoorKeyList = new List<int>(),
            inventoryItemInfoList = new List<ItemInfo>(),
            inventoryWeaponInfoList = new List<WeaponInfo>(),
            isUsingPocketLight = false,
        };
        doorKeyHashSet.Clear();
    }


    public void AddExpentableItemInventory(MultiLang.ItemName itemName, int num)
    {
        // Creates a zero-count entry when the item is missing, so the first pickup starts from 0.
        var itemInfo = GetExpentableItemInfoFromList(itemName);
        itemInfo.num += num;
        Debug.Log("add item " + itemName.ToString());
    }

    public void RemoveExpentableItemInventory(ItemInfo itemInfo)
    {
        Debug.Log("Remove Item" + itemInfo.name);
        // Removes by reference, so the entry must come from this list.
        info.inventoryItemInfoList.Remove(itemInfo);
    }

    public int GetExpentableItemNum(MultiLang.ItemName itemName)
    {
        // Asking for an item not carried gives 0 and leaves the list as it is.
        var itemInfo = info.inventoryItemInfoList.Find(item => item.name == itemName);
        return itemInfo == null ? 0 : itemInfo.num;
    }

    ItemInfo GetExpentableItemInfoFromList(MultiLang.ItemName itemName)
    {
        var itemInfo = info.inventoryItemInfoList.Find(item => item.name == itemName);
        if (itemInfo == null)
        {
            itemInfo = new ItemInfo
            {
                name = itemName,
                isQuestItem = false,
            };
            info.inventoryItemInfoList.Add(itemInfo);
        }

        return itemInfo;
    }

    public ItemInfo GetItemInfoByIndex(int index)
    {
        if (info.inventoryItemInfoList.Count == 0) { return null; }

        // Only an empty list is guarded; any index outside 0..Count-1 on a non-empty list throws.
        return info.inventoryItemInfoList[index];
    }

    /// <summary>
    /// Clamped to 0, so an empty list and a list of one item give the same value; use ItemKindNum
    /// to tell them apart.
    /// </summary>
    public int GetItemInfoListMaxIndex => Mathf.Max(0, info.inventoryItemInfoList.Count - 1);

    public int ItemKindNum => Mathf.Max(0, info.inventoryItemInfoList.Count);

    public void AddQuestItemInventory(string itemNameStr)
    {
        try
        {
            // Unknown names throw ArgumentException, which is caught and logged. Enum.Parse also
            // accepts numeric strings, which the IsDefined check filters out.
            MultiLang.ItemName parsedName = (MultiLang.ItemName)Enum.Parse(typeof(MultiLang.ItemName), itemNameStr);
            if (System.Enum.IsDefined(typeof(MultiLang.ItemName), parsedName))
            {
                AddQuestItemInventory(parsedName);
            }
        }
        catch (System.ArgumentException)
        {
            Debug.Log("'{0}' is not a member of the Colors enumeration." + itemNameStr);
        }
    }


    public void AddQuestItemInventory(MultiLang.ItemName itemName, bool isDebug = false)
    {
        // A quest item is added only once, and its achievement fires only on that first add
        // outside debug; repeats are logged.
        var item = info.inventoryItemInfoList.Find(ii => ii.name == itemName);
        if (item == null)
        {
            item = new ItemInfo
            {
                name = itemName,
                isQuestItem = true,
            };
            if (!isDebug)
            {
                AchevementCheck(itemName);
            }
            info.inventoryItemInfoList.Add(item);
        }
        else
        {
            Debug.Log("item " + itemName.ToString() + " already has");
        }
    }

    public void RemoveQuestItemInventory(MultiLang.ItemName itemName)
    {
        var item = info.inventoryItemInfoList.Find(ii => ii.name == itemName);
        if (item == null)
        {
            Debug.Log("item " + itemName.ToString() + " not found in inventory");
        }
        else
        {
            info.inventoryItemInfoList.Remove(item);
        }
    }

    public bool CheckHasQuestItem(MultiLang.ItemName itemName)
    {
        // Matches any entry with the name, expendable ones with a count of 0 included.
        return info.inventoryItemInfoList.Any(item => item.name == itemName);
    }

    public bool ReloadFromMenu(MultiLang.ItemName bulletName)
    {
        return false;
    }

    #region DoorKeyList
    public void AddDoorKeyList(int keyLockNumber)
    {
        // HashSet.Add returns false for a duplicate, which keeps the saved list free of repeats.
        if (doorKeyHashSet.Add(keyLockNumber))
        {
            info.inventoryDoorKeyList.Add(keyLockNumber);
        }
    }

    public bool CheckContainDoorKeyList(int keyLockNumber)
    {
        // Answers from the set, not from the list.
        return doorKeyHashSet.Contains(keyLockNumber);
    }
    #endregion

    #region WeaponInfo

    public WeaponInfo GetWeaponInfoByIndex(int index)
    {
        if (info.inventoryWeaponInfoList.Count == 0) { return null; }

        return info.inventoryWeaponInfoList[index];
    }

    public int GetWeaponInfoListMaxIndex => Mathf.Max(0, info.inventoryWeaponInfoList.Count - 1);

    public int WeaponKindNum => Mathf.Max(0, info.inventoryWeaponInfoList.Count);

    /// <summary>
    /// Adds each weapon once and marks only the pipe wrench as melee, then always equips the named
    /// weapon, even when it was already owned.
    /// </summary>
    public void AddInventoryWeapon(MultiLang.ItemName weaponName, bool isDebug = false)
    {
        if (info.inventoryWeaponInfoList.Find(wi => wi.name == weaponName) == null)
        {
            WeaponInfo weaponInfo = new WeaponInfo();
            weaponInfo.name = weaponName;
            if (weaponName == MultiLang.ItemName.PIPEWRENCH)
            {
                weaponInfo.isMelee = true;
            }
            if (!isDebug)
            {
                AchevementCheck(weaponName);
            }
            info.inventoryWeaponInfoList.Add(weaponInfo);
        }
        else
        {
            Debug.Log("this item aready got");
        }

        EquipmentWeaponName = weaponName;
    }

    void AchevementCheck(MultiLang.ItemName itemName)
    {
        // Only these four pickups unlock an achievement; any other name does nothing.
        switch (itemName)
        {
            case MultiLang.ItemName.PIPEWRENCH:
                GameProgressManager.Instance.SetAchievement("ACH_Get_Pipewrench");
                break;
            case MultiLang.ItemName.PISTOL:
                GameProgressManager.Instance.SetAchievement("ACH_Get_Pistol");
                break;
            case MultiLang.ItemName.SHOTGUN:
                GameProgressManager.Instance.SetAchievement("ACH_Get_Shotgun");
                break;
            case MultiLang.ItemName.FLASHLIGHT:
                GameProgressManager.Instance.SetAchievement("ACH_Get_Flashlight");
                break;
            default:
                break;
        }
    }
    #endregion


    //敵に殴られたなど理由
    public void AddLifePoint(int lifePoint)
    {

        // Adds a signed amount, capped at 100 with no lower bound; for example, 90 plus a heal of
        // 20 gives 100, and 30 minus 40 gives -10.
        info.playerCurrentLife = Mathf.Min(lifePoint + info.playerCurrentLife, 100);
    }

    public void ReloadGunBullet(MultiLang.ItemName itemName, int reloadBulletNum)
    {
        WeaponInfo weaponInfo;
        switch (itemName)
        {
            case MultiLang.ItemName.BULLET_PISTOL:
                weaponInfo = info.inventoryWeaponInfoList.Find(wi => wi.name == MultiLang.ItemName.PISTOL);
                // Replaces the magazine count rather than adding to it; Player reloads only when
                // the magazine is empty.
                weaponInfo.magazineBulletNum = reloadBulletNum;
                break;
            case MultiLang.ItemName.BULLET_SHOTGUN:
                weaponInfo = info.inventoryWeaponInfoList.Find(wi => wi.name == MultiLang.ItemName.SHOTGUN);
                weaponInfo.magazineBulletNum = reloadBulletNum;
                break;
            default:
                break;
        }
        UIBase<UI_InGame>.Instance.SetBulletNum(reloadBulletNum);
        var item = GetExpentableItemInfoFromList(itemName);
        // Example: 10 pistol bullets carried and a reload of 6 leaves 4; a later reload of 4
        // leaves 0, and the entry is then removed from the list.
        item.num -= reloadBulletNum;
        if (item.num == 0)
        {
            RemoveExpentableItemInventory(item);
        }

    }

    public PlayerStatusInfo Info
    {
        get => info;
        set
        {
            // The equipped weapon is looked up again by name in the loaded list so it shares one
            // object with its inventory entry; NONE is kept as it is.
            info = value;
            if (info == null) { Debug.Log("info is null"); }
            if (info.equipmentWeaponInfo == null) { Debug.Log("info.equipmentWeaponInfo is null"); }

            MultiLang.ItemName equipWeaponName = info.equipmentWeaponInfo.name;
            if (equipWeaponName != MultiLang.ItemName.NONE)
            {
                info.equipmentWeaponInfo = info.inventoryWeaponInfoList.Find(wi => wi.name == equipWeaponName);
            }

            // Rebuilt from the saved list so key checks match the loaded data.
            doorKeyHashSet = new HashSet<int>(info.inventoryDoorKeyList);
        }
    }

    public bool CheckHasWeapon(MultiLang.ItemName weaponName) => info.inventoryWeaponInfoList.Any(wi => wi.name == weaponName);

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for a name that has no pickup sound.
    /// </summary>
    public string GetItemSE(MultiLang.ItemName name) => itemGetSoundDict[name];
}
