// Sound jobs: the volume row of the system menu, stage BGM, pause, jingle and SE triggers, back to
// title, and a cut scene's sound rows and voice. What plays is read from the SoundManager's channels.
using System.Linq;
using Host;
using RENTELIO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SoundTests
	{
		/// <summary>
		/// Each AudioSourceExtentions component on the SoundManager is one channel.
		/// </summary>
		static AudioSourceExtentions[] Channels { get { return SoundManager.Instance.GetComponents<AudioSourceExtentions>(); } }
		/// <summary>
		/// Single or Empty on this result checks how many channels play the clip.
		/// </summary>
		static AudioSourceExtentions[] Playing(string clip) { return Channels.Where(c => c.IsPlaying && c.GetPlayingClipName() == clip).ToArray(); }

		static GameHost PlayWithBGM(string scene, System.Action<TestStage> build = null)
		{
			var game = TestStage.Play(scene, s =>
			{
				s.Stage.stageBGMClip = Resources.Load<AudioClip>("Sounds/BGM/Theme");
				if (build != null) build(s);
			});
			// Thirty frames give the stage BGM time to start.
			game.Frames(30);
			return game;
		}

		static void SystemPage(GameHost game)
		{
			game.Command("Menu");
			game.Command("wait 5");
			game.Command("MenuLeft");
		}

		[Fact]
		public void VolumeRowStepsAndStopsAtBound()
		{
			if (Sandbox.Run(this)) return;
			var game = PlayWithBGM("Stage_V");
			SystemPage(game);
			// Two Downs reach the volume row. The first Right takes it from 8 to 9 and plays
			// ItemCheck.
			game.Command("Down");
			game.Command("Down");
			game.Command("Right");
			Assert.Equal("9", UI_Menu_System.Instance.systemLabel_Volume.text);
			Assert.Single(Playing("ItemCheck"));
			game.Command("Right");
			game.Command("wait 20");
			// At 10 a further Right plays ItemCancel and leaves the value at 10.
			game.Command("Right");
			Assert.Single(Playing("ItemCancel"));
			Assert.Equal("10", UI_Menu_System.Instance.systemLabel_Volume.text);
			Assert.Equal(10, SoundManager.Instance.GetCurrentMasterVolumeInt());
			game.Command("Left");
			Assert.Equal("9", UI_Menu_System.Instance.systemLabel_Volume.text);
			// The ItemCheck played after Left has its volume scaled by the new master value: 9
			// gives 0.9.
			Assert.Equal(0.9f, Playing("ItemCheck")[0].RealVolume, 3);
		}

		[Fact]
		public void StageBGMStartsAndFadesOutOnLeaving()
		{
			if (Sandbox.Run(this)) return;
			TestStage.Register("Stage_B", s => { });
			var game = PlayWithBGM("Stage_A", s =>
			{
				var door = s.Add<MoveStageTrigger>("Door");
				door.stageName = "Stage_B";
				// Stage_B has no BGM clip, so Theme must not be playing once that stage has
				// loaded.
				door.startPointName = "Start";
			});
			var bgm = Playing("Theme").Single();
			game.Frames(40);
			Assert.Equal(0.4f, bgm.RealVolume, 3);
			TestStage.Touch(Object.FindObjectOfType<MoveStageTrigger>());
			game.Command("Accept");
			game.Frames(5);
			// Five frames after leaving, the BGM is partway through its fade. Twenty frames later
			// it has stopped.
			Assert.InRange(bgm.RealVolume, 0.01f, 0.35f);
			game.Frames(20);
			Assert.False(bgm.IsPlaying);
			game.Frames(150);
			Assert.Equal("Stage_B", GameProgressManager.Instance.GetStageNameFromEnvironmentData());
			Assert.Empty(Playing("Theme"));
		}

		[Fact]
		public void PauseAndMenuStopSoundsButMenuPlaysItsOwn()
		{
			if (Sandbox.Run(this)) return;
			var game = PlayWithBGM("Stage_P");
			game.Command("Pause");
			game.Command("wait 2");
			Assert.Empty(Playing("Theme"));
			game.Command("Pause");
			game.Command("wait 2");
			Assert.Single(Playing("Theme"));
			game.Command("Menu");
			Assert.Empty(Playing("Theme"));
			// The menu stops the BGM but plays its own page sound, and MenuRight plays it again.
			Assert.Single(Playing("PageTurn"));
			game.Command("wait 30");
			game.Command("MenuRight");
			Assert.Single(Playing("PageTurn"));
			game.Command("Menu");
			game.Command("wait 2");
			Assert.Single(Playing("Theme"));
			// a fade running at the pause goes on after it, from where the pause left it
			TestStage.Sheet("Back", "EndScene_ToInGame");
			MainGameState.MainGameStateController.ChangeStateToCutScene("Back");
			game.Commands("wait 3", "Pause");
			Assert.Empty(Playing("Theme"));
			game.Commands("Pause", "wait 3");
			// After the resume, the cut scene's fade goes on from a low volume instead of starting
			// again at full.
			Assert.InRange(Playing("Theme").Single().RealVolume, 0.01f, 0.2f);
		}

		[Fact]
		public void JingleAndSETriggersPlayOnce()
		{
			if (Sandbox.Run(this)) return;
			JingleTrigger jingle = null;
			SeTrigger se = null;
			var game = TestStage.Play("Stage_J", s =>
			{
				jingle = s.Add<JingleTrigger>("Jingle");
				jingle.jingleName = "Sting";
				jingle.isOneTime = true;
				se = s.Add<SeTrigger>("Se");
				se.se = "Knock";
				se.isOneTime = true;
			});
			TestStage.Touch(jingle);
			TestStage.Touch(se);
			// A second touch of a one-time trigger plays nothing more, and both triggers turn
			// themselves off.
			TestStage.Touch(se);
			game.Frames(1);
			Assert.Single(Playing("Sting"));
			Assert.Single(Playing("Knock"));
			Assert.False(jingle.gameObject.activeSelf);
			Assert.False(se.gameObject.activeSelf);
			game.Frames(20);
			Assert.Empty(Playing("Sting"));
		}

		[Fact]
		public void BackToTitleStopsAllSound()
		{
			if (Sandbox.Run(this)) return;
			var game = PlayWithBGM("Stage_T");
			Assert.Single(Playing("Theme"));
			SystemPage(game);
			game.Command("Up");
			game.Command("Accept");
			// The second Accept confirms the return to the title. Five frames later the stage is
			// gone and every channel is silent.
			game.Command("Accept");
			game.Command("wait 5");
			Assert.Null(Object.FindObjectOfType<StageObject.StageParent>());
			Assert.DoesNotContain(Channels, c => c.IsPlaying);
		}

		[Fact]
		public void CutSceneSoundRowsPlayAndWaitForVoice()
		{
			if (Sandbox.Run(this)) return;
			// Sheet splits each row on "|". "ShowText||0.5|Hello|Voice_01" becomes event ShowText,
			// an empty string, 0.5, the text Hello and the voice Voice_01.
			TestStage.Sheet("SoundTest", "SetStyle|LetterBox", "SetMode|Auto", "PlayBGM|Dread", "PlaySE|Thud", "PlayJingle|Sting",
				"ShowText||0.5|Hello|Voice_01", "ShowText||0.5|Bye", "EndScene_ToInGame|Start");
			CutSceneTrigger trigger = null;
			var game = TestStage.Play("Stage_C", s =>
			{
				trigger = s.Add<CutSceneTrigger>("Scene");
				trigger.scenarioName = "SoundTest";
				trigger.isStartWithoutDialogue = true;
			});
			TestStage.Touch(trigger);
			game.Frames(3);
			Assert.Single(Playing("Dread"));
			Assert.Single(Playing("Thud"));
			Assert.Single(Playing("Sting"));
			Assert.Single(Playing("Voice_01"));
			Assert.Contains("Hello", game.Screen());
			// a voice cut off by a return to the title: the next voice still waits its full length
			game.Frames(7);
			// One frame with Pause, MenuLeft and MenuRight opens the system page. The commands
			// that follow go back to the title, cutting the voice off.
			game.Frames(1, new[] { "Pause", "MenuLeft", "MenuRight" });
			game.Commands("wait 10", "Accept", "wait 100", "Accept", "wait 100");
			Main.Instance.StartMainGame("Stage_C", "Start");
			game.Frames(100);
			TestStage.Touch(trigger);
			game.Frames(3);
			Assert.Contains("Hello", game.Screen());
			game.Frames(20);
			Assert.Empty(Playing("Voice_01"));
			Assert.DoesNotContain("Bye", game.Screen());
			// "Bye" is absent 23 frames after the touch but shown by 35, so the second line waited
			// for the voice.
			game.Frames(12);
			Assert.Contains("Bye", game.Screen());
		}
	}
}
