/*
 * Shows the main menu with a layout that depends on console mode and on whether save data exists.
 * It hides the exit button, or the continue and load buttons, as needed. It rewires up/down key
 * navigation so it wraps past the hidden buttons. It enables the buttons and sets controller focus
 * only once the fade-in ends.
 */
using UnityEngine;

public class UI_TitleMenu : UIBase<UI_TitleMenu> {
	public UILabel label_Continue;
	public UILabel label_LoadGame;
	public UILabel label_NewGame;
	public UILabel label_Option;
	public UILabel label_Exit;

	GameObject continueButtonObject;
	GameObject newGameButtonObject;
	GameObject loadGameButtonObject;
	GameObject optionButtonObject;
	GameObject exitButtonObject;

	UIKeyNavigation keyNav_Continue;
	UIKeyNavigation keyNav_NewGame;
	UIKeyNavigation keyNav_Option;
	UIKeyNavigation keyNav_Exit;


	public override void Awake () {
		base.Awake ();
		continueButtonObject = label_Continue.gameObject;
		loadGameButtonObject = label_LoadGame.gameObject;
		newGameButtonObject = label_NewGame.gameObject;
		optionButtonObject = label_Option.gameObject;
		exitButtonObject = label_Exit.gameObject;
		
		keyNav_Continue = label_Continue.GetComponent<UIKeyNavigation>();
		keyNav_NewGame = label_NewGame.GetComponent<UIKeyNavigation>();
		keyNav_Exit = label_Exit.GetComponent<UIKeyNavigation>();
		keyNav_Option = label_Option.GetComponent<UIKeyNavigation>();

		// Buttons stay disabled until the fade in ShowWithFade completes.
		UIButtonEnabled (false);
	}

	/// <summary>
	/// With save data, Continue's up goes to the bottom button (Option in console mode, Exit
	/// otherwise), and that button's down returns to Continue. Without save data, New Game is the
	/// top button and its up goes to that bottom button.
	/// </summary>
	public void ShowWithFade(bool isConsoleMode, bool isSaveDataExisted){
		SetLanguage ();
		exitButtonObject.SetActive (!isConsoleMode);
		//SaveDataが存在していなかった場合LoadButtonを消す
		if(isSaveDataExisted) {
			continueButtonObject.SetActive (true);
			loadGameButtonObject.SetActive (true);
			keyNav_NewGame.onUp = loadGameButtonObject;

			if(isConsoleMode){
				keyNav_Continue.onUp = optionButtonObject;
				keyNav_Option.onDown = continueButtonObject;
			}
			else{
				keyNav_Continue.onUp = exitButtonObject;
				keyNav_Exit.onDown = continueButtonObject;
			}
		}
		else {
			continueButtonObject.SetActive (false);
			loadGameButtonObject.SetActive (false);
			keyNav_NewGame.onUp = isConsoleMode?optionButtonObject:exitButtonObject;
		}

		// Focus goes to Continue when it is shown, and to New Game otherwise.
		base.ShowWithFade(2.0f, ()=>{
			base.UIButtonEnabled (true);

			if(isSaveDataExisted) {
				UICamera.hoveredObject = continueButtonObject;
			} else {
				UICamera.hoveredObject = newGameButtonObject;	//hack
			}

		});
	}

	#region MultiLanguage

	public override void SetLanguage(){
		label_LoadGame.text = multiLanguageManager.GetText (MultiLang.MenuMessage.LOADGAME);
		label_Continue.text = multiLanguageManager.GetText (MultiLang.MenuMessage.CONTINUE);
		label_NewGame.text = multiLanguageManager.GetText (MultiLang.MenuMessage.NEWGAME);
		label_Option.text = multiLanguageManager.GetText (MultiLang.MenuMessage.OPTIONS);
		label_Exit.text = multiLanguageManager.GetText (MultiLang.MenuMessage.EXIT);
	}
	#endregion MultiLanguage

	public override void Hide() {
		base.Hide ();
		base.UIButtonEnabled (false);
	}
}
