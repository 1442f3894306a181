/*
 * A panel for choosing a screen-noise option. It starts invisible with its child buttons disabled,
 * and can be shown either at once or with a UIFader fade. Hiding it clears the hover handlers,
 * disables the buttons and drops the NGUI hover target while the fade out runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UITitleGroup
{
	[RequireComponent(typeof(UIFader))]
	public class UI_Title_SelectCRTEffect : MonoBehaviour
	{
		private UIPanel thisPanel;

		private List<UIButton> crtEffectSelectButtonList = new List<UIButton>();

		private UIFader uiFader;

		public UIEventTrigger trigger_WithNoise;

		public UIEventTrigger trigger_WithoutNoise;

		public UIEventTrigger trigger_Off;

		private void Awake()
		{
			this.uiFader = base.GetComponent<UIFader>();
			this.thisPanel = base.GetComponent<UIPanel>();
			// The buttons are collected once, in Awake, so children added later are not in this
			// list.
			this.crtEffectSelectButtonList = this.thisPanel.gameObject.GetComponentsInChildren<UIButton>().ToList<UIButton>();
			this.thisPanel.alpha = 0f;
			this.crtEffectSelectButtonList.ForEach(delegate(UIButton button)
			{
				button.enabled = false;
			});
		}

		public void Show()
		{
			this.thisPanel.alpha = 1f;
			this.EnableButtons();
		}

		public void Show(float fadeTime)
		{
			this.uiFader.FadeIn(this.thisPanel, fadeTime, this.EnableButtons);
		}

		private void EnableButtons()
		{
			this.crtEffectSelectButtonList.ForEach(delegate(UIButton button)
			{
				button.enabled = true;
			});
		}

		public void HideWithFade(float fadeTime, Action callback)
		{
			// Clearing the hover handlers stops any choice from reacting to hover while the panel
			// fades out.
			this.trigger_WithNoise.onHoverOver.Clear();
			this.trigger_WithoutNoise.onHoverOver.Clear();
			this.trigger_Off.onHoverOver.Clear();
			this.uiFader.FadeOut(this.thisPanel, fadeTime, callback);
			this.crtEffectSelectButtonList.ForEach(delegate(UIButton button)
			{
				button.enabled = false;
			});
			// Clears NGUI's hovered object so that no panel button remains the hover target.
			UICamera.hoveredObject = null;
		}
	}
}
