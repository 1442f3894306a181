/*
 * Plays a timed demo ending. Entering fades in the ending UI and swaps the current music for a
 * jingle. After about ten seconds of updates, the UI fades out over five seconds and the game
 * moves to the title.
 */
using UnityEngine;
using MultiLang;

namespace MainGameState
{
    public class MGDemoEndState : MGStateBase, IMainGameState
    {
        UI_DemoEnding ui_DemoEnding;
        RENTELIO.SoundManager sm;
        /// <summary>
        /// Countdown in seconds; isFadeOutStarted makes the fade-out start only once, because
        /// updates keep running during the five-second fade.
        /// </summary>
        float timer = 10f;
        bool isFadeOutStarted;

        MGDemoEndState()
        {
            ui_DemoEnding = UIBase<UI_DemoEnding>.Instance;
            ui_DemoEnding.Show();
            sm = RENTELIO.SoundManager.Instance;
        }

        static MGDemoEndState _singleInstance = new MGDemoEndState();
        public static MGDemoEndState Instance { get { return _singleInstance; } }

        public override void StateIn()
        {
            timer = 10f;
            isFadeOutStarted = false;
            ui_DemoEnding.EnableWithFade();
            sm.StopAllSE();
            sm.StopBGMWithFade(2f);
            // NextSound runs when the jingle fade finishes, so the new jingle starts only after
            // the old one is silent.
            sm.StopJingleWithFade(2f, NextSound);
        }

        void NextSound()
        {
            sm.PlayJingle("LowStrings");
            sm.StopBGM();
        }

        public override void StateOut()
        {
            ui_DemoEnding.Hide();
            sm.StopJingleWithFade(1f);
            sm.StopAllSE();
            sm.StopBGM();
        }

        public override void StateUpdate()
        {
            timer -= Time.deltaTime;
            if (timer < 0f && !isFadeOutStarted)
            {
                isFadeOutStarted = true;
                ui_DemoEnding.HideWithFade(5f, MainGameStateController.ChangeStateToTitle);
            }
        }
    }
}
