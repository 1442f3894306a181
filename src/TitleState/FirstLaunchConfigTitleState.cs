/*
 * Runs the first-launch setup, entered from the title when no system save exists. The player
 * picks a language on UI_LanguageConfig, then a CRT effect on UI_Title_SelectCRTEffect, where
 * hovering a choice previews it and clicking keeps it. Each choice takes effect at once; the
 * system data is then saved and control returns through the done callback.
 */
using System;
using UITitleGroup;
using UnityEngine;

namespace TitleState
{
    public class FirstLaunchConfigTitleState : ITitleState
    {
        UI_LanguageConfig ui_LanguageConfig;

        UI_Title_SelectCRTEffect ui_SelectCRTEffect;

        ScreenEffect screenEffect;

        /// <summary>
        /// Called once the system data has been written.
        /// </summary>
        Action doneCallback;

        public FirstLaunchConfigTitleState(Action callback)
        {
            doneCallback = callback;
            ui_LanguageConfig = UIBase<UI_LanguageConfig>.Instance;
            ui_SelectCRTEffect = UnityEngine.Object.FindObjectOfType<UI_Title_SelectCRTEffect>();
            screenEffect = SingletonMonoBehaviour<ScreenEffect>.Instance;

            // The language buttons' onClick call SelectJapanese/SelectEnglish, which pass the
            // choice here.
            ui_LanguageConfig.SetButtonCallback(SelectLanguage);
            ui_LanguageConfig.ShowWithFade(1f, null);
        }

        void SelectLanguage(SystemLanguage language)
        {
            var multiLanguageManager = SingletonMonoBehaviour<MultiLanguageManager>.Instance;
            multiLanguageManager.SetGameLanguage(language);
            multiLanguageManager.SetLanguageListCycleIndex(language);

            // The title's start prompt took its text before the choice.
            UIBase<UI_Title>.Instance.SetLanguage();

            ui_LanguageConfig.HideWithFade(1f, ShowCRTEffectSelect);
        }

        void ShowCRTEffectSelect()
        {
            // In the order of ScreenEffect.CRTEffectMode.
            var triggers = new[] { ui_SelectCRTEffect.trigger_WithNoise, ui_SelectCRTEffect.trigger_WithoutNoise, ui_SelectCRTEffect.trigger_Off };
            for (int i = 0; i < triggers.Length; i++)
            {
                var mode = (ScreenEffect.CRTEffectMode)i;
                EventDelegate.Add(triggers[i].onHoverOver, () => screenEffect.SetCRTEffectMode(mode));
                EventDelegate.Add(triggers[i].GetComponent<UIButton>().onClick, () => SelectCRTEffect(mode));
            }

            // The buttons come on after the fade; the hover starts on the current mode.
            ui_SelectCRTEffect.Show(1f);
            UICamera.hoveredObject = triggers[screenEffect.GetCRTEffectModeInt()].gameObject;
        }

        void SelectCRTEffect(ScreenEffect.CRTEffectMode mode)
        {
            screenEffect.SetCRTEffectMode(mode);

            ui_SelectCRTEffect.HideWithFade(1f, () =>
            {
                // The callback runs whether or not the save succeeded.
                SaveDataFileIO.Instance.SaveSystemData((bool isSucceed) => { doneCallback(); });
            });
        }
    }
}
