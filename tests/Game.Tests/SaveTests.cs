// Jobs that read or write the save files: the title options, a broken system file at boot, saving
// at a save point, Continue and Load from the title, the white-noise flag that a save holds.
using System.IO;
using Host;
using StageObject;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A test that spans two program starts calls Sandbox.Restart for its second half. That half
	/// runs in a new load context but keeps the same save folder. Those halves carry no Fact
	/// attribute, so they only run through Restart.
	/// </summary>
	public class SaveTests
	{
		/// <summary>
		/// Set by the Register builder when the stage scene loads. It is static, so each fresh load
		/// context starts it over.
		/// </summary>
		static SavePointTrigger savePoint;
		static string Dir { get { return Application.persistentDataPath; } }

		/// <summary>A stage with a save point whose restart point stands at (x, 0, x).</summary>
		static void Register(string scene, float x)
		{
			TestStage.Register(scene, s =>
			{
				// The stage is opened alone, so the hero starts at StartPoint_Debug, which Point
				// places at the origin.
				s.Point("StartPoint_Debug");
				savePoint = s.Add<SavePointTrigger>("SavePoint");
				// The restart point is what a loaded save puts the hero on. For x = 2 it stands at
				// (2, 0, 2), which tells a 48F save apart from a 49F one at (4, 0, 4).
				savePoint.restartPoint = s.Point("Restart", new Vector3(x, 0, x)).transform;
			});
		}

		/// <summary>The stage opened alone; the hero touches the save point and opens the slot list.</summary>
		static GameHost OpenSaveList(string scene, float x)
		{
			Register(scene, x);
			var game = new GameHost(scene);
			game.Frames(60);
			TestStage.Touch(savePoint);
			// The first Accept uses the save point and the second opens the slot list, with slot 0
			// focused.
			return game.Commands("wait 1", "Accept", "wait 10", "Accept", "wait 20");
		}

		/// <summary>The title menu after a first start, the two stages registered.</summary>
		static GameHost TitleMenu()
		{
			Register("Stage_Office1_48F", 2);
			Register("Stage_Office1_49F", 4);
			// Attack serves as the "any button" that opens the title menu.
			return StartTests.FirstStart().Commands("wait 100", "Attack", "wait 100");
		}

		static void AssertPlaying(string scene, float x)
		{
			Assert.Equal(Main.GlobalState.MainGame, Main.Instance.currentState);
			Assert.Equal(scene, StageParent.CurrentInstance.name);
			Assert.Equal(new Vector3(x, 0, x), TestStage.Hero.playerEntity.transform.position);
		}

		[Fact]
		public void OptionsSavedAfterYesAndKeptAcrossRestart()
		{
			if (Sandbox.Run(this)) return;
			// The options stay open until the final Accept answers yes. Only after that does the
			// title menu come back in Japanese, with New Game shown.
			var game = StartTests.FirstStart().Commands("wait 100", "Attack", "wait 100", "Down", "Accept", "wait 30", "Right", "Down", "Down", "Down", "Right", "Accept", "wait 5");
			Assert.Contains("日本語", game.Screen());
			Assert.Equal(GamePadSetting.PadAxis.Digital1, GameController.Instance.GetCurrentPadAxis());
			Assert.DoesNotContain("ニューゲーム", game.Screen());
			game.Commands("Accept", "wait 40");
			Assert.Contains("> ニューゲーム", game.Screen());
			Sandbox.Restart(this, nameof(BootsWithSavedOptions));
		}

		/// <summary>
		/// Runs in a new program. The prompt in Japanese and the Digital1 axis show that the saved
		/// options were read at boot.
		/// </summary>
		public void BootsWithSavedOptions()
		{
			var game = new GameHost();
			game.Frames(400);
			Assert.Contains("ボタンを押してください", game.Screen());
			Assert.Equal(GamePadSetting.PadAxis.Digital1, GameController.Instance.GetCurrentPadAxis());
		}

		[Fact]
		public void OptionsCancelRestoresSavedSettings()
		{
			if (Sandbox.Run(this)) return;
			// Cancel throws away the changes. On reopening, the menu shows the values saved by the
			// first start.
			var game = StartTests.FirstStart().Commands("wait 100", "Attack", "wait 100", "Down", "Accept", "wait 30", "Right", "Down", "Right", "Accept", "wait 5", "Cancel", "wait 40");
			Assert.Contains("> New Game", game.Screen());
			Assert.Equal(SystemLanguage.English, MultiLanguageManager.Instance.GetGameLanguage());
			game.Commands("Down", "Accept", "wait 30");
			Assert.Contains("English", game.Screen());
			Assert.Contains("Soft", game.Screen());
		}

		[Fact]
		public void UnreadableSystemFileWarnsAtBoot()
		{
			if (Sandbox.Run(this)) return;
			// Unparsable text is written before the game boots, so the first system load fails.
			File.WriteAllText(Path.Combine(Dir, "SystemSaveData.json"), "{ broken");
			var game = new GameHost();
			game.Frames(5);
			Assert.Contains("Could not load the settings.", game.Screen());
		}

		[Fact]
		public void SaveIntoChosenSlotOverwritesOnlyAfterYes()
		{
			if (Sandbox.Run(this)) return;
			// Slot 2 is reached with two Downs, and the file written is GameSaveData2.json. A
			// confirm prompt appears even for an empty slot, and nothing is written until Accept
			// answers it.
			var game = OpenSaveList("Stage_Office1_48F", 2);
			Assert.DoesNotContain("Overwrite this save?", game.Screen());
			game.Commands("Down", "Down", "Accept", "wait 5");
			Assert.Contains("Overwrite this save?", game.Screen());
			game.Commands("Accept", "wait 30");
			string file = Path.Combine(Dir, "GameSaveData2.json");
			Assert.Equal(new[] { file }, Directory.GetFiles(Dir, "GameSaveData*"));
			Assert.Contains("Office 1, 48F", game.Screen());
			var written = File.GetLastWriteTimeUtc(file);
			game.Commands("Accept", "wait 5");
			Assert.Contains("Overwrite this save?", game.Screen());
			Assert.Equal(written, File.GetLastWriteTimeUtc(file));
			game.Commands("Accept", "wait 30");
			Assert.NotEqual(written, File.GetLastWriteTimeUtc(file));
			Assert.DoesNotContain("Disc error.", game.Screen());
			// A folder under the slot 3 file name makes that write fail. One Down from slot 2
			// reaches slot 3.
			Directory.CreateDirectory(Path.Combine(Dir, "GameSaveData3.json")); // slot 3 cannot be written
			game.Commands("Down", "Accept", "wait 5", "Accept", "wait 30");
			Assert.Contains("Disc error.", game.Screen());
		}

		/// <summary>Saves into slot 1 on 48F, then, in a new program, into slot 0 on 49F.</summary>
		public void TwoSaves()
		{
			// Down chooses slot 1. SaveOn49F then saves slot 0 later, so the newest save sits in
			// the lower slot.
			OpenSaveList("Stage_Office1_48F", 2).Commands("Down", "Accept", "wait 5", "Accept", "wait 30");
			Sandbox.Restart(this, nameof(SaveOn49F));
		}

		public void SaveOn49F() { OpenSaveList("Stage_Office1_49F", 4).Commands("Accept", "wait 5", "Accept", "wait 30"); }

		[Fact]
		public void ContinueResumesNewestSave()
		{
			if (Sandbox.Run(this)) return;
			TwoSaves();
			Sandbox.Restart(this, nameof(Continue));
		}

		public void Continue()
		{
			var game = TitleMenu();
			Assert.Contains("> Continue", game.Screen());
			game.Commands("Accept", "wait 150");
			AssertPlaying("Stage_Office1_49F", 4);
		}

		/// <summary>True once the white noise's static shows within the given frames.</summary>
		static bool Noise(GameHost game, int frames = 40)
		{
			// The check runs before each frame step, so up to the given number of frames is tried.
			for (int i = 0; i < frames; i++, game.Frames(1))
				if (ScreenEffect.Instance.crtEffect.RGBNoise > 0) return true;
			return false;
		}

		[Fact]
		public void WhiteNoiseRowShowsInPlayAndComesBackWithItsSave()
		{
			if (Sandbox.Run(this)) return;
			Register("Stage_Office1_48F", 2);
			var game = new GameHost("Stage_Office1_48F");
			game.Frames(60);
			TestStage.Sheet("Noise", "WhiteNoiseEffectEnable", "EndScene_ToInGame");
			MainGameState.MainGameStateController.ChangeStateToCutScene("Noise");
			Assert.True(Noise(game));
			TestStage.Touch(savePoint);
			// After the slot list opens, the plain Accepts choose slot 0 and confirm it, saving
			// while the noise is on.
			game.Commands("wait 1", "Accept", "wait 10", "Accept", "wait 20", "Accept", "wait 5", "Accept", "wait 30");
			Sandbox.Restart(this, nameof(ContinueWithNoise));
		}

		public void ContinueWithNoise()
		{
			var game = TitleMenu();
			// No noise shows on the title. It comes back only after Continue loads the save.
			Assert.False(Noise(game));
			game.Commands("Accept");
			Assert.True(Noise(game, 200));
		}

		[Fact]
		public void LoadShowsSlotsAndStartsChosenOne()
		{
			if (Sandbox.Run(this)) return;
			TwoSaves();
			Sandbox.Restart(this, nameof(Load));
		}

		public void Load()
		{
			// Load is reached with one Down. Only the focused slot's stage label is on screen, and
			// the list starts on slot 0 (49F).
			var game = TitleMenu().Commands("Down", "Accept", "wait 30");
			Assert.Contains("Office 1, 49F", game.Screen());
			game.Commands("Down");
			Assert.Contains("Office 1, 48F", game.Screen());
			Assert.DoesNotContain("Office 1, 49F", game.Screen());
			game.Commands("Up");
			Assert.Contains("Office 1, 49F", game.Screen());
			// Down moves to slot 1, so 48F loads with the hero at (2, 0, 2).
			game.Commands("Down", "Accept", "wait 150");
			AssertPlaying("Stage_Office1_48F", 2);
		}
	}
}
