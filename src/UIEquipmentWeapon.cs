/*
 * Pairs a weapon name with this object's UISprite, which Awake fetches.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIEquipmentWeapon : MonoBehaviour {

	public MultiLang.ItemName weaponName;
	public UISprite thisSprite;

	void Awake()
	{
		thisSprite = GetComponent<UISprite>();
	}
}
