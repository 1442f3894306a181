/*
 * One weapon model of the hero, named by its item. It is carried at the hand point that
 * PlayerEntity publishes, may have a muzzle effect (guns) and a melee attack-area collider (tagged
 * "Player" in the scene, so enemy hit areas take it for the hero's blow), which stays off until a
 * swing turns it on.
 */
using UnityEngine;

public class WeaponEntityBase : MonoBehaviour
{
    /// <summary>
    /// The hero's hand; set by PlayerEntity.Awake.
    /// </summary>
    public static Transform handpoint;

    public MultiLang.ItemName weaponName;
    public ParticleSystem attackEffect;
    public Collider attackArea;

    void Awake()
    {
        if (attackArea != null)
        {
            attackArea.enabled = false;
        }
    }
}
