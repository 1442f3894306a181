/*
 * Shows the hero's weapon model for the equipped weapon at the hand point and hides the others
 * (NONE shows none). It also plays the current gun's muzzle effect and gunshot, and switches the
 * current weapon's melee attack area for animation events.
 */
using System.Collections.Generic;
using Constants;
using UnityEngine;

public class WeaponEntityManager : MonoBehaviour
{
    public List<WeaponEntityBase> weaponEntityList = new List<WeaponEntityBase>();

    WeaponEntityBase currentWeaponEntity;

    public void ChangeWeaponEntity(MultiLang.ItemName weaponName)
    {
        currentWeaponEntity = weaponEntityList.Find(w => w.weaponName == weaponName);
        weaponEntityList.ForEach(w => w.gameObject.SetActive(w == currentWeaponEntity));
        if (currentWeaponEntity != null)
        {
            // Keeps the model's own offset from the hand.
            currentWeaponEntity.transform.SetParent(WeaponEntityBase.handpoint, false);
        }
    }

    public void Visible()
    {
        if (currentWeaponEntity != null)
        {
            currentWeaponEntity.gameObject.SetActive(true);
        }
    }

    public void Invisible()
    {
        if (currentWeaponEntity != null)
        {
            currentWeaponEntity.gameObject.SetActive(false);
        }
    }

    public void StartAttackEffect()
    {
        if (currentWeaponEntity.attackEffect != null)
        {
            currentWeaponEntity.attackEffect.Play();
        }
        RENTELIO.SoundManager.Instance.PlaySE(currentWeaponEntity.weaponName == MultiLang.ItemName.SHOTGUN ?
            Const_SoundData.SHOTGUN_GUNSHOT : Const_SoundData.PISTOL_GUNSHOT);
    }

    public void SetWeaponEntityAttckAreaActive(bool value)
    {
        if (currentWeaponEntity != null && currentWeaponEntity.attackArea != null)
        {
            currentWeaponEntity.attackArea.enabled = value;
        }
    }
}
