/*
 * Drives a puzzle screen with a three-cylinder number lock and a simpler container view. Awake
 * pairs each anchor label with a 3D cylinder object found by the same name, and records it in both
 * a plain list and a cycle list. Initialize then picks the current cylinder, which the focus,
 * rotate and label methods all act on, so it must run before them. Each cylinder keeps a digit
 * from 0 to 9 and its starting rotation. GetCullentNumer folds the three digits into one value,
 * which both rotate methods return after each turn.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Puzzle : UIBase<UI_Puzzle> {

	private UI3DManager ui3DManager;

	// UI Labels
	public List<UILabel> labelList_numberLockAnchors = new List<UILabel>();
	public UILabel label_ExitButton;
	public UILabel label_MoveKey;
	public UILabel label_Move;
	public UILabel label_L1Button;
	public UILabel label_R1Button;
	public UILabel label_ResetPositionButton;
	public UILabel label_ContainerExitButton;
	public UILabel label_Message;

	// Number Lock
	public UIPanel panel_NumberLock;

	private List<NumberLockCylinderInfo> numberLockInfoList = new List<NumberLockCylinderInfo>();

	// number lock rotation
	private NumberLockCylinderInfo selectedCylinderInfo;

	//Container
	public UIPanel panel_Container;

	// numberlock setup
	private CycleList<NumberLockCylinderInfo> numberLockCylinderCycleList = new CycleList<NumberLockCylinderInfo>();

	/// <summary>
	/// Rotations are captured here, so ResetCylinder returns each cylinder to its pose at Awake
	/// time rather than to any later one. Each label's name is the key used to look up its cylinder
	/// under NumberLock.
	/// </summary>
	public override void Awake() {
		ui3DManager = UI3DManager.Instance;

		panel_NumberLock.alpha = 0;
		panel_Container.alpha = 0;

		foreach(var label in labelList_numberLockAnchors) {
			var numberLockCylinder = new NumberLockCylinderInfo();
			numberLockCylinder.name = label.name;
			numberLockCylinder.cylinderObject = ui3DManager.GetUI3DPuzzleFromName("NumberLock", numberLockCylinder.name);
			numberLockCylinder.anchorLabel = label;
			numberLockCylinder.defaultRotation = numberLockCylinder.cylinderObject.transform.rotation;
			numberLockInfoList.Add(numberLockCylinder);
			numberLockCylinderCycleList.Add(numberLockCylinder);
			label.enabled = false;
		}

		labelList_numberLockAnchors.ForEach (a => {
			a.enabled = false;
		});

		base.Awake();
	}

	/// <summary>
	/// Resets the cycle index and takes its current entry. Until this runs, selectedCylinderInfo is
	/// null and the label and rotate methods would throw on it.
	/// </summary>
	public void Initialize() {
		numberLockCylinderCycleList.ResetIndex();
		selectedCylinderInfo = numberLockCylinderCycleList.Current();
	}

	/// <summary>
	/// Hides every anchor label, then shows only the selected one, so exactly one cylinder is
	/// marked at a time.
	/// </summary>
	void ChangeNumberLockUILabel() {
		numberLockInfoList.ForEach(n => {
			n.anchorLabel.enabled = false;
		});
		selectedCylinderInfo.anchorLabel.enabled = true;
	}

	public override void Start()
	{
		base.Start();
	}

	#region UI_Show_Hide

	/// <summary>
	/// Labels are read again from the language manager on every show, so a language change made
	/// while the screen was hidden is picked up.
	/// </summary>
	public override void Show() {
		base.Show();
		SetLanguage();

	}

	public override void ShowWithFade(float fadeSpeed, System.Action callback) {
		base.ShowWithFade(fadeSpeed, callback);
		SetLanguage();
	}

	public override void Hide () {
		base.Hide();
	}

	public override void HideWithFade(float fadeSpeed, System.Action callback) {
		base.HideWithFade(fadeSpeed, callback);
	}

	#endregion

	#region Container Puzzle
	
	public void ShowContainerPuzzle() {
		label_Message.text = string.Empty;
		panel_Container.alpha = 1;
	}

	#endregion

	#region Number Lock Puzzle

	// Show CylinderPuzzler
	public void Show3DUIPuzzle(string puzzleName) {
		ui3DManager.ShowPuzzleObject(puzzleName);
		ChangeNumberLockUILabel();
		label_Message.text = string.Empty;
		panel_NumberLock.alpha = 1;
	}
	
	/// <summary>
	/// Any string other than Right or Left keeps the current selection and only refreshes the
	/// labels.
	/// </summary>
	public void ChangeNumberLockAnchorFocus(string direction) {

		switch(direction) {
		case "Right":
			selectedCylinderInfo = numberLockCylinderCycleList.Next();
			break;
		case "Left":
			selectedCylinderInfo = numberLockCylinderCycleList.Previous();
			break;
		}
		ChangeNumberLockUILabel();
	}

	/// <summary>
	/// Each digit is 36 degrees, so ten steps make a full turn. Up lowers the digit. At 0 it wraps
	/// to 9 by restoring the default pose and turning +36, which is the same pose that nine Down
	/// steps of -36 reach (-324).
	/// </summary>
	public int RotateSelectedCylinderUp() {
		if(selectedCylinderInfo.number == 0) {
			selectedCylinderInfo.number = 9;
			selectedCylinderInfo.cylinderObject.transform.rotation = selectedCylinderInfo.defaultRotation;
			selectedCylinderInfo.cylinderObject.transform.Rotate(new Vector3(36,0,0));
		}
		else {
			selectedCylinderInfo.number--;
			selectedCylinderInfo.cylinderObject.transform.Rotate(new Vector3(36,0,0));
		}
        return GetCullentNumer();
	}

	/// <summary>
	/// Down raises the digit and turns -36. From 9 it wraps to 0 by restoring the default pose
	/// directly, which equals ten steps of -36.
	/// </summary>
	public int RotateSelectedCylinderDown() {
		if(selectedCylinderInfo.number == 9) {
			selectedCylinderInfo.number = 0;
			selectedCylinderInfo.cylinderObject.transform.rotation = selectedCylinderInfo.defaultRotation;

		}
		else {
			selectedCylinderInfo.number++;
			selectedCylinderInfo.cylinderObject.transform.Rotate(new Vector3(-36,0,0));
		}
        return GetCullentNumer();
	}

	/// <summary>
	/// Needs cylinders named exactly Left, Middle and Right. Example: digits 4, 0 and 7 give 400 +
	/// 0 + 7 = 407.
	/// </summary>
	private int GetCullentNumer() {
		NumberLockCylinderInfo numberLock = numberLockInfoList.Find (n => n.name == "Left");
		int currentNumber = numberLock.number * 100;
		numberLock = numberLockInfoList.Find (n => n.name == "Middle");
		currentNumber += numberLock.number * 10;
		numberLock = numberLockInfoList.Find (n => n.name == "Right");
		currentNumber += numberLock.number;
		return currentNumber;
	}

	/// <summary>
	/// Hides the 3D objects and anchor labels, but leaves panel alphas and the stored digits
	/// unchanged.
	/// </summary>
	public void DisableAllPuzzle() {
		ui3DManager.DisableAllPuzzleObject();
		labelList_numberLockAnchors.ForEach (a => {
			a.enabled = false;
		});
	}
	#endregion MultiLanguage

	public override void SetLanguage ()
	{
		label_ExitButton.text = MultiLanguageManager.Instance.GetText(MultiLang.MenuMessage.EXIT);
		label_MoveKey.text = MultiLanguageManager.Instance.GetText(MultiLang.MenuMessage.MOVE_KEYBOARD);
		label_Move.text = MultiLanguageManager.Instance.GetText(MultiLang.MenuMessage.MOVE);
		label_L1Button.text = MultiLanguageManager.Instance.GetText(MultiLang.MenuMessage.PREVIOUS);
		label_R1Button.text = MultiLanguageManager.Instance.GetText(MultiLang.MenuMessage.NEXT);
		label_ResetPositionButton.text = MultiLanguageManager.Instance.GetText(MultiLang.MenuMessage.RESETPOSITION);
		label_ContainerExitButton.text = MultiLanguageManager.Instance.GetText(MultiLang.MenuMessage.EXIT);
	}

	public void EnableSubtitle(MultiLang.OneLineScenario oneLineScenario) {
		label_Message.text = MultiLanguageManager.Instance.GetText(oneLineScenario);
	}

	/// <summary>
	/// Puts every cylinder back to 0 and its Awake pose. The selected cylinder and the anchor
	/// labels stay as they were.
	/// </summary>
	public void ResetCylinder() {
		numberLockInfoList.ForEach (nlc => {
			nlc.cylinderObject.transform.rotation = nlc.defaultRotation;
		});

		numberLockInfoList.ForEach(nlc => {
			nlc.number = 0;
		});
	}
}

public class NumberLockCylinderInfo {
	public string name;
	public int number;
	public UILabel anchorLabel;
	public GameObject cylinderObject;
	public Quaternion defaultRotation;
}
