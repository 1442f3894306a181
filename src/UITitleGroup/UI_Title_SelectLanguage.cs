/*
 * A language picker panel built on UIBase. Both show paths apply the language setting and then
 * give NGUI hover to the first language button.
 */
using System;
using UnityEngine;

namespace UITitleGroup
{
	[RequireComponent(typeof(UIFader))]
	public class UI_Title_SelectLanguage : UIBase<UI_Title_SelectLanguage>
	{
		public GameObject languageFirstSelectButtonObject;

		public override void Show()
		{
			base.Show();
			this.SetLanguage();
			UICamera.hoveredObject = this.languageFirstSelectButtonObject;
		}

		public override void ShowWithFade(float fadeSpeed = DEFAULT_FADESPEED, Action callback = null)
		{
			base.ShowWithFade(fadeSpeed, callback);
			this.SetLanguage();
			UICamera.hoveredObject = this.languageFirstSelectButtonObject;
		}
	}
}
