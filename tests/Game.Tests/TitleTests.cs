// Jobs of the title and the texts: the first-start setup, the texts of the title
// menu, loading screen, cut scene and in-game prompts, the language switch in the title options
// and the system menu, a stage's display name in the save slots, and the high-resolution title.
using System;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test below builds its stage data first, then drives a GameHost by command strings such
	/// as "Accept" or "wait 60" and compares either the whole text on screen or a part of it.
	/// </summary>
	public class TitleTests
	{
		/// <summary>Test data: "Stage_Opening" (new game) opens with the sheet "Opening" in both
		/// languages: one line, then the end row (to point "Start" or stage param).</summary>
		static void Opening(string end, Action<TestStage> build = null, string param = "Start")
		{
			// The same sheet is added to both language assets, so the cut scene is found whichever
			// language is active. Only the text row differs between them.
			foreach (var lang in new[] { "English", "Japanese" })
			{
				var sheet = new Entity_CutSceneScenario.Sheet { name = "Opening" };
				// Each row is name, event type and string param, in that order. For example,
				// Opening("EndScene_LoadStage", null, "Stage_Penthouse") makes the last row event
				// "EndScene_LoadStage" with param "Stage_Penthouse".
				foreach (var row in new[] { new[] { "", "SetMode", "ButtonWait" }, new[] { "", "SetStyle", "LetterBox" }, new[] { lang == "English" ? "Hello" : "こんにちは", "ShowText", "" }, new[] { "", "SetNextLoadStageStartPositonName", "Start" }, new[] { "", end, param } })
					sheet.list.Add(new Entity_CutSceneScenario.Param { name = row[0], voiceFileName = "", eventType = row[1], param_string = row[2], param_float = 1 });
				// Every caller runs this before Menu(), so both sheets exist before New Game
				// starts the opening cut scene.
				Resources.Load<Entity_CutSceneScenario>("Scenarios/CutSceneScenario_" + lang).sheets.Add(sheet);
			}
			// The build callback runs after the auto-start cut scene is set, so callers can add
			// triggers to the same stage.
			TestStage.Register("Stage_Opening", s => { s.Stage.stageAutoStartCutScene = "Opening"; if (build != null) build(s); });
		}

		/// <summary>A first start through the setup, on to the title menu.</summary>
		static GameHost Menu()
		{
			var game = StartTests.FirstStart();
			// After the setup, one Attack press and the waits reach the title menu that the
			// callers read.
			game.Commands("wait 60", "Attack", "wait 100");
			return game;
		}

		[Fact]
		public void FirstStartSetupThenNextStartSkipsIt()
		{
			// The rest of the body runs only when Sandbox.Run returns false.
			if (Sandbox.Run(this)) return;
			var game = new GameHost();
			game.Commands("wait 10", "Accept", "wait 40");
			Assert.Equal("Choose a language\n日本語\n> English", game.Screen());
			game.Commands("Accept", "wait 40");
			// English was accepted on the language screen. The CRT list then opens on Soft, so the
			// Down press below picks Off.
			Assert.Equal("Choose a CRT effect\nCRT Hard\n> CRT Soft\nCRT Off", game.Screen());
			game.Commands("Down", "Accept", "wait 100");
			Assert.Equal("v 2.0.1\nPress any button", game.Screen());
			// SecondStart has no [Fact] attribute, so it runs only when named here. It checks that
			// the choices made above are still in effect.
			Sandbox.Restart(this, nameof(SecondStart));
		}

		public void SecondStart()
		{
			var game = new GameHost();
			game.Commands("wait 10", "Accept", "wait 100");
			Assert.Equal("v 2.0.1\nPress any button", game.Screen());
			// Off is the mode chosen by the Down press in the first run.
			Assert.Equal("Off", ScreenEffect.Instance.GetCRTEffectModeName());
		}

		[Fact]
		public void NewGameShowsMenuLoadingCutSceneAndPromptTexts()
		{
			if (Sandbox.Run(this)) return;
			// The note trigger's DOOR_LOCKED line is the text that the last assert reads.
			Opening("EndScene_ToInGame", s => s.Add<OneLineCutSceneTrigger>("Note").oneLineScenario = MultiLang.OneLineScenario.DOOR_LOCKED);
			var game = Menu();
			Assert.Equal("> New Game\nOptions\nExit\nv 2.0.1", game.Screen());
			game.Commands("Accept", "wait 60");
			// Sixty waits after New Game, the loading panel is enabled while the text screen is
			// still empty.
			Assert.True(UIBase<UI_Loading>.Instance.GetComponent<UIPanel>().enabled);
			Assert.Equal("", game.Screen());
			game.Commands("wait 60");
			Assert.Equal("Hello", game.Screen());
			game.Commands("wait 20");
			Assert.Equal("Hello\nNext", game.Screen());
			game.Commands("Accept", "wait 20");
			// Touch puts the hero on the trigger, which gives the "Check" prompt. Accept then
			// shows the note's line.
			TestStage.Touch(UnityEngine.Object.FindObjectOfType<OneLineCutSceneTrigger>());
			game.Commands("wait 1");
			Assert.Equal("Check", game.Screen());
			game.Commands("Accept");
			Assert.Equal("The door is locked.", game.Screen());
		}

		[Fact]
		public void OptionsLanguageChangesMenuAndNextCutScene()
		{
			if (Sandbox.Run(this)) return;
			Opening("EndScene_ToInGame");
			var game = Menu();
			game.Commands("Down", "Accept", "Cancel", "wait 30"); // a Cancel during the fade-in is ignored
			// Contains is used because the screen text goes on past the Button Icons row.
			Assert.Contains("> Language\n>\nEnglish\nCRT Effect\nSoft\nScreen Mode\nFull Screen\nPad Axis\nHas D-Pad\nButton Icons\nDefault\n", game.Screen());
			// Right on the Language row switches it from English to 日本語.
			game.Commands("Right");
			Assert.Contains("日本語", game.Screen());
			game.Commands("Accept");
			Assert.Contains("Save these settings? Accept: Yes / Cancel: No", game.Screen());
			game.Commands("Accept", "wait 60");
			Assert.Equal("> ニューゲーム\nオプション\n終了\nv 2.0.1", game.Screen());
			// A sheet name that is in neither asset gives an empty result, not an exception.
			Assert.Empty(MultiLanguageManager.Instance.ReadFromScenarioFile("No such sheet"));
			game.Commands("Accept", "wait 160");
			// The Japanese row of Opening is shown, with the Japanese Next prompt, so the switch
			// made in Options also reaches the cut scene text.
			Assert.Equal("こんにちは\n次へ", game.Screen());
		}

		[Fact]
		public void SystemMenuLanguageChangesScreenAndNextCutScene()
		{
			if (Sandbox.Run(this)) return;
			// The added trigger replays "Opening", so the same cut scene can be shown again after
			// the in-game language switch.
			Opening("EndScene_ToInGame", s => s.Add<CutSceneTrigger>("Scene").scenarioName = "Opening");
			var game = Menu();
			// These commands start a new game, wait out the opening, Accept its line, open the
			// menu, move three pages right and three rows down.
			game.Commands("Accept", "wait 160", "Accept", "wait 20", "Menu", "MenuRight", "MenuRight", "MenuRight", "Down", "Down", "Down");
			Assert.Contains("System\n", game.Screen());
			game.Commands("Right");
			// The page heading itself changes language at once.
			Assert.Contains("システム\n", game.Screen());
			Assert.Contains("日本語", game.Screen());
			game.Commands("Menu", "Accept", "wait 10");
			TestStage.Touch(UnityEngine.Object.FindObjectOfType<CutSceneTrigger>());
			game.Commands("wait 1", "Accept", "wait 30");
			Assert.Equal("こんにちは\n次へ", game.Screen());
		}

		[Fact]
		public void SaveSlotShowsStageDisplayName()
		{
			if (Sandbox.Run(this)) return;
			Opening("EndScene_LoadStage", null, "Stage_Penthouse");
			// The Penthouse stage holds a single save point on a box collider, which the hero
			// touches below.
			TestStage.Register("Stage_Penthouse", s => CoreScene.Wire(s.Add<BoxCollider>("Save").gameObject.AddComponent<SavePointTrigger>()));
			var game = Menu();
			game.Commands("Accept", "wait 160", "Accept", "wait 120");
			TestStage.Touch(UnityEngine.Object.FindObjectOfType<SavePointTrigger>());
			// The Accept presses lead through the save point's prompts to the slot list. Their
			// count and the waits between them matter.
			game.Commands("wait 1", "Accept", "wait 10", "Accept", "wait 20", "Accept", "Accept", "wait 40");
			// A slot shows the cursor, the date and time, two spaces and then the display name
			// "Penthouse", not the stage name "Stage_Penthouse".
			Assert.Matches(@"> \d{4}/\d\d/\d\d \d\d:\d\d:\d\d  Penthouse\n", game.Screen());
		}

		[Fact]
		public void HighResTitleAfterScenarioEndLeadsOnAtButton()
		{
			if (Sandbox.Run(this)) return;
			Opening("EndScene_GoToHighResToTitle");
			var game = Menu();
			game.Commands("Accept", "wait 160", "Accept", "wait 100");
			Assert.True(Main.Instance.highResEffects.activeSelf);
			Assert.Equal("", game.Screen());
			game.Commands("Attack", "wait 100");
			Assert.Equal("Press any key", game.Screen());
			game.Commands("Attack", "wait 40");
			Assert.Equal("", game.Screen());
			Assert.True(Main.Instance.highResEffects.activeSelf);
			// The test ends the GameHard.GameHardOn animation itself by its hash. Only then does
			// highResEffects turn inactive, and the normal title follows.
			Main.Instance.tvOverrayEffects.EndAnimation(Animator.StringToHash("GameHard.GameHardOn"));
			Assert.False(Main.Instance.highResEffects.activeSelf);
			game.Commands("wait 10", "Accept", "wait 100");
			Assert.Equal("v 2.0.1\nPress any button", game.Screen());
		}
	}
}
