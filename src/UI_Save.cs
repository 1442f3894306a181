/*
 * Runs the save-slot screen. SetSaveSlotButtnEvent wraps each slot object in a UILabelButtonSet
 * whose click reports the slot index to the caller, and the focus, clear and text methods then
 * index that list by slot number. A yes/no overwrite dialogue and a check-message panel are shown
 * on demand. Update loops a small monitor sprite animation while the screen is active.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Save : UIBase<UI_Save> {

	/// <summary>
	/// Fixed text written by SaveDataListClear; it does not go through the language manager.
	/// </summary>
	const string EMPTYMESSAGE = "No Data";
	
	public UILabel label_Title;
	public UIPanel panel_SaveDataList;
	public UIPanel panel_CheckSaveData;
	public UILabel label_CheckSaveDataMessage;
	public UIPanel panel_SaveYN;
	public UILabel label_SaveYNMessage;
	public UILabel label_Save;
	public UILabel label_Back;
	
	public UILabel label_SaveYNMessage_Yes;
	public UILabel label_SaveYNMessage_No;

	public List<GameObject> saveDataObjectList = new List<GameObject>();
	List<UILabelButtonSet> saveSlotButtonSetList = new List<UILabelButtonSet>();

	public UISprite sprite_computerMonitor;
	/// <summary>
	/// Frames play 1, 2, 3, 2 and then repeat, so the animation swings back and forth.
	/// </summary>
	List<string> spriteNameList_ComputerMonitor = new List<string>() {
		"computer_animation_1",
		"computer_animation_2",
		"computer_animation_3",
		"computer_animation_2",
	};
	int spriteAnimIndex = 0;
	float spriteAnimTimer = 0.0f;
	float spriteAnimTime = 0.3f;

	/// <summary>
	/// Both popups start disabled. The yes/no dialogue is toggled through enabled, while the check
	/// message is faded in and out over 0.3 seconds.
	/// </summary>
	public override void Awake() {
		base.Awake();
		multiLanguageManager = MultiLanguageManager.Instance;
		panel_CheckSaveData.enabled = false;
		panel_SaveYN.enabled = false;

	}

	public override void Show() {
		base.Show ();
		SetLanguage();
	}
	
	public override void ShowWithFade(float fadeSpeed = DEFAULT_FADESPEED, System.Action callback = null) {
		base.ShowWithFade (fadeSpeed, callback);
		SetLanguage();
	}
	
	public override void Start () {
		base.Start ();
		
	}
	
	/// <summary>
	/// Appends one set per slot object, so list index i matches slot i. The focus, clear and text
	/// methods depend on this having run.
	/// </summary>
	public void SetSaveSlotButtnEvent(System.Action<int> buttonAction) {
		for(int i=0; i<saveDataObjectList.Count; i++)
			saveSlotButtonSetList.Add (new UILabelButtonSet(i, saveDataObjectList[i], buttonAction));
	}

	#region animation
	/// <summary>
	/// The timer is set to 0 rather than reduced, so any time past 0.3 seconds is dropped. Example:
	/// index 3 increments to 4, which exceeds Count - 1 = 3, so it wraps to 0.
	/// </summary>
	public void Update() {
		spriteAnimTimer += Time.deltaTime;
		if(spriteAnimTimer > spriteAnimTime) {
			spriteAnimTimer = 0.0f;
			spriteAnimIndex++;
			if(spriteAnimIndex > spriteNameList_ComputerMonitor.Count - 1) {
				spriteAnimIndex = 0;
			}
			sprite_computerMonitor.spriteName = spriteNameList_ComputerMonitor[spriteAnimIndex];
		}
	}
	#endregion
	
	#region Message
	public void FadeInCheckSaveDataMessage() {
		uiFader.FadeIn(panel_CheckSaveData,0.3f);
	}

	public void FadeInCheckSaveDataMessage(System.Action callback) {
		uiFader.FadeIn(panel_CheckSaveData,0.3f, callback);
	}

	public void FadeOutCheckSaveDataMessage(System.Action callback = null) {
		uiFader.FadeOut(panel_CheckSaveData,0.3f,callback);
	}

	#endregion
	
	public void ShowSaveYNDialogue() {
		panel_SaveYN.enabled = true;
	}
	
	public void CloseSaveYNDialogue() {
		panel_SaveYN.enabled = false;
	}
	
	/// <summary>
	/// Re-enables all slot buttons and switches NGUI to controller mode, so setting hoveredObject
	/// gives that slot the focus. A slotNo outside the list throws.
	/// </summary>
	public void SetFocusOnSaveFile(int slotNo) {
		saveSlotButtonSetList.ForEach (c => {
			c.uiButton.enabled = true;
		});
		UICamera.currentScheme = UICamera.ControlScheme.Controller;
		UICamera.hoveredObject =
			saveSlotButtonSetList [slotNo].gameObject;
		
	}
	
	public void DisableSaveFileButton() {
		saveSlotButtonSetList.ForEach(c => {
			c.uiButton.enabled = false;
		});
	}

	public void SaveDataListClear() {
		saveSlotButtonSetList.ForEach (sl => {
			sl.uiLabel.text = EMPTYMESSAGE;
		});
	}

	public void SetSaveDataListText(int slotNo, string savedatainfo) {
		saveSlotButtonSetList[slotNo].uiLabel.text = savedatainfo;
	}

	#region MultiLanguage
	public override void SetLanguage () {
		label_Title.text = multiLanguageManager.GetText(MultiLang.MenuMessage.GAMESAVE);

		label_Save.text = multiLanguageManager.GetText(MultiLang.MenuMessage.SAVE);
		label_Back.text = multiLanguageManager.GetText(MultiLang.MenuMessage.BACK);

		label_CheckSaveDataMessage.text = multiLanguageManager.GetText(MultiLang.MenuMessage.CHECK_SAVEDATA);
		label_SaveYNMessage.text = multiLanguageManager.GetText(MultiLang.MenuMessage.OVERRIDE_SAVEDATA);
		label_SaveYNMessage_Yes.text = multiLanguageManager.GetText(MultiLang.MenuMessage.YES);
		label_SaveYNMessage_No.text = multiLanguageManager.GetText(MultiLang.MenuMessage.NO);
	}

	#endregion
}

public class UILabelButtonSet {
	public int no;
	public GameObject gameObject;
	public UILabel uiLabel;
	public UIButton uiButton;

	/// <summary>
	/// The click delegate captures the constructor's no, so each button reports its own slot. The
	/// object must carry both a UILabel and a UIButton.
	/// </summary>
	public UILabelButtonSet(int no, GameObject slotObject, System.Action<int> buttonAction) {
		this.no = no;
		gameObject = slotObject;
		uiLabel = slotObject.GetComponent<UILabel> ();
		uiButton = slotObject.GetComponent<UIButton> ();
		EventDelegate.Add (uiButton.onClick, delegate {
			buttonAction(no);
		});
	}

}
