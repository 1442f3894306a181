/*
 * Drives the title screen as a chain of callbacks. The constructor wires the menu buttons to this
 * controller, shows the title UI and starts the advert sequence. When the adverts end, or are
 * skipped with the accept button, CheckTitle runs the first-launch setup if no system save exists,
 * then fades in the logo and the start prompt. The next button press hides the prompt and either
 * starts the demo stage or opens the main menu, which can start a new game, continue, open load or
 * options, or quit. Each sub-screen is held in currentState and returns through a callback that
 * reopens the main menu.
 */
using System;
using UnityEngine;

namespace TitleState
{
	public class TitleStateController
	{
		private UI_Title ui_Title;

		private HighResEffects highResEffects;

		private SaveDataFileIO saveDataFileIO;

		/// <summary>
		/// Holds the active sub-screen object; each new screen replaces the previous one, and
		/// nothing here sets it back to null.
		/// </summary>
		private ITitleState currentState;

		public TitleStateController()
		{
			UnityEngine.Debug.Log("StartTitleState");
			this.ui_Title = UIBase<UI_Title>.Instance;
			this.ui_Title.titlStateController = this;
			this.highResEffects = SingletonMonoBehaviour<HighResEffects>.Instance;
			this.saveDataFileIO = SaveDataFileIO.Instance;
			// The button callbacks are set before the menu is first shown, so every menu entry
			// leads back into this controller.
			this.ui_Title.SetContinueButtonAction(new EventDelegate.Callback(this.StartContinueGame));
			this.ui_Title.SetNewGameButtonAction(new EventDelegate.Callback(this.StartNewGame));
			this.ui_Title.SetLoadGameButtonAction(new EventDelegate.Callback(this.OnLoadMenu));
			this.ui_Title.SetOptionsButtonAction(new EventDelegate.Callback(this.OnConfig));
			this.ui_Title.SetExitButtonAction(new EventDelegate.Callback(this.ExitGame));
			this.ui_Title.ShowTitleLogo(true);
			this.ui_Title.Show();
			this.ui_Title.ShowDemoLabel(SingletonMonoBehaviour<Main>.Instance.IsDemoMode);
			SingletonMonoBehaviour<ScreenEffect>.Instance.TvFlameEnabled(true);
			SingletonMonoBehaviour<ScreenEffect>.Instance.DisableBlackCurtainWithFade(2f, null);

			// The advert sequence starts last, after the black curtain has begun fading out.
			this.OnAdvertize();
		}

		public void OnConfig()
		{
			this.ui_Title.HideLogoTexture();
			this.ui_Title.HideTitleMenu();
			this.currentState = new ConfigTitleState(delegate()
			{
				this.ui_Title.ShowTitleLogoWithFade();
				this.OnMainMenu();
			});
		}

		public void OnLoadMenu()
		{
			this.ui_Title.HideTitleMenu();
			this.currentState = new LoadMenuTitleState(delegate()
			{
				this.OnMainMenu();
			});
		}

		public void OnAdvertize()
		{
			// Both the natural end of the adverts and an accept press lead to CheckTitle, and each
			// path first clears all button actions so the accept handler cannot run again
			// afterwards.
			ui_Title.StartAdvertiseSequence(delegate()
			{
				SingletonMonoBehaviour<GameController>.Instance.ClearAllButtonAction();
				this.CheckTitle();
			});
			SingletonMonoBehaviour<GameController>.Instance.SetActionToAcceptButton(delegate()
			{
				ui_Title.SkipAdvertise();
				SingletonMonoBehaviour<GameController>.Instance.ClearAllButtonAction();
				this.CheckTitle();
			});
		}

		private void CheckTitle()
		{
			// With no system save file, the logo and menu are hidden while the setup state runs,
			// and the normal logo fade starts only from its completion callback.
			if (!this.saveDataFileIO.IsSystemSaveDataExist())
			{
				this.ui_Title.HideLogoTexture();
				this.ui_Title.HideTitleMenu();
				this.currentState = new FirstLaunchConfigTitleState(delegate()
				{
					this.ui_Title.ShowTitleLogoWithFade(delegate
					{
						this.OnShowStartButton();
					});
				});
			}
			else
			{
				this.ui_Title.ShowTitleLogoWithFade(this.OnShowStartButton);
			}
		}

		public void OnShowStartButton()
		{
			this.ui_Title.ShowStartButtonWithFade(delegate()
			{
				// This runs once the start prompt has finished fading in, so button presses lead
				// on only after that point.
				RENTELIO.SoundManager.Instance.PlayMenuSE("ClickSound");
				this.ui_Title.ShowVersion(SingletonMonoBehaviour<Main>.Instance.version);
				SingletonMonoBehaviour<GameController>.Instance.SetActionToAnyButton(this.CheckMenuMode);
			});
		}

		private void CheckMenuMode()
		{
			// Clearing the button actions first means a second press cannot start the hide fade
			// again.
			SingletonMonoBehaviour<GameController>.Instance.ClearAllButtonAction();
			this.ui_Title.HideStartButtonWithFade(delegate()
			{
				if (SingletonMonoBehaviour<Main>.Instance.IsDemoMode)
				{
					this.StartDemo();
				}
				else
				{
					this.OnMainMenu();
				}
			});
		}

		public void OnMainMenu()
		{
			// Passes the console flag, and whether any game save exists, to the menu.
			this.ui_Title.ShowTitleMenu(SingletonMonoBehaviour<Main>.Instance.IsConsole(), SaveDataFileIO.Instance.IsGameSaveDataExist());
		}

		public void StartNewGame()
		{
			RENTELIO.SoundManager.Instance.PlayMenuSE("peeen");
			this.ui_Title.HideWithFade(2f, delegate()
			{
				SingletonMonoBehaviour<Main>.Instance.StartMainGame("Stage_Opening", string.Empty, false);
				// This flag is set only after StartMainGame returns, inside the fade callback.
				SingletonMonoBehaviour<GameProgressManager>.Instance.isContinueToOpeningMode = true;
			});
		}

		public void StartContinueGame()
		{
			RENTELIO.SoundManager.Instance.PlayMenuSE("peeen");
			this.ui_Title.HideWithFade(2f, delegate()
			{
				// Once the newest save has loaded and calls back, the main game starts with empty
				// stage and start point names.
				this.saveDataFileIO.LoadNewestGameSaveFile(delegate(bool isSucceed)
				{
					SingletonMonoBehaviour<Main>.Instance.StartMainGame(string.Empty, string.Empty, false);
				});
			});
		}

		public void StartDemo()
		{
			RENTELIO.SoundManager.Instance.PlayMenuSE("peeen");
			this.ui_Title.HideWithFade(2f, delegate()
			{
				// Demo mode skips the main menu and starts at a fixed stage and start point.
				SingletonMonoBehaviour<Main>.Instance.StartMainGame("Stage_Office1_48F_Demo", "StartPoint_FromOuterStair", false);
			});
		}

		public void ExitGame()
		{
			// Application.Quit has no effect when running inside the Unity editor.
			Application.Quit();
		}

		public void StateOut()
		{
			this.ui_Title.Hide();
		}
	}
}
