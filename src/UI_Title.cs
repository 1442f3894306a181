/*
 * Runs the title screen: splash logos, the start prompt, the main menu and load menu children, and
 * the menu buttons' click handlers. Callers step through these methods in sequence.
 * IsStartButtonEnable tells them when the start prompt has finished fading in and may accept
 * input. Hiding with fade also hides both child menus.
 */
using UnityEngine;
using System.Collections;

public class UI_Title : UIBase<UI_Title> {

	public TitleState.TitleStateController titlStateController;

	public UILabel demoLabel;
	public UILabel versionLabel;
	public UILabel pushStartLabel;
	public UITexture titleLogoUITexture;
	public UITexture advertizePublishersLogo;
	public UITexture advertizeStudioLogo;
	public UIPanel basePanel;

	public UI_TitleMenu ui_TitleMenu;

	public Texture2D titleLogoTexture;
	public Texture2D titleLogoSUTexture;

	public UI_LoadMenu ui_LoadMenu;
	public UI_Config ui_GamePadSetting;

	private Coroutine advetiseCoroutine;

	public UIButton continueButton;
	public UIButton newGameButton;
	public UIButton loadGameButton;
	public UIButton optionsButton;
	public UIButton exitButton;

	/// <summary>
	/// False while the prompt is fading in or out; true only after a fade-in completes.
	/// </summary>
	public bool IsStartButtonEnable { get; private set; }

	#region Title_Draw

	public void ShowDemoLabel(bool isDemo) {
		demoLabel.enabled = isDemo;
	}

	public void ShowTitleLogo(bool isSurvival) {
		titleLogoUITexture.mainTexture = isSurvival? titleLogoSUTexture : titleLogoTexture;
	}

	public void ShowTitleLogoWithFade() {
		uiFader.FadeIn(titleLogoUITexture, 2.0f);
	}

	public void ShowTitleLogoWithFade(System.Action callBack) {
		uiFader.FadeIn(titleLogoUITexture, 2.0f, callBack);
	}

	public void HideLogoTexture() {
		titleLogoUITexture.alpha = 0;
		titleLogoUITexture.enabled = false;
	}

	#endregion Title_Draw
	#region UI_Show_Hide
	/// <summary>
	/// Resets the screen to a blank base, with the prompt, version and logo all hidden, before the
	/// splash or logo steps run.
	/// </summary>
	public override void Show() {
		UICamera.currentScheme = UICamera.ControlScheme.Controller;
		base.Show();
		SetLanguage();
		basePanel.alpha = 1;
		pushStartLabel.enabled = false;
		versionLabel.enabled = false;

		HideLogoTexture();
	}

	public override void HideWithFade(float fadeSpeed = DEFAULT_FADESPEED, System.Action callback = null) {
		base.HideWithFade (fadeSpeed, callback);
		ui_TitleMenu.Hide ();
		ui_LoadMenu.Hide ();
	}

	//Title Menu====================
	public void ShowTitleMenu(bool isConsoleMode, bool isSaveDataExisted) {
		ui_TitleMenu.ShowWithFade(isConsoleMode, isSaveDataExisted);

	}

	/// <summary>
	/// Clears NGUI's hovered object, so focus does not stay on a menu button after the menu hides.
	/// </summary>
	public void HideTitleMenu() {
		UICamera.hoveredObject = null;	//hack
		ui_TitleMenu.Hide ();
	}

	//LoadMenu=======================
	public void ShowLoadMenuWithFade(System.Action callback) {
		ui_LoadMenu.SetLanguage();
		ui_LoadMenu.ShowWithFade(1.0f, callback);
	}

	public void HideLoadMenu() {
		ui_LoadMenu.Hide();
	}
	//Controller select================
	public void ShowStartButtonWithFade(System.Action callback) {
		IsStartButtonEnable = false;
		uiFader.FadeIn(pushStartLabel, 2.0f, ()=> {
			IsStartButtonEnable = true;
			callback();
		});
	}

	/// <summary>
	/// Input is blocked from the start of the fade-out, not from its end.
	/// </summary>
	public void HideStartButtonWithFade(System.Action callback) {
		IsStartButtonEnable = false;
		uiFader.FadeOut (pushStartLabel, 2.0f, ()=>{
			callback ();
		});
	}

	public void DisableControllerSelect(System.Action callback) {
		ui_GamePadSetting.HideWithFade (1.0f, callback);
	}

	#endregion


	/// <summary>
	/// Only disables the logo texture; panels, labels and child menus keep their state.
	/// </summary>
	public override void Hide() {
		titleLogoUITexture.enabled = false;
	}
	#region Load Menu Data
	
	public void SetSaveDataInfoLabelText(string text) {
		ui_LoadMenu.SetSaveDataInfoLabelText (text);
	}
	#endregion
	#region MultiLanguage

	/// <summary>
	/// Sets the language of the start prompt.
	/// </summary>
	public override void SetLanguage() {
		pushStartLabel.text = multiLanguageManager.GetText(MultiLang.MenuMessage.START);
	}

	#endregion
	#region Advertisement

	public void StartAdvertiseSequence(System.Action callback) {
		versionLabel.enabled = false;
		advetiseCoroutine = StartCoroutine(AdvertiseSequence(callback));
	}

	/// <summary>
	/// Each logo fades in over 2 seconds and out over 2 seconds. Each 7-second wait leaves a pause
	/// before the next step, so the callback fires after 14 seconds.
	/// </summary>
	IEnumerator AdvertiseSequence(System.Action callback) {
		uiFader.FadeInOut(advertizePublishersLogo, 2.0f, 2.0f);
		yield return new WaitForSeconds(7.0f);
		uiFader.FadeInOut(advertizeStudioLogo, 2.0f, 2.0f);
		yield return new WaitForSeconds(7.0f);

		callback();
	}

	/// <summary>
	/// Stops both fades and the coroutine, so the callback given to StartAdvertiseSequence is not
	/// called. StartAdvertiseSequence must have run first, so that there is a coroutine to stop.
	/// </summary>
	public void SkipAdvertise() {
		uiFader.CancelFadeInOut(advertizePublishersLogo);
		uiFader.CancelFadeInOut(advertizeStudioLogo);
		StopCoroutine(advetiseCoroutine);
	}

	#endregion

	public void ShowVersion(string version) {
		versionLabel.text = version;
		versionLabel.enabled = true;
	}

	/// <summary>
	/// Each Set call replaces the button's delegate, so a click runs only the newest one.
	/// </summary>
	public void SetContinueButtonAction(EventDelegate.Callback callback) {
		EventDelegate.Set(continueButton.onClick, callback);
	}

	public void SetNewGameButtonAction(EventDelegate.Callback callback) {
		EventDelegate.Set(newGameButton.onClick, callback);
	
	}

	public void SetLoadGameButtonAction(EventDelegate.Callback callback) {
		EventDelegate.Set(loadGameButton.onClick, callback);
	}

	public void SetOptionsButtonAction(EventDelegate.Callback callback) {
		EventDelegate.Set(optionsButton.onClick, callback);
	}

	public void SetExitButtonAction(EventDelegate.Callback callback) {
		EventDelegate.Set(exitButton.onClick, callback);
	}

}
