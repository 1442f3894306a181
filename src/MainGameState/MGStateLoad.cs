/*
 * Shows the loading screen while a stage scene loads asynchronously. It leaves only when the load
 * has reported completion through StageLoadComplete and at least loadingTime seconds have passed.
 * SetNextStage must be called before entering, because StateIn starts loading nextStageName right
 * away.
 */
using UnityEngine;
using System;
using StageObject;
using UI;
using MultiLang;

namespace MainGameState
{
    public class MGStateLoad : MGStateBase, IMainGameState
    {
        UI_Loading ui_Loading;

        string nextStageName;
        float loadingTime;
        float loadingTimer;
        bool isLoadingComplete;

        MGStateLoad()
        {
            ui_Loading = UIBase<UI_Loading>.Instance;
            loadingTime = Main.Instance.DummyLoadTime;
        }

        static MGStateLoad _singleInstance = new MGStateLoad();
        public static MGStateLoad Instance { get { return _singleInstance; } }

        public void SetNextStage(String stageName)
        {
            nextStageName = stageName;
        }


        public override void StateIn()
        {
            ScreenManager.Instance.DisableMainScreen();
            ui_Loading.Show();
            isLoadingComplete = false;
            loadingTimer = 0;
            LoadStageSceneData(nextStageName);
        }

        public override void StateUpdate()
        {
            loadingTimer += Time.deltaTime;
            // Both conditions must hold. With loadingTime 3, a load finishing at 1 second waits
            // until 3 seconds, and one finishing at 5 seconds leaves at 5.
            // The flag is cleared first, so the stage is initialized once even when no state follows.
            if (loadingTimer >= loadingTime && isLoadingComplete)
            {
                isLoadingComplete = false;
                MainGameStateController.InitializeAfterStageLoad();
            }
        }

        public override void StateOut()
        {
            isLoadingComplete = false;
            ui_Loading.Hide();
        }

        void LoadStageSceneData(string nextStageName)
        {
            RENTELIO.SoundManager.Instance.ClearAudioListenerPos();
            RENTELIO.SoundManager.Instance.RemoveSe3dListAll();
            // The old stage is destroyed and the reference cleared before unused assets are
            // unloaded and memory collected, so the released stage objects can be reclaimed before
            // the new scene loads.
            if (StageParent.CurrentInstance != null)
            {
                StageParent.CurrentInstance.DestroyCurrentStage();
            }
            StageParent.CurrentInstance = null;

            Resources.UnloadUnusedAssets();
            GC.Collect();

            Application.LoadLevelAsync(nextStageName);
        }

        public void StageLoadComplete()
        {
            isLoadingComplete = true;
        }
    }
}
