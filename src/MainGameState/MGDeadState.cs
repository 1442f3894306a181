/*
 * Runs the death screen. On entry it fades out the music, plays a death sound and fades in the
 * death UI, and it accepts input only after that fade ends. Accept then retries from the newest
 * save and Cancel returns to the title. Both choices hide the screen behind a black curtain before
 * switching. The button flag is cleared on the first press, so a second press during the fade
 * cannot start another transition.
 */
using UnityEngine;
using MultiLang;
using StageObject;

namespace MainGameState
{
    public class MGDeadState : MGStateBase, IMainGameState
    {
        UI_Dead ui_Dead;
        RENTELIO.SoundManager sm;
        StageObject.Player player;

        /// <summary>
        /// Private constructor, run once for the static singleton, so the UI, sound manager and
        /// player it caches are the instances that exist when the class is first touched.
        /// </summary>
        MGDeadState()
        {
            ui_Dead = UIBase<UI_Dead>.Instance;
            sm = RENTELIO.SoundManager.Instance;
            player = Main.Instance.Player;
        }

        static MGDeadState _singleInstance = new MGDeadState();
        public static MGDeadState Instance { get { return _singleInstance; } }

        public override void StateIn()
        {
            sm.StopBGMWithFade(2f);
            sm.StopJingleWithFade(2f);

            sm.PlaySE("DeadSound");
            // Input stays locked for the whole 3-second fade-in; the completion delegate reopens
            // it.
            ui_Dead.IsButtonEnabled = false;
            ui_Dead.ShowWithFade(3F, delegate()
            {
                ui_Dead.IsButtonEnabled = true;
            }
            );

            // The player is told it died and the stage is resumed while the death UI is fading in.
            player.OnDead();
            StageParent.CurrentInstance.OnResume();
        }

        public override void StateOut()
        {
            ui_Dead.Hide();
        }

        public override void StateUpdate()
        {
            if (ui_Dead.IsButtonEnabled)
            {
                if (GameController.Instance.GetButtonDown(GameController.ButtonActionName.Accept))
                {
                    ui_Dead.IsButtonEnabled = false;
                    Retry();
                }
                else if (GameController.Instance.GetButtonDown(GameController.ButtonActionName.Cancel))
                {
                    ui_Dead.IsButtonEnabled = false;
                    BackToTitle();
                }
            }
        }

        void Retry()
        {
            sm.PlaySE("peeen");
            ScreenEffect.Instance.EnableBlackCurtainWithFade(2f, delegate()
            {
                // The player is disabled only once the curtain is fully black, so the change is
                // never seen.
                player.Disabled();

                ScreenEffect.Instance.DisableBlackCurtainWithFade(1f);
                // The load result chooses the restart point: on success, empty stage and start
                // point names are passed; on failure, a fixed stage and retry start point are
                // used.
                SaveDataFileIO.Instance.LoadNewestGameSaveFile(delegate(bool isSucceed)
                {
                    if (isSucceed)
                    {
                        Main.Instance.StartMainGame(string.Empty, string.Empty, true);
                    }
                    else
                    {
                        // With no save to go back to, the hero restarts with fresh status.
                        SingletonMonoBehaviour<PlayerStatus>.Instance.Clear();
                        Main.Instance.StartMainGame("Stage_1_Rooftop", "StartPoint_Retry", true);
                    }
                }
                );
            }
            );
        }

        void BackToTitle()
        {
            sm.PlaySE("ItemCheck");
            ScreenEffect.Instance.EnableBlackCurtainWithFade(2f, delegate()
            {
                MainGameStateController.ChangeStateToTitle();
            }
            );
        }
    }
}
