// Jobs of cut scenes, puzzles, the demo and the return to the title, on stages built by TestStage.
using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// These tests drive a GameHost frame by frame and through named commands, then check the text
	/// it renders as its screen and the state of game singletons. Cut scenes are given as rows of
	/// pipe-separated fields through TestStage.Sheet, and stages as build callbacks through
	/// TestStage.Register, both keyed by name. Until polls a condition once per frame and fails
	/// with the current screen text when its frame budget runs out, so the budgets passed to it
	/// bound how long each step may take. Every test body runs only when Sandbox.Run(this) returns
	/// false.
	/// </summary>
	public class CutSceneTests
	{
		/// <summary>
		/// The condition is checked before each frame, so one already true costs no frame; with max
		/// 400 at most 400 frames pass before it throws, and the screen text in the message shows
		/// where play stopped.
		/// </summary>
		static void Until(GameHost game, Func<bool> done, int max = 400)
		{
			for (int i = 0; i < max; i++) { if (done()) return; game.Frames(1); }
			throw new Exception("timed out; screen:\n" + game.Screen());
		}

		/// <summary>Opens the test stage alone (the game's debug start at StartPoint_Debug).</summary>
		static GameHost Play(Action<TestStage> build)
		{
			// The debug start point is made before build runs, so build can add more points and
			// objects beside it; the registration comes before the host that opens Stage_CS.
			TestStage.Register("Stage_CS", s => { s.Point("StartPoint_Debug"); build(s); });
			var game = new GameHost("Stage_CS");
			game.Frames(5);
			return game;
		}

		[Fact]
		public void CutSceneModesWaitForButtonOrTime()
		{
			if (Sandbox.Run(this)) return;
			// ButtonWait makes the first lines wait for Accept, and after SetMode|Auto the rest
			// advance with no input; Nobody is named as an actor but is never put in the manager's
			// list, while Guard is.
			TestStage.Sheet("CS_Modes", "SetMode|ButtonWait", "SetStyle|LetterBox", "SetActor|Nobody", "SetActor|Guard", "StartActorAction|Nobody",
				"ShowText||1|Letterbox line", "StartActorAction|Guard", "EndActorAction|Nobody",
				"SetStyle|MiddleOverlay", "ShowText||5|Middle line", "SetMode|Auto", "SetStyle|FullScreenText", "ShowText||1|Full line",
				"SetStyle|HighResEndroll", "ShowText||25|Credits line", "SetStyle|HighResFullScreenText", "ShowText||1|High line",
				"EndScene_ToInGame_WithFade|Far|1");
			CutSceneActor guard = null;
			var game = Play(s =>
			{
				// The cut scene starts with the stage, and Far at x = 5 is where the closing row
				// sends the hero, which is checked later through position.x == 5.
				s.Stage.stageAutoStartCutScene = "CS_Modes";
				s.Point("Far", new Vector3(5, 0, 0));
				s.Stage.cutSceneActorManager = CoreScene.Add<CutSceneActorManager>(s.Stage.transform, "Actors");
				s.Stage.cutSceneActorManager.actors.Add(guard = CoreScene.Add<CutSceneActor>(s.Stage.transform, "Guard"));
			});
			var ui = UI_CutScene.Instance;
			Until(game, () => game.Screen().Contains("Letterbox line"));
			Assert.True(ui.letterBox.enabled);
			// No Next prompt shows while the line is still appearing; it is there only once
			// isNextButtonEnabled is true.
			Assert.DoesNotContain("Next", game.Screen());
			Until(game, () => ui.isNextButtonEnabled);
			game.Frames(40);
			Assert.Equal("Letterbox line\nNext", game.Screen());
			Assert.True(guard.gameObject.activeSelf); // an actor name not in the list changes nothing
			Assert.Equal(0f, guard.transform.position.y);
			game.Command("Accept");
			Until(game, () => game.Screen().Contains("Middle line"));
			Assert.DoesNotContain("Letterbox line", game.Screen());
			Until(game, () => ui.isNextButtonEnabled);
			// StartActorAction|Guard has moved the guard from y = 0 to above 4 by the time the
			// middle line can be accepted.
			Assert.True(guard.transform.position.y > 4);
			game.Command("Accept");
			// In Auto mode each line must appear within 40 frames with no Accept; the credits line
			// is then given up to 400 frames to scroll away.
			foreach (var line in new[] { "Full line", "Credits line" })
				Until(game, () => game.Screen().Contains(line), 40);
			Until(game, () => !game.Screen().Contains("Credits line"), 400); // scrolled off the top
			Until(game, () => game.Screen().Contains("High line"), 120);
			Assert.DoesNotContain("Full line", game.Screen());
			Assert.DoesNotContain("Credits line", game.Screen());
			// The closing row moves the hero to Far within 60 frames; the 40 frames after it let
			// the fade finish before the screen is read.
			Until(game, () => TestStage.Hero.playerEntity.transform.position.x == 5, 60);
			game.Frames(40);
			Assert.Equal("", game.Screen()); // the high-res text is cleared by the fade-out too
			// Once the fade has ended, the in-game panel is back, the curtain is fully clear and
			// the scenario is recorded as played.
			Assert.True(UIBase<UI_InGame>.Instance.GetComponent<UIPanel>().enabled);
			Assert.Equal(0f, ScreenEffect.Instance.blackCurtain.alpha);
			Assert.True(GameProgressManager.Instance.CheckScenarioPlayed("CS_Modes"));
		}

		[Fact]
		public void CutSceneEndRowsChainPlayLoadStageAndTitle()
		{
			if (Sandbox.Run(this)) return;
			// A chains into B through its end row; C sets the start point name Door before loading
			// Stage_CS2, whose Door point carries CS_D, and CS_D ends at the title.
			TestStage.Sheet("CS_A", "SetMode|Auto", "SetStyle|LetterBox", "ShowText||1|A line", "EndScene_SetNextScenario|CS_B");
			TestStage.Sheet("CS_B", "Wait||1", "ShowText||1|B line", "EndScene_ToInGame|Far");
			TestStage.Sheet("CS_C", "SetNextLoadStageStartPositonName|Door", "EndScene_LoadStage|Stage_CS2");
			TestStage.Sheet("CS_D", "EndScene_BackToTitle");
			CutSceneTrigger trigger = null;
			TestStage.Register("Stage_CS2", s => s.Point("Door", new Vector3(2, 0, 2)).cutSceneName = "CS_D");
			var game = Play(s =>
			{
				s.Stage.stageAutoStartCutScene = "CS_A";
				s.Point("Far", new Vector3(5, 0, 0));
				trigger = s.Add<CutSceneTrigger>("Trigger");
				trigger.scenarioName = "CS_C";
				// With isStartWithoutDialogue the touch starts CS_C at once: the loading panel is
				// expected within 5 frames and no Accept is sent.
				trigger.isStartWithoutDialogue = true;
			});
			Until(game, () => game.Screen().Contains("A line"));
			Until(game, () => game.Screen().Contains("B line"), 60);
			Until(game, () => TestStage.Hero.playerEntity.transform.position.x == 5, 60);
			// B counts as played once its end row has put the hero back in play at Far.
			Assert.True(GameProgressManager.Instance.CheckScenarioPlayed("CS_B"));
			TestStage.Touch(trigger);
			Until(game, () => UIBase<UI_Loading>.Instance.GetComponent<UIPanel>().enabled, 5);
			Assert.True(GameProgressManager.Instance.CheckScenarioPlayed("CS_C"));
			// After Stage_CS2 opens at Door, its point's cut scene runs and returns to the title,
			// which leaves no current stage.
			Until(game, () => StageObject.StageParent.CurrentInstance != null && StageObject.StageParent.CurrentInstance.name == "Stage_CS2", 100);
			Until(game, () => Main.Instance.currentState == Main.GlobalState.Title, 100);
			Assert.True(StageObject.StageParent.CurrentInstance == null);
			Assert.True(UIBase<UI_Title>.Instance.GetComponent<UIPanel>().enabled);
		}

		[Fact]
		public void CutSceneEndRowGoesToHighResTitle()
		{
			if (Sandbox.Run(this)) return;
			TestStage.Sheet("CS_H", "EndScene_GoToHighResToTitle");
			var game = Play(s => s.Stage.stageAutoStartCutScene = "CS_H");
			// The high-res effects are already active after the five frames Play runs.
			Assert.True(Main.Instance.highResEffects.activeSelf);
			Until(game, () => HighResEffects.Instance.StartButtonEnabled, 200);
			game.Command("Attack");
			game.Frames(40);
			// The overlay's GameHardOn animation is ended by hand here; only after it do the
			// asserts expect the high-res object off and the title panel on.
			Main.Instance.tvOverrayEffects.EndAnimation(Animator.StringToHash("GameHard.GameHardOn"));
			Assert.False(Main.Instance.highResEffects.activeSelf);
			Assert.True(UIBase<UI_Title>.Instance.GetComponent<UIPanel>().enabled);
		}

		[Fact]
		public void NumberLockOpensWithItsMessageAndScene()
		{
			if (Sandbox.Run(this)) return;
			TestStage.Sheet("CS_Open", "SetMode|Auto", "SetStyle|LetterBox", "ShowText||1|Case opened", "EndScene_ToInGame");
			PuzzleTrigger lockTrigger = null;
			var game = Play(s =>
			{
				lockTrigger = s.Add<PuzzleTrigger>("Lock");
				// The Down, Left, Down input after Accept is what the test expects to give this
				// pass.
				lockTrigger.lockNumberPass = 101;
				lockTrigger.scenarioPuzzleSolved = "CS_Open";
				lockTrigger.messageWhenSolved = MultiLang.OneLineScenario.DOOR_OPEN_OTHERSIDELOCK;
			});
			TestStage.Touch(lockTrigger);
			// Touching the lock offers Check, and Accept opens its input.
			Assert.Contains("Check", game.Screen());
			game.Command("Accept");
			game.Commands("Down", "Left", "Down");
			// The solved message shows as soon as the last move is made, before the scene's own
			// line appears.
			Assert.Contains("Unlocked the door.", game.Screen());
			Until(game, () => game.Screen().Contains("Case opened"), 60);
			Until(game, () => UIBase<UI_InGame>.Instance.GetComponent<UIPanel>().enabled, 60);
			// Once solved, leaving and touching again no longer offers Check.
			TestStage.Leave(lockTrigger);
			TestStage.Touch(lockTrigger);
			Assert.DoesNotContain("Check", game.Screen());
		}

		[Fact]
		public void ContainerPuzzleSolvedWhenKeyContainerReachesGoal()
		{
			if (Sandbox.Run(this)) return;
			TestStage.Sheet("CS_Crane", "SetMode|Auto", "SetStyle|LetterBox", "ShowText||1|Key found", "EndScene_ToInGame");
			StageObject.ContainerPuzzleTrigger crane = null;
			Collider key = null, goal = null;
			var game = Play(s =>
			{
				crane = s.Add<StageObject.ContainerPuzzleTrigger>("Crane");
				crane.puzzleCameraName = "PuzzleCam";
				crane.solveCutSceneName = "CS_Crane";
				// The camera goes into puzzleCameraList under the same name the trigger holds in
				// puzzleCameraName.
				s.Stage.puzzleCameraList.Add(s.Add<Camera>("PuzzleCam"));
				var box = s.Add<StageObject.MovableStageObject>("container_small_2_KeyContainer");
				box.gameObject.AddComponent<Rigidbody>();
				// The key container gets a Rigidbody, so the push can be read as velocity, and a
				// BoxCollider for the contact with the goal.
				key = box.gameObject.AddComponent<BoxCollider>();
				goal = s.Add<ContainerPuzzleClearTrigger>("Goal").GetComponent<Collider>();
			});
			TestStage.Touch(crane);
			game.Command("Accept");
			// Up pushes the key container; the second Accept returns to the start and its velocity
			// drops back to zero.
			game.Command("Up");
			Assert.NotEqual(Vector3.zero, key.GetComponent<Rigidbody>().velocity);
			game.Command("Accept"); // back to the start, the push stopped
			Assert.Equal(Vector3.zero, key.GetComponent<Rigidbody>().velocity);
			Assert.DoesNotContain("Move the crane.", game.Screen());
			// The key container touching the goal is what solves the puzzle: the message follows
			// one frame later and then the cut scene.
			Engine.CollisionEnter(key, goal);
			game.Frames(1);
			Assert.Contains("Move the crane.", game.Screen());
			Until(game, () => game.Screen().Contains("Key found"), 60);
			Until(game, () => UIBase<UI_InGame>.Instance.GetComponent<UIPanel>().enabled, 60);
			TestStage.Leave(crane);
			TestStage.Touch(crane);
			Assert.DoesNotContain("Check", game.Screen());
		}

		/// <summary>At the title (the adverts skipped after the first visit), the prompt and then any button.</summary>
		static void PassPrompt(GameHost game, int visit)
		{
			// On later visits a wait 10 command and Accept come before the prompt; the first visit
			// goes straight to waiting for the start button.
			if (visit > 0) { game.Command("wait 10"); game.Command("Accept"); }
			Until(game, () => UIBase<UI_Title>.Instance.IsStartButtonEnable);
			// One frame passes after the start button enables, then Attack is the button pressed
			// at the prompt.
			game.Frames(1);
			game.Command("Attack");
		}

		[Fact]
		public void DemoStartsFromPromptAndItsEndReturnsToTitleEachTime()
		{
			if (Sandbox.Run(this)) return;
			// The demo stage is registered with its start point carrying the Office2_First scene.
			TestStage.Register("Stage_Office1_48F_Demo", s => s.Point("StartPoint_FromOuterStair").cutSceneName = "Office2_First");
			var game = StartTests.FirstStart();
			// Demo mode is set after the first start and before the prompt is passed.
			Main.Instance.isDemoMode = true;
			// Two visits check both that the demo's end brings back the title and that a second
			// demo can start from it.
			for (int visit = 0; visit < 2; visit++)
			{
				PassPrompt(game, visit);
				Until(game, () => Main.Instance.currentState == Main.GlobalState.MainGame, 100);
				game.Frames(1);
				Assert.Equal("", game.Screen()); // the title is gone
				Until(game, () => UIBase<UI_DemoEnding>.Instance.GetComponent<UIPanel>().enabled, 100);
				Until(game, () => Main.Instance.currentState == Main.GlobalState.Title, 300);
			}
		}

		[Fact]
		public void SoftwareResetReturnsToTitleWhereOneClickStartsOneGame()
		{
			if (Sandbox.Run(this)) return;
			TestStage.Sheet("CS_Opening", "EndScene_ToInGame|Start");
			// The opening stage's own scene at once returns to play at the Start point, so the new
			// game reaches the in-game panel.
			TestStage.Register("Stage_Opening", s => s.Stage.stageAutoStartCutScene = "CS_Opening");
			var game = StartTests.FirstStart();
			var title = UIBase<UI_Title>.Instance;
			for (int visit = 0; visit < 2; visit++)
			{
				PassPrompt(game, visit);
				Until(game, () => game.Screen().Contains("> New Game"), 100);
				// On both visits each title button has exactly one onClick listener, so coming
				// back to the title has not added a second one.
				Assert.All(new[] { title.continueButton, title.newGameButton, title.loadGameButton, title.optionsButton, title.exitButton }, b => Assert.Single(b.onClick));
				game.Command("Accept");
				Until(game, () => UIBase<UI_InGame>.Instance.GetComponent<UIPanel>().enabled, 200);
				// Console.Error is captured while five frames run with Pause, MenuLeft and
				// MenuRight as input, which leads back to the title; the finally puts the old
				// stream back even if Frames throws, and the log must hold no exception text.
				var log = new System.IO.StringWriter();
				var error = Console.Error;
				Console.SetError(log);
				try { game.Frames(5, new[] { "Pause", "MenuLeft", "MenuRight" }); }
				finally { Console.SetError(error); }
				Assert.Equal(Main.GlobalState.Title, Main.Instance.currentState);
				Assert.DoesNotContain("Exception", log.ToString());
			}
		}
	}
}
