// Jobs tried from the start as a new user would: boot to the title, skip the adverts, open the
// main menu, quit, and the debug start of a stage opened alone.
using System;
using System.IO;
using Host;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		/// <summary>A first start that goes through the setup (English, the hovered CRT effect), so
		/// that the system settings exist for the next start.</summary>
		public static GameHost FirstStart()
		{
			// Three Accepts go through the setup screens, and the host is returned for further
			// commands.
			return new GameHost().Commands("wait 10", "Accept", "wait 40", "Accept", "wait 40", "Accept", "wait 60");
		}

		[Fact]
		public void BootShowsAdvertsThenTitlePromptAndVersion()
		{
			if (Sandbox.Run(this)) return;
			FirstStart();
			// The first start only writes the settings. The checks run on the second start, in a
			// fresh program.
			Sandbox.Restart(this, nameof(BootSecondStart));
		}

		public void BootSecondStart()
		{
			var game = new GameHost();
			game.Frames(40);
			var title = UIBase<UI_Title>.Instance;
			// After 40 frames the publishers' logo is showing and the prompt is not. Three hundred
			// frames later the prompt, the version and the fully opaque title logo are shown.
			Assert.True(title.advertizePublishersLogo.alpha > 0.5f);
			Assert.DoesNotContain("Press any button", game.Screen());
			game.Frames(300);
			Assert.Contains("Press any button", game.Screen());
			Assert.Contains("v 2.0.1", game.Screen());
			Assert.Equal(1f, title.titleLogoUITexture.alpha);
		}

		[Fact]
		public void AcceptSkipsAdvertsAndAnyButtonOpensMenuWithFocus()
		{
			if (Sandbox.Run(this)) return;
			FirstStart();
			Sandbox.Restart(this, nameof(SkipAndOpenMenu));
		}

		public void SkipAndOpenMenu()
		{
			var game = new GameHost();
			game.Command("wait 10");
			// An Accept during the adverts skips them, so the prompt shows within 100 frames.
			game.Command("Accept");
			game.Command("wait 100");
			Assert.Contains("Press any button", game.Screen());
			game.Command("Attack");
			game.Command("wait 100");
			Assert.Contains("> New Game", game.Screen());
			// With no save there is no Continue, and New Game is focused.
			Assert.DoesNotContain("Continue", game.Screen());
			game.Command("Down");
			Assert.Contains("> Options", game.Screen());
			game.Command("Up");
			// From Options, Up goes to New Game and then wraps round to Exit, the last entry.
			game.Command("Up");
			Assert.Contains("> Exit", game.Screen());
		}

		[Fact]
		public void ExitEndsTheStartCommand()
		{
			if (Sandbox.Run(this)) return;
			FirstStart();
			var output = new StringWriter();
			// Program.Main reads its commands from the input and writes each screen to the output.
			Console.SetOut(output);
			Console.SetIn(new StringReader("wait 10\nAccept\nwait 60\nAccept\nwait 100\nUp\nAccept\nwait 10\nwait 10\n"));
			try { Assert.Equal(0, Program.Main(new string[0])); }
			finally { Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true }); Console.SetIn(TextReader.Null); }
			Assert.EndsWith("> Exit\nv 2.0.1\n", output.ToString());
			Assert.True(UnityEngine.Engine.QuitRequested);
		}

		[Fact]
		public void DemoShowsItsLabelAndStartsPlayOnItsStage()
		{
			if (Sandbox.Run(this)) return;
			var game = new GameHost();
			// Demo mode is set before setup, so the title shows the DEMO label and Accept starts
			// the demo stage.
			Main.Instance.isDemoMode = true; // the inspector flag, which -demo also sets
			game.Commands("wait 10", "Accept", "wait 40", "Accept", "wait 40", "Accept", "wait 150");
			Assert.Equal("DEMO\nv 2.0.1\nPress any button", game.Screen());
			game.Commands("Accept", "wait 200");
			Assert.Equal("Stage_Office1_48F_Demo", StageObject.StageParent.CurrentInstance.name);
			Assert.True(UIBase<UI_InGame>.Instance.GetComponent<UIPanel>().enabled);
			Assert.False(UIBase<UI_Loading>.Instance.GetComponent<UIPanel>().enabled);
		}

		[Fact]
		public void StageOpenedAloneStartsPlayAtDebugPoint()
		{
			if (Sandbox.Run(this)) return;
			StageObject.EnemyBase enemy = null;
			TestStage.Register("Stage_Test", s => { s.Point("StartPoint_Debug", new UnityEngine.Vector3(2, 0, 3)); enemy = s.Enemy("Enemy", new UnityEngine.Vector3(8, 0, 8)); });
			var game = new GameHost("Stage_Test");
			// After 120 frames the game must be in play, with the hero at the debug point, the
			// enemy alive and no title prompt.
			game.Frames(120);
			Assert.Equal(Main.GlobalState.MainGame, Main.Instance.currentState);
			Assert.False(enemy.IsDeadOrDisable);
			var point = StageObject.StageParent.CurrentInstance.GetStageStartPoint("StartPoint_Debug");
			Assert.Equal(point.transform.position, Main.Instance.Player.playerEntity.transform.position);
			Assert.True(UIBase<UI_InGame>.Instance.GetComponent<UIPanel>().enabled);
			Assert.DoesNotContain("Press any button", game.Screen());
		}
	}
}
