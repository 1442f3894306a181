/*
 * Turns a named scenario sheet into a list of timed takes and plays them on one coroutine.
 * StartCutScene has ReadTakeListFromScenario turn each row into a closure over that row's string
 * and float values, chosen by the row's event type. It then asks the sound manager to load the
 * voices and music the sheet names, and starts RunTakeCorutine. A take that waits for a button
 * stops the coroutine after its action; MGCutSceneState later calls ResumeScenario, which restarts
 * the same enumerator so play carries on with the next take. A separate path shows a sheet's
 * subtitle lines one by one at high resolution and then calls back.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class CutSceneMotor : SingletonMonoBehaviour<CutSceneMotor>
{
    /// <summary>
    /// Enumerator of the scenario now playing. StopScenario and ResumeScenario act on this one
    /// object, and it is set back to null after the last take has run, after which both only log a
    /// warning.
    /// </summary>
    IEnumerator currentCorutine;
    /// <summary>
    /// Called once when the high-resolution subtitle list has been shown, then cleared.
    /// </summary>
    Action callbackWhenStringListFinish;
    StageObject.Player player;
    UI_CutScene ui_CutScene;


    /// <summary>
    /// The player and the cut-scene UI are read once here, so takes built later, such as
    /// PlayerInvisible and SetTextureID, use these references rather than looking them up again.
    /// </summary>
    void Awake()
    {
        CheckInstance();
        DontDestroyOnLoad(gameObject);

        player= Main.Instance.Player;
        ui_CutScene = UI_CutScene.Instance;
    }

    /// <summary>
    /// Order matters: the take list and its enumerator are built first, the sheet's sounds are
    /// requested next, and only then is the coroutine started, so loading is asked for before the
    /// first take runs.
    /// </summary>
    public void StartCutScene(string scenarioName)
    {
        // In demo mode this one scenario is swapped for its demo sheet, and every later step,
        // including sound loading and the name an ending take records as played, uses the swapped
        // name.
        if (scenarioName == "Office2_First" && Main.Instance.IsDemoMode)
        {
            scenarioName = "Office2_First_DemoMode";
        }
        List<ScenarioTake> scenarioTakeList = ReadTakeListFromScenario(scenarioName);
        currentCorutine=RunTakeCorutine(scenarioTakeList);
        LoadSoundFileFromScenario(scenarioName);
        StartCoroutine(currentCorutine);
    }


    /// <summary>
    /// Preloads per row: any row with a voice file loads that voice, and PlayBGM or PlayBGMWithFade
    /// rows load the track named in their string parameter, the same value those takes later play.
    /// A missing sheet logs and loads nothing. RunTakeCorutine clears this data when the scenario
    /// finishes.
    /// </summary>
    void LoadSoundFileFromScenario(string scenarioName)
    {
        var musicsheet = MultiLanguageManager.Instance.GetCutSceneData(scenarioName);
        if (musicsheet == null)
        {
            Debug.Log("not found scenario " + scenarioName);
            return;
        }

        foreach (var param in musicsheet.list)
        {
            if (!string.IsNullOrEmpty(param.voiceFileName))
            {
                RENTELIO.SoundManager.Instance.LoadVoiceData(param.voiceFileName);
            }
            if(param.eventType == "PlayBGM" || param.eventType == "PlayBGMWithFade")
            {
                RENTELIO.SoundManager.Instance.LoadBGMData(param.param_string);
            }

            
        }
    }

    /// <summary>
    /// Pauses rather than ends: the enumerator keeps its place, so ResumeScenario continues from
    /// its last yield.
    /// </summary>
    public void StopScenario()
    {

        if ((currentCorutine) != null)
        {
            StopCoroutine(currentCorutine);
        }
        else
        {
            Debug.LogWarning("no current corutine");
        }
    }

    public void ResumeScenario()
    {
        if ((currentCorutine) != null)
        {
            StartCoroutine(currentCorutine);
        }
        else
        {
            Debug.LogWarning("no current corutine");
        }
    }

    /// <summary>
    /// For each take, the action runs first, then the scenario pauses if the take waits for a
    /// button, then the take's wait is yielded if positive. Example: a ShowText row with float 3
    /// runs the text action, stops the coroutine and yields a 3-second wait; when ResumeScenario
    /// restarts the enumerator, it carries on after that yield with the next take. Takes with no
    /// wait and no button all run in the same frame.
    /// </summary>
    IEnumerator RunTakeCorutine(List<ScenarioTake> scenarioTakeList)
    {
        IEnumerator thisCorutine = currentCorutine;
        foreach (var scenarioTake in scenarioTakeList)
        {
            if(scenarioTake.action != null)
            {
                scenarioTake.action();
                Debug.Log("Event: " + scenarioTake.eventTypeName);
            }

            if (scenarioTake.isButtonWait)
            {
                StopCoroutine(thisCorutine);
                // The stop takes effect at the next yield, so a take with no wait yields here.
                if (scenarioTake.waitTime <= 0)
                {
                    yield return null;
                }
            }

            if (scenarioTake.waitTime>0)
            {
                yield return new WaitForSeconds(scenarioTake.waitTime);
            }
        }
        // Reached only when every take has run, so a scenario that is stopped and never resumed
        // does not clear its sound data here; nor does one that has chained to a next scenario.
        if (currentCorutine != thisCorutine) yield break;
        RENTELIO.SoundManager.Instance.ClearCutSceneSoundData();
        currentCorutine = null;
    }

    /// <summary>
    /// Joins every non-empty subtitle of the sheet, in row order, with the platform newline; for
    /// example, rows "A", "" and "B" give "A", a newline, then "B". A missing sheet gives an empty
    /// string. No takes are built or run.
    /// </summary>
    public string ReadCutSceneTextForLog(string scenarioName)
    {
        var cutSceneData = MultiLanguageManager.Instance.GetCutSceneData(scenarioName);
        if (cutSceneData == null)
        {
            Debug.Log("not found scenario " + scenarioName);
            return string.Empty;
        }

        
        var messageStringList = cutSceneData.list.Where((p)=> { return !string.IsNullOrEmpty(p.name); }).Select((p) => { return p.name; }).ToArray();
        return string.Join(Environment.NewLine, messageStringList);
    }

    /// <summary>
    /// Collects the sheet's non-empty subtitles, in row order, and shows them one at a time. The
    /// digital glitch is switched off for the whole run and switched back on when the callback
    /// fires.
    /// </summary>
    public void StartHighResMessage(string scenarioName, Action callback)
    {
        SingletonMonoBehaviour<ScreenEffect>.Instance.EnableDigitalGlitch(false);
        callbackWhenStringListFinish = callback;
        var cutSceneData = MultiLanguageManager.Instance.GetCutSceneData(scenarioName);

        List<string> messageStringList = new List<string>();

        foreach (var param in cutSceneData.list)
        {
            string subtitle = param.name;

            if (!string.IsNullOrEmpty(subtitle))
            {
                messageStringList.Add(subtitle);
            }
        }


        Debug.Log("listcount " + messageStringList.Count);

        StartCoroutine(RunHighResUpperSubtitleMessage(messageStringList));
    }

    /// <summary>
    /// Each line is shown with 4 seconds passed to the effect, and 6 seconds pass before the next
    /// line, so three lines take 18 seconds before the callback runs.
    /// </summary>
    IEnumerator RunHighResUpperSubtitleMessage(List<string> messageStringList)
    {
        foreach (var str in messageStringList)
        {
            SingletonMonoBehaviour<HighResEffects>.Instance.EnableHighResUpperSubtitle(str, 4f);
            yield return new WaitForSeconds(6f);
        }
        
        // The glitch is turned back on only when a callback was stored; the callback is nulled
        // after it runs, so it fires once.
        if (callbackWhenStringListFinish != null)
        {
            callbackWhenStringListFinish();
            callbackWhenStringListFinish = null;
            SingletonMonoBehaviour<ScreenEffect>.Instance.EnableDigitalGlitch(true);
        }
    }

    /// <summary>
    /// Builds one take per row, in sheet order; a missing sheet gives an empty list, which
    /// RunTakeCorutine finishes at once. Values are copied into locals inside the loop, so each
    /// closure keeps its own row's values. Rows with an unknown type, and SetCameraLookPos rows,
    /// still add an empty take that neither acts nor waits.
    /// </summary>
    List<ScenarioTake> ReadTakeListFromScenario(string scenarioName)
    {
        List<ScenarioTake> scenarioTakeList = new List<ScenarioTake>();

        var musicsheet = MultiLanguageManager.Instance.GetCutSceneData(scenarioName);
        if (musicsheet == null)
        {
            Debug.Log("not found scenario " + scenarioName);
            return scenarioTakeList;
        }

        Debug.Log("scenario name " + scenarioName + " scenario length " + musicsheet.list.Count);

        foreach (var param in musicsheet.list)
        {
            var take = new ScenarioTake();

            var paramfloat = param.param_float;
            var paramString = param.param_string;

            string subtitle = param.name;
            string voiceFileName = param.voiceFileName;

            take.eventTypeName = param.eventType;

            switch (param.eventType)
            {
                case "PlayJingle":
                    take.action = () => { RENTELIO.SoundManager.Instance.PlayJingle(paramString); };
                    break;
                case "StopJingleWithFade":
                    take.action = () => { RENTELIO.SoundManager.Instance.StopJingleWithFade(paramfloat); };
                    break;
                // PlayBGM and PlayBGMWithFade call the same method and differ only in the fade
                // value: 0.01 against 2.
                case "PlayBGM":
                    take.action = () => { RENTELIO.SoundManager.Instance.PlayBGMWithFadeOnCutScene(paramString, 0.01f); };
                    break;
                case "PlayBGMWithFade":
                    take.action = () => { RENTELIO.SoundManager.Instance.PlayBGMWithFadeOnCutScene(paramString, 2f); };
                    break;
                case "StopBGM":
                    // A method group is bound to the sound manager instance when the list is
                    // built, whereas the lambdas look up their singletons when the take runs.
                    take.action = RENTELIO.SoundManager.Instance.StopBGM;
                    break;
                case "PlaySE":
                    take.action = () => { RENTELIO.SoundManager.Instance.PlaySE(paramString); };
                    break;
                case "StopSEWithFade":
                    take.action = () => { RENTELIO.SoundManager.Instance.StopSE(paramString, paramfloat); };
                    break;
                case "SetMode":
                    take.action = () => { MainGameState.MGCutSceneState.Instance.SetMode(paramString); };
                    break;
                case "SetStyle":
                    take.action = () => { MainGameState.MGCutSceneState.Instance.SetStyle(paramString); };
                    break;
                case "SetTextureID":
                    take.action = () => { ui_CutScene.SetTextureID(paramString); };
                    break;
                case "SetActor":
                    // Stage lookups happen when the take runs, so they act on whatever stage is
                    // current at that moment.
                    take.action = () => { StageObject.StageParent.CurrentInstance.cutSceneActorManager.EnableActor(paramString); };
                    break;
                case "SetAnimation":
                    take.action = () => 
                    {
                        StageObject.StageParent.CurrentInstance.cutSceneActorManager.SetCurrentActorAnimation(paramString);
                    };
                    break;
                case "StartActorAction":
                    take.action = () =>
                    {
                        StageObject.StageParent.CurrentInstance.cutSceneActorManager.StartActorAction(paramString);
                    };
                    break;
                case "EndActorAction":
                    take.action = () =>
                    {
                        StageObject.StageParent.CurrentInstance.cutSceneActorManager.EndActorAction(paramString);
                    };
                    break;
                    
                case "SetRoom":
                    take.action = () => { StageObject.StageParent.CurrentInstance.SetRoomEnable(paramString); };
                    break;
                case "ScreenBlackOut":
                    take.action = () => { SingletonMonoBehaviour<ScreenEffect>.Instance.EnableBlackCurtatin(); };
                    break;
                case "ScreenClear":
                    take.action = () => { SingletonMonoBehaviour<ScreenEffect>.Instance.DisableBlackCurtain(); };
                    break;

                case "SetCameraPos":
                    take.action = () => { MainGameState.MGCutSceneState.Instance.SetCamera(paramString); };
                    break;
                case "SetCameraLookPos":
                    break;
                case "ShowVideoMark":
                    take.action = () => { SingletonMonoBehaviour<ScreenEffect>.Instance.StartVideoMarkAnim(); };
                    break;

                // The row's float serves twice: it is the wait MGCutSceneState counts after the
                // text, and the coroutine's own yield. isButtonWait pauses the scenario here until
                // MGCutSceneState resumes it, by button or automatically depending on its mode.
                case "ShowText":
                    take.action = () =>
                    {
                        Debug.Log("sub: " + subtitle);
                        MainGameState.MGCutSceneState.Instance.ShowText(subtitle,paramfloat,voiceFileName);
                    };
                    take.waitTime = paramfloat;
                    take.isButtonWait = true;
                    break;

                case "FadeOutToBlackHighResFullScreenText":
                    take.action = () =>{ ui_CutScene.CloseHighResFullScreenTextWithFade(paramfloat); };
                    break;
                case "EndGameOnDemoMode":
                    take.action = () => { MainGameState.MGCutSceneState.Instance.EndGameDemoScene(); };
                    break;
                case "EndScene_ToInGame":
                    // scenarioName is the name this list was read with, so in demo mode the demo
                    // sheet's name is what gets recorded as played.
                    take.action = () => { MainGameState.MGCutSceneState.Instance.EndCutScene(scenarioName, paramString); };
                    break;
                case "EndScene_SetNextScenario":
                    take.action = () => { MainGameState.MGCutSceneState.Instance.SetNextScenario(paramString); };
                    take.isButtonWait = true;
                    break;
                case "EndScene_ToInGame_WithFade":
                    take.action = () => { MainGameState.MGCutSceneState.Instance.EndCutSceneWithFade(scenarioName, paramString, paramfloat); };
                    break;
                // The name is stored by MGCutSceneState and used up by a later EndScene_LoadStage
                // row, so this row must come before that one in the sheet.
                case "SetNextLoadStageStartPositonName":
                    take.action = () => { MainGameState.MGCutSceneState.Instance.SetNextLoadStageStartPositonName(paramString); };
                    break;
                case "EndScene_LoadStage":
                    take.action = () => { MainGameState.MGCutSceneState.Instance.ChangeToLoadState(paramString); };
                    break;
                case "EndScene_BackToTitle":
                    take.action = MainGameState.MainGameStateController.ChangeStateToTitle;
                    break;
                case "EndScene_GoToHighResToTitle":
                    take.action = MainGameState.MainGameStateController.ChangeStateToHighResTitle;
                    break;

                case "ScreenFadeIn":
                    take.action = () => { SingletonMonoBehaviour<ScreenEffect>.Instance.DisableBlackCurtainWithFade(paramfloat); };
                    break;
                case "ScreenFadeOut":
                    take.action = () => { SingletonMonoBehaviour<ScreenEffect>.Instance.EnableBlackCurtainWithFade(paramfloat); };
                    break;

                case "PlayerInvisible":
                    // player was cached in Awake, and the method group binds to it when the list
                    // is built.
                    take.action = player.Invisible;
                    break;
                case "PlayerResetAnimation":
                    take.action = player.ResetAnimation;
                    break;
                // Wait has no action, only the yield of the row's float.
                case "Wait":
                    take.waitTime = paramfloat;
                    break;

                case "AddItem":
                    take.action = () => { SingletonMonoBehaviour<PlayerStatus>.Instance.AddQuestItemInventory(paramString); };
                    break;
                case "AddKey":
                    // The float is truncated to an int, so 3 stays 3 and 2.9 becomes 2; the
                    // state-setting rows below do the same.
                    take.action = () => { SingletonMonoBehaviour<PlayerStatus>.Instance.AddDoorKeyList((int)paramfloat); };
                    break;

                case "SetStageDark":
                    // This row can only set the dark flag to true.
                    take.action = () => { SingletonMonoBehaviour<GameProgressManager>.Instance.SetDarkTimeFlag(paramString, true); };
                    break;
                case "SetStatusChangableObject_StageName":
                    take.action = () => { SingletonMonoBehaviour<GameProgressManager>.Instance.SavetStatusChangableObject_StageName(paramString); };
                    break;
                case "SetStatusChangableObjectState":
                    take.action = () => { SingletonMonoBehaviour<GameProgressManager>.Instance.SaveStatusChangableObject_StateInfo(paramString, (int)paramfloat); };
                    break;
                case "SetStatusChangableObjectStateInCutScene":
                    take.action = () => { StageObject.StageParent.CurrentInstance.SetStatusChangebleObjectStateFromSaveData(paramString, (int)paramfloat); };
                    break;
                case "WhiteNoiseEffectEnable":
                    take.action = () => { SingletonMonoBehaviour<GameProgressManager>.Instance.SetWhiteNoiseEffectEnabled(true); };
                    break;
                case "WhiteNoiseEffectDisable":
                    take.action = () => { SingletonMonoBehaviour<GameProgressManager>.Instance.SetWhiteNoiseEffectEnabled(false); };
                    break;
                case "WhiteNoiseEffectEnableInCutScene":
                    // The InCutScene variants set the effect directly on ScreenEffect, while the
                    // plain variants go through GameProgressManager.
                    take.action = () => { SingletonMonoBehaviour<ScreenEffect>.Instance.IsWhiteNoiseEffectEnabled = true; };
                    break;
                case "WhiteNoiseEffectDisableInCutScene":
                    take.action = () => { SingletonMonoBehaviour<ScreenEffect>.Instance.IsWhiteNoiseEffectEnabled = false; };
                    break;
                case "ClearHighResEndRoll":
                    take.action = SingletonMonoBehaviour<ScreenEffect>.instance.ClearHighResEndRoll;
                    break;
                case "SetSteamAchievement":
                    take.action = () => { SingletonMonoBehaviour<GameProgressManager>.Instance.SetAchievement(paramString); };
                    break;

                case "EnableBlackCurtainBehindText":
                    take.action = ()=> { UI_CutScene.Instance.EnableBlackCurtainBehindText(); };
                    break;
                case "EnableBlackCurtainBehindTextWithFade":
                    take.action = () => { UI_CutScene.Instance.EnableBlackCurtainBehindTextWithFade(paramfloat); };
                    break;
                case "DisableBlackCurtainBehindText":
                    take.action = () => { UI_CutScene.Instance.DisableBlackCurtainBehindText(); };
                    break;
                case "DisableBlackCurtainBehindTextWithFade":
                    take.action = () => { UI_CutScene.Instance.DisableBlackCurtainBehindTextWithFade(paramfloat); };
                    break;
                case "ChangeAmbientIntensity":
                    take.action = () => { RenderSettings.ambientIntensity = paramfloat; };
                    break;

                case "EnableAnalogGlitch":
                    take.action = () => { SingletonMonoBehaviour<ScreenEffect>.instance.EnableAnalogGlitch(true); };
                    break;
                case "DisableAnalogGlitch":
                    take.action = () => { SingletonMonoBehaviour<ScreenEffect>.instance.EnableAnalogGlitch(false); };
                    break;
                case "EnableUpperCanvasAnalogGlitch":
                    take.action = () => { SingletonMonoBehaviour<ScreenEffect>.instance.EnableUpperCanvasAnalogGlitch(true); };
                    break;
                case "DisableUpperCanvasAnalogGlitch":
                    take.action = () => { SingletonMonoBehaviour<ScreenEffect>.instance.EnableUpperCanvasAnalogGlitch(false); };
                    break;
                case "EnableDigitalGlitch":
                    take.action = () => { SingletonMonoBehaviour<ScreenEffect>.instance.EnableDigitalGlitch(true); };
                    break;
                case "DisableDigitalGlitch":
                    take.action = () => { SingletonMonoBehaviour<ScreenEffect>.instance.EnableDigitalGlitch(false); };
                    break;
                default:
                    // The logged count is this row's zero-based index, since the list holds one
                    // take for every earlier row.
                    Debug.LogWarning("Error unknown event: " + param.eventType + ", " + scenarioTakeList.Count);
                    break;
            }

            scenarioTakeList.Add(take);
        }

        return scenarioTakeList;
    }
}

/// <summary>
/// One step of a scenario: an optional action, whether play pauses after it until MGCutSceneState
/// resumes it, and a wait in seconds that is skipped when zero or less. eventTypeName is used only
/// for logging.
/// </summary>
public class ScenarioTake
{
    public bool isButtonWait;
    public Action action;
    public float waitTime;
    public string eventTypeName = string.Empty;
}
