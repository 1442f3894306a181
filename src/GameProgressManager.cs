/*
 * Keeps all game progress in one GameEnvironmentData object on a singleton that DontDestroyOnLoad
 * keeps across scene loads: played scenario names in play order, per-stage object states and
 * dark-time flags, the restart point, the current stage name and a white-noise flag. Stage entries
 * are looked up by name and created on first touch, so reads like IsDarkTime also add entries. The
 * played list drives the cut-scene and achievement collection checks. Object states are saved
 * either in one call or in two steps, stage name first and object state second. Achievements pass
 * a Steamworks gate before reaching SteamUserStats.
 */
using Constants;
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;

/// <summary>
/// ステージ移動，扉のアンロック状態，プレイヤーのアイテム所持状態などの保存と読み出し
/// </summary>
public class GameProgressManager : SingletonMonoBehaviour<GameProgressManager>
{
    /// <summary>
    /// Pairs a Steam achievement API name with the scenario names that must all be in the played
    /// list before the achievement is set.
    /// </summary>
    public struct AchevementCollectConditions
    {
        public string achecementName;
        public List<string> collections;

        public AchevementCollectConditions(string achecementName, List<string> collections)
        {
            this.achecementName = achecementName;
            this.collections = collections;
        }
    }

    /// <summary>
    /// Pairs a cut-scene scenario name with the scenario names that must all have been played for
    /// it to be chosen.
    /// </summary>
    public struct CutSceneCollectConditions
    {
        public string cutSceneName;
        public List<string> collections;

        public CutSceneCollectConditions(string cutSceneName, List<string> collections)
        {
            this.cutSceneName = cutSceneName;
            this.collections = collections;
        }
    }

    public GameEnvironmentData currentGameEnvironmentData;
    /// <summary>
    /// Stage name held between SavetStatusChangableObject_StageName and
    /// SaveStatusChangableObject_StateInfo; the second call uses it and resets it to null.
    /// </summary>
    private string inprocessingStageStateName;
    /// <summary>
    /// Quest-item area the player is in, or null; it is set only for triggers whose scenario is
    /// unplayed, and it is cleared once the matching item is used.
    /// </summary>
    private QuestItemUseTrigger currentTrigger;
    /// <summary>
    /// Set to true in Awake and never changed in this class; when false, SetAchievement only logs.
    /// </summary>
    bool isSteamworksEnabled;

    public bool isContinueToOpeningMode;

    /// <summary>
    /// Checked in list order by GetScenarioByCutSceneCollection, so the first entry whose
    /// collections are all played wins.
    /// </summary>
    public List<CutSceneCollectConditions> cutSceneCollectConditionsList = new List<CutSceneCollectConditions>()
    {
        new CutSceneCollectConditions(
            "Penthouse_OpenLockedDoor",
            new List<string> { "TruthMemo_0", "TruthMemo_1", "TruthMemo_2", "TruthMemo_3", "TruthMemo_4" }
            )
    };

    public List<AchevementCollectConditions> achevementCollectConditionsList = new List<AchevementCollectConditions>()
    {
        new AchevementCollectConditions (
            "ACH_Collect_RandellMemo",
            new List<string> { "Office1_48F_Randell_0", "Office2_46F_Randell_1", "Penthouse_Randell_2" }
            )
    };

    private void Awake()
    {
        CheckInstance();
        DontDestroyOnLoad(gameObject);

        isSteamworksEnabled = true;

        // Gives currentGameEnvironmentData a fresh record at startup, so later calls never see it
        // null.
        Clear();
    }

    /// <summary>
    /// ゲーム進行状態を消す
    /// </summary>
    public void Clear()
    {
        Debug.Log("environment clear");

        currentGameEnvironmentData = null;

        currentGameEnvironmentData = new GameEnvironmentData();
    }

    /// <summary>
    /// プレイ済みシナリオの名前を保存
    /// </summary>
    public void SavePlayedScenarioName(string scenarioName)
    {
        // An empty name is only logged; execution continues, so it is still added to the list.
        if (string.IsNullOrEmpty(scenarioName))
        {
            Debug.LogError("scenarioName is null or empty");
        }

        // Removing and re-adding moves a replayed scenario to the end, so the list stays free of
        // duplicates and ordered by latest play; for example, [A, B, C] after saving A becomes [B,
        // C, A].
        if (currentGameEnvironmentData.playedScenarioNameList.Contains(scenarioName))
        {
            currentGameEnvironmentData.playedScenarioNameList.Remove(scenarioName);
        }
        currentGameEnvironmentData.playedScenarioNameList.Add(scenarioName);
    }

    /// <summary>
    /// シナリオを読み込んだかどうかをチェック
    /// </summary>
    /// <param name="scenarioName"></param>
    /// <returns></returns>
    public bool CheckScenarioPlayed(string scenarioName)
    {
        // シナリオ名が空の場合は、読み終えたものとする
        if (string.IsNullOrEmpty(scenarioName))
        {
            return true;
        }

        return currentGameEnvironmentData.playedScenarioNameList.Contains(scenarioName);
    }

    /// <summary>
    /// ステージがダークタイムかどうかを返す.
    /// </summary>
    public bool IsDarkTime(string stageName)
    {
        // An unknown stage gets a new, empty state stored for it, so a query for a new stage
        // returns the default isDarkTime and leaves an entry behind.
        return GetOrGenerateStageStateFromName(stageName).isDarkTime;
    }

    /// <summary>
    /// リスタートポイントを返す.
    /// </summary>
    public string GetRestartPointNameFromEnvironmentData()
    {
        return currentGameEnvironmentData.restartPointName;
    }

    public void SetLoadedStageName(string stageName)
    {
        currentGameEnvironmentData.currentStageName = stageName;
    }

    public string GetStageNameFromEnvironmentData()
    {
        return currentGameEnvironmentData.currentStageName;
    }

    /// <summary>
    /// 今までにプレイ済みのシナリオのリストを取得
    /// </summary>
    public List<string> GetLastPlayedScenarioNameList(int count)
    {
        // Returns null rather than an empty list when nothing has been played, so callers must
        // check for null.
        if (currentGameEnvironmentData.playedScenarioNameList.Count == 0)
        {
            return null;
        }

        // Works on a copy, so reversing leaves the stored history order intact.
        List<string> resultList = new List<string>(currentGameEnvironmentData.playedScenarioNameList);

        resultList.Reverse();

        // Clamps count to the list size so GetRange stays in range; with [A, B, C], a count of 5
        // gives [C, B, A] and a count of 2 gives [C, B].
        if (resultList.Count < count)
        {
            count = resultList.Count;
        }

        return resultList.GetRange(0, count);
    }

    /// <summary>
    /// プレイヤーのリスタートポイントを保存.
    /// </summary>
    public void SetPlayerRestartPoint(string point)
    {
        currentGameEnvironmentData.restartPointName = point;
    }

    public string GetScenarioByCutSceneCollection()
    {
        // Returns string.Empty when no condition set is fully played; an entry with an empty
        // collections list matches at once, because All is true on an empty sequence.
        foreach (CutSceneCollectConditions cutScene in cutSceneCollectConditionsList)
        {
            if (cutScene.collections.All(str => 
                currentGameEnvironmentData.playedScenarioNameList.Contains(str)))
                return cutScene.cutSceneName;
        }

        return string.Empty;
    }

    public void CheckAchievementCollectConditions()
    {
        // Sets every achievement whose scenarios are all played each time it runs, so an
        // achievement already unlocked is set again on later calls.
        foreach (AchevementCollectConditions ach in achevementCollectConditionsList)
        {
            if (ach.collections.All(str =>
                currentGameEnvironmentData.playedScenarioNameList.Contains(str)))
                SetAchievement(ach.achecementName);
        }
    }

    /// <summary>
    /// アイテム使用領域をクリア
    /// </summary>
    public void ClearQuestItemUseArea()
    {
        currentTrigger = null;
    }

    /// <summary>
    /// プレイヤーのアイテム使用領域をセット
    /// </summary>
    public void SetQuestItemUseAreaIn(QuestItemUseTrigger trigger)
    {
        // Triggers whose scenario has already been played are ignored; entering an unplayed area
        // replaces any earlier one.
        if (!CheckScenarioPlayed(trigger.scenarioNameWhenUseQuestItem))
        {
            currentTrigger = trigger;
        }
    }

    /// <summary>
    /// 指定したクエストアイテムがもし使えるならシナリオ名を返す
    /// </summary>
    /// <param name="itemName"></param>
    /// <returns></returns>
    public string GetScenarioQuestItemUseAreaIn(MultiLang.ItemName itemName)
    {
        if (currentTrigger == null)
        {
            Debug.Log("cant find current scenarioname when use quest item " + itemName);
            return null;
        }

        // Needs an exact item match and refuses the NONE item, so an empty selection never fires a
        // scenario.
        if (currentTrigger.keyQuestItemName == itemName && itemName != MultiLang.ItemName.NONE)
        {
            var scenarioName = currentTrigger.scenarioNameWhenUseQuestItem;
            // The trigger object is deactivated and the reference cleared before returning, so one
            // area yields its scenario once; later calls return null until another area is set.
            currentTrigger.gameObject.SetActive(false);
            currentTrigger = null;
            
            return scenarioName;
        }
        return null;
    }

    /// <summary>
    /// StageName から StageState を呼び出す.
    /// なかった場合は新しく作る
    /// </summary>
    StageState GetOrGenerateStageStateFromName(string stageName)
    {
        //  linq
        var stageState = currentGameEnvironmentData.stageStateList.FirstOrDefault(ss => ss.name == stageName);

        // On a miss the new state is added to the list before its name is set; the same reference
        // is returned, so later field writes change the stored entry.
        if (stageState == null)
        {
            stageState = new StageState();
            currentGameEnvironmentData.stageStateList.Add(stageState);
            stageState.name = stageName;
        }

        return stageState;
    }

    /// <summary>
    /// 指定したオブジェクトが何番目の状態にいるかを取得
    /// </summary>
    public List<StatusChangableInfo> GetStatusChangableObjectStateNo(string stageName)
    {
        // Returns the stored list itself, so changes made by the caller alter saved progress.
        return GetOrGenerateStageStateFromName(stageName).statusChangableInfoList;
    }

    /// <summary>
    /// オブジェクトの状態を保存
    /// </summary>
    public void SaveStatusChangableObjectState(string stageName, string objectName, int statusNo)
    {
        var stageState = GetOrGenerateStageStateFromName(stageName);

        // Objects are matched by uniqueName within the stage: an unknown object gets a new entry
        // and a known one has its stateNo overwritten, so each name appears at most once per
        // stage.
        StatusChangableInfo foundInfo = stageState.statusChangableInfoList.FirstOrDefault(info => info.uniqueName == objectName);

        if (foundInfo == null)
        {
            var statusInfo = new StatusChangableInfo();
            statusInfo.uniqueName = objectName;
            statusInfo.stateNo = statusNo;

            stageState.statusChangableInfoList.Add(statusInfo);
        }
        else
        {
            foundInfo.stateNo = statusNo;
        }
    }

    /// <summary>
    /// 処理中のステージ名を一時的に代入する
    /// </summary>
    /// <param name="stageName"></param>
    public void SavetStatusChangableObject_StageName(string stageName)
    {
        inprocessingStageStateName = stageName;
    }

    /// <summary>
    /// オブジェクトのステータスを保存
    /// </summary>
    /// <param name="objectName"></param>
    /// <param name="statusNo"></param>
    public void SaveStatusChangableObject_StateInfo(string objectName, int statusNo)
    {
        // Refuses the call if no stage name was set first; each stage name serves one object save,
        // so it must be set again before each further save.
        if (string.IsNullOrEmpty(inprocessingStageStateName))
        {
            Debug.LogError("cant find " + objectName + " in currentStage, you may forget setting SetStatusChangableObject_StageName");
            return;
        }

        SaveStatusChangableObjectState(inprocessingStageStateName, objectName, statusNo);

        inprocessingStageStateName = null;
    }

    /// <summary>
    /// ダークタイムかどうかのフラグをセット
    /// </summary>
    /// <param name="value"></param>
    public void SetDarkTimeFlag(string stageName, bool value)
    {
        GetOrGenerateStageStateFromName(stageName).isDarkTime = value;
    }

    /// <summary>
    /// ステートを持っているかをチェックする
    /// </summary>
    /// <param name="currentStageName"></param>
    /// <returns></returns>
    public bool CheckStatusChangebleObjectTable(string currentStageName)
    {
        Debug.Log("currentStageName" + currentStageName);
        // Unlike the other stage lookups, this one creates no entry, so it shows whether the stage
        // has any saved state yet.
        return currentGameEnvironmentData.stageStateList.Any(ss => ss.name == currentStageName);
    }

    /// <summary>
    /// ホワイトノイズエフェクトを保存
    /// </summary>
    /// <param name="value"></param>
    public void SetWhiteNoiseEffectEnabled(bool value)
    {
        currentGameEnvironmentData.whiteNoiseEffectEnabled = value;
    }

    /// <summary>
    /// ホワイトノイズエフェクトを取得
    /// </summary>
    public bool GetWhiteNoiseEffectEnabled()
    {
        return currentGameEnvironmentData.whiteNoiseEffectEnabled;
    }

    /// <summary>
    /// enum 型から Steam アチーブメントを設定
    /// </summary>
    public bool SetSteamAchievement(AchievementsList.APIName apiName)
    {
        // Returns false only when an exception escapes; the Steam-disabled and unknown-name cases
        // just log, so they still return true.
        try
        {
            SetAchievement(apiName.ToString());

            return true;
        }
        catch 
        {
            return false;
        }
    }

    /// <summary>
    /// Steamworks の有無で処理を切り替え
    /// </summary>
    public void SetAchievement(string apiName)
    {
        if (!isSteamworksEnabled)
        {
            Debug.Log("<color=#00307E>Steam:</color> Achevement " + apiName + " called, but now no Steamworks mode.");
            return;
        }

        SetSteamAchevement(apiName);
    }

    /// <summary>
    /// Steam アチーブメントを設定
    /// </summary>
    private void SetSteamAchevement(string apiName)
    {
        // Does nothing, not even logging, when Steam is not initialized.
        if (SteamManager.Initialized)
        {
            // Only names in AchievementsList.apiNameStrArray reach Steam; StoreStats runs after
            // every such attempt, even when SetAchievement returned false.
            if (AchievementsList.apiNameStrArray.Contains(apiName))
            {
                if (SteamUserStats.SetAchievement(apiName))
                {
                    Debug.Log("<color=#00307E>Steam:</color> SetAchievement " + apiName);
                }
                SteamUserStats.StoreStats();
            }
            else
            {
                Debug.LogWarning("AchievementAPI " + apiName + " can't find at Steam.");
            }
        }
    }
}
