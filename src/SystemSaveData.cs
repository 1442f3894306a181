/*
 * Serializable system settings; a new instance defaults to English, master volume 8 and a fresh
 * pad-setting object.
 */
using UnityEngine;
using System;

[Serializable]
public class SystemSaveData
{
	public int FileVersion;
	public bool FullScreen;
	public int CRTEffectMode;
	public SystemLanguage Language   = SystemLanguage.English;
	public GamePadSetting.GamePadSettingSave GamePadSettingSave = new GamePadSetting.GamePadSettingSave();
	public int MasterVolume = 8;
}
