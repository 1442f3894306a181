/*
 * Sets each listed font material's texture to point filtering at Start, so glyph pixels stay
 * sharp.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fnt filter mode changer.
/// フォントのfilterModeを修正するのだ
/// </summary>
public class FontFilterModeChanger : MonoBehaviour {
	public List<Material> fontMaterialList;
	void Start () {
		fontMaterialList.ForEach (material => {
			material.mainTexture.filterMode = FilterMode.Point;
		});
	}
}
