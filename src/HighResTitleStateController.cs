/*
 * Runs the high-resolution title, entered after a scenario's EndScene_GoToHighResToTitle row. The
 * constructor shows the high-res layer and starts the logo sequence. Once the press prompt shows,
 * any button fades the title out and plays the fake game-hardware start, after which the layer is
 * hidden and Main starts the normal title.
 */
using System.Collections;

public class HighResTitleStateController
{
	private Main main;

	private HighResEffects highResEffects;

	private GameController gameController;

	public HighResTitleStateController()
	{
		this.main = SingletonMonoBehaviour<Main>.Instance;
		this.highResEffects = SingletonMonoBehaviour<HighResEffects>.Instance;
		this.gameController = SingletonMonoBehaviour<GameController>.Instance;
		this.main.highResEffects.SetActive(true);
		this.highResEffects.StartTitleSequence();
		this.highResEffects.StartCoroutine(this.WaitForStartButton());
	}

	private IEnumerator WaitForStartButton()
	{
		while (!this.highResEffects.StartButtonEnabled)
		{
			yield return null;
		}
		this.gameController.SetActionToAnyButton(this.OnStartButton);
	}

	private void OnStartButton()
	{
		// Cleared first so a second press cannot start the fade again.
		this.gameController.ClearAllButtonAction();
		this.highResEffects.FadeOutHighResTitle(delegate()
		{
			this.main.tvOverrayEffects.StartFakeGameHardStart(delegate()
			{
				this.StateOut();
				this.main.StartTitle();
			});
		});
	}

	public void StateOut()
	{
		this.main.highResEffects.SetActive(false);
		this.gameController.ClearAllButtonAction();
	}
}
