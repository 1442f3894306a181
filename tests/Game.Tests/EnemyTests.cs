// Jobs of enemies and hazards, the hero's death, achievements, pads and screen effects.
using System.Collections.Generic;
using System.Linq;
using Host;
using StageObject;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// These tests build stages through TestStage.Play or Register, then drive enemies, a trap and
	/// gas by sending animation-event messages with SendMessage and by firing Engine.TriggerEnter
	/// between colliders directly. Damage is read through Life, the player's current life point,
	/// and the hero's target collider through HeroHitArea. Gas builds a gas hazard with its
	/// collider and particle set before CoreScene.Wire. Two tests follow a death to the dead
	/// screen, recognised by its Back to Title text, and check which stage and start point the
	/// retry uses.
	/// </summary>
	public class EnemyTests
	{
		static int Life { get { return PlayerStatus.Instance.CurrentLifePoint; } }

		static Collider HeroHitArea { get { return TestStage.Hero.playerEntity.hitArea.GetComponent<Collider>(); } }

		[Fact]
		public void EnemyRoamsSeesChasesAttacksAndDies()
		{
			if (Sandbox.Run(this)) return;
			EnemyBase enemy = null;
			SavePointTrigger save = null;
			var game = TestStage.Play("Stage_E", s => { enemy = s.Enemy("Enemy", new Vector3(5, 0, 5)); save = s.Add<SavePointTrigger>("Save"); });
			var start = enemy.transform.position;
			game.Frames(5);
			// Five frames with the hero away are enough for the roaming enemy to leave its start.
			Assert.NotEqual(start, enemy.transform.position);
			var hero = TestStage.Hero.playerEntity.transform;
			// Putting the hero 2 units along the enemy's forward brings it into view; within 20
			// frames the enemy closes to a squared distance of at most 0.5, about 0.71 units, and
			// triggers Attack.
			hero.position = enemy.transform.position + enemy.transform.forward * 2;
			game.Frames(20);
			Assert.True((enemy.transform.position - hero.position).sqrMagnitude <= 0.5f);
			Assert.Equal("Attack", enemy.animator.triggers[enemy.animator.triggers.Count - 1]);
			var attack = enemy.attackAreaColliderList[0];
			// SeAttackAreaCollider with 1 arms the attack collider before the contact is fired,
			// and that hit leaves 70 life.
			enemy.bodyObject.SendMessage("SeAttackAreaCollider", 1);
			Engine.TriggerEnter(attack, HeroHitArea);
			Assert.Equal(70, Life);
			enemy.bodyObject.SendMessage("SeAttackAreaCollider", 0);
			enemy.bodyObject.SendMessage("AttackAnimationCallback");
			// After disarming with 0 and the AttackAnimationCallback the attack collider is off.
			Assert.False(attack.enabled);
			game.Frames(40);
			// Forty more frames are enough for the enemy to trigger Attack a second time.
			Assert.Equal(2, enemy.animator.triggers.Count(x => x == "Attack"));
			// The hit reaction is ended by its event name before the hero is given the wrench.
			TestStage.Hero.gameObject.SendMessage("EndHitReaction");
			PlayerStatus.Instance.AddInventoryWeapon(MultiLang.ItemName.PIPEWRENCH);
			TestStage.Hero.Enabled();
			var weapon = TestStage.Hero.wem.weaponEntityList[0].attackArea;
			game.Command("Attack");
			// The wrench area is armed with 1 before the contact is fired into the enemy's hit
			// area.
			TestStage.Hero.gameObject.SendMessage("SetMeleeAttackAreaActive", 1);
			Engine.TriggerEnter(weapon, enemy.hitArea.GetComponent<Collider>());
			// The first armed contact hurts: the particle plays and the status index is 1;
			// disarming and arming again while the contact lasts strikes once more, which kills
			// the enemy and hides its hit area.
			Assert.True(enemy.thisParticleSystem.isPlaying);
			Assert.Equal(1, enemy.CurrentStatusIndexNo());
			TestStage.Hero.gameObject.SendMessage("SetMeleeAttackAreaActive", 0);
			TestStage.Hero.gameObject.SendMessage("SetMeleeAttackAreaActive", 1);
			Assert.True(enemy.IsDeadOrDisable);
			Assert.False(enemy.hitArea.activeSelf);
			TestStage.Hero.gameObject.SendMessage("EndAttack");
			// Saving at the save point records the dead enemy's state as 0 under Stage_E.
			TestStage.Touch(save);
			game.Command("Accept");
			Assert.Equal(0, GameProgressManager.Instance.GetStatusChangableObjectStateNo("Stage_E").Find(i => i.uniqueName == "Enemy").stateNo);
		}

		[Fact]
		public void TrapBitesWhenSeenAndDiesWhenStruck()
		{
			if (Sandbox.Run(this)) return;
			TraptypeEnemy trap = null;
			var game = TestStage.Play("Stage_T", s =>
			{
				var go = CoreScene.Child(s.Room.transform, "Trap");
				trap = go.AddComponent<TraptypeEnemy>();
				// The body's event receiver type is looked up by name in the TraptypeEnemy
				// assembly; GetType gives null if that name is not found.
				trap.bodyObject = CoreScene.Child(go.transform, "Body", typeof(Animator), typeof(MeshRenderer), typeof(TraptypeEnemy).Assembly.GetType("StageObject.TraptypeEnemyAnimationEvent"));
				trap.attackArea = CoreScene.Child(go.transform, "Bite", typeof(BoxCollider));
				trap.enemySightCollider = CoreScene.Child(go.transform, "Sight", typeof(BoxCollider), typeof(EnemySight)).GetComponent<BoxCollider>();
				CoreScene.Wire(trap);
			});
			var body = trap.bodyObject;
			var events = body.GetComponent<IAnimationEventReciever>();
			// Entering and leaving sight is enough to start a bite, and sight stays off while it
			// runs.
			TestStage.Touch(trap.enemySightCollider);
			TestStage.Leave(trap.enemySightCollider);
			Assert.Equal("Attack", body.GetComponent<Animator>().triggers[body.GetComponent<Animator>().triggers.Count - 1]);
			Assert.False(trap.enemySightCollider.enabled);
			body.SendMessage("MeleeAttackArea", 1);
			// The bite area is armed with 1 before the contact, which leaves 95 life.
			Engine.TriggerEnter(trap.attackArea.GetComponent<Collider>(), HeroHitArea);
			Assert.Equal(95, Life);
			body.SendMessage("MeleeAttackArea", 0);
			// Ending the Attack state, given by its hash, turns sight back on and the bite area
			// off.
			events.EndAnimation(Animator.StringToHash("Base Layer.Attack"));
			Assert.True(trap.enemySightCollider.enabled);
			Assert.False(trap.attackArea.activeSelf);
			PlayerStatus.Instance.AddInventoryWeapon(MultiLang.ItemName.PIPEWRENCH);
			TestStage.Hero.Enabled();
			TestStage.Hero.gameObject.SendMessage("SetMeleeAttackAreaActive", 1);
			// A wrench hit on the trap's own BoxCollider switches that collider off.
			Engine.TriggerEnter(TestStage.Hero.wem.weaponEntityList[0].attackArea, trap.GetComponent<BoxCollider>());
			Assert.False(trap.GetComponent<BoxCollider>().enabled);
			// After the Dead state ends and 200 frames pass, the trap object is inactive with
			// status 0.
			events.EndAnimation(Animator.StringToHash("Base Layer.Dead"));
			game.Frames(200);
			Assert.False(trap.gameObject.activeSelf);
			Assert.Equal(0, trap.CurrentStatusIndexNo());
			// The colour is read while the trap is dead, so a different colour after Initialize
			// shows the revival changed it.
			var colour = body.GetComponent<Renderer>().material.color;
			TestStage.Hero.gameObject.SendMessage("SetMeleeAttackAreaActive", 0);
			trap.Initialize(); // revived: seen again, and blocking
			Assert.NotEqual(colour, body.GetComponent<Renderer>().material.color);
			Assert.True(trap.GetComponent<NavMeshObstacle>().enabled);
		}

		/// <summary>
		/// attackPower is the life taken per hit: 10 gives 90 and then 80 in the gas test, and 100
		/// empties life in the death tests.
		/// </summary>
		static GasAttacker Gas(Transform room, int power = 10)
		{
			var go = CoreScene.Child(room, "Gas");
			var gas = go.AddComponent<GasAttacker>();
			gas.attackPower = power;
			gas.thisCollider = go.GetComponent<Collider>();
			gas.pausableParticle = CoreScene.Child(go.transform, "Particle", typeof(PausableParticle)).GetComponent<PausableParticle>();
			gas.pausableParticle.thisParticleSystem = gas.pausableParticle.GetComponent<ParticleSystem>();
			CoreScene.Wire(gas);
			return gas;
		}

		[Fact]
		public void GasHurtsPeriodicallyUntilItsStatusTurnsItOff()
		{
			if (Sandbox.Run(this)) return;
			GasAttacker gas = null;
			CutSceneTrigger valve = null;
			var game = TestStage.Play("Stage_G", s =>
			{
				gas = Gas(s.Room.transform);
				valve = s.Add<CutSceneTrigger>("Valve");
				valve.scenarioName = "GasOff";
				valve.isStartWithoutDialogue = valve.isOneTimeAction = true;
			});
			// The sheet is registered once the stage is playing but before the valve is touched;
			// it sets Gas to state 2 inside the scene, waits, then sets Gas to 0 for Stage_G.
			TestStage.Sheet("GasOff", "SetStatusChangableObjectStateInCutScene|Gas|2", "Wait||1", "SetStatusChangableObject_StageName|Stage_G", "SetStatusChangableObjectState|Gas|0", "EndScene_ToInGame");
			// A single contact keeps hurting: 20 frames bring the first hit, and after
			// EndHitReaction 40 more bring the second.
			Engine.TriggerEnter(gas.thisCollider, HeroHitArea);
			game.Frames(20);
			Assert.Equal(90, Life);
			TestStage.Hero.gameObject.SendMessage("EndHitReaction");
			game.Frames(40);
			Assert.Equal(80, Life);
			TestStage.Hero.gameObject.SendMessage("EndHitReaction");
			TestStage.Touch(valve);
			// The particle still plays as the scene starts; 60 frames later emission, collider and
			// status are all off and life stays at 80.
			Assert.True(gas.pausableParticle.thisParticleSystem.isPlaying);
			game.Frames(60);
			Assert.False(gas.pausableParticle.thisParticleSystem.enableEmission);
			Assert.False(gas.thisCollider.enabled);
			Assert.Equal(0, gas.CurrentStatusIndexNo());
			Assert.Equal(80, Life);
			game.Commands("Menu", "Menu"); // pause and resume leave the stopped gas stopped
			Assert.False(gas.pausableParticle.thisParticleSystem.isPlaying);
		}

		/// <summary>
		/// Any screen with Back to Title counts, so it is only called where no menu is open.
		/// </summary>
		static bool DeadScreen(GameHost game) { return game.Screen().Contains("Back to Title"); }

		[Fact]
		public void HeroDiesThenRetriesFromNewestSave()
		{
			if (Sandbox.Run(this)) return;
			GasAttacker gas = null;
			SavePointTrigger save = null;
			// The Opening scene, whose rows are given after the first start, loads Stage_D at
			// Start.
			TestStage.Register("Stage_Opening", s => s.Stage.stageAutoStartCutScene = "Opening");
			TestStage.Register("Stage_D", s =>
			{
				gas = Gas(s.Room.transform, 100);
				save = s.Add<SavePointTrigger>("Save");
				// The save point's restart point at (4, 0, 4) is where the retry must put the
				// hero.
				save.restartPoint = s.Point("SavePoint", new Vector3(4, 0, 4)).transform;
			});
			var game = StartTests.FirstStart();
			TestStage.Sheet("Opening", "SetNextLoadStageStartPositonName|Start", "EndScene_LoadStage|Stage_D");
			game.Commands("wait 100", "Attack", "wait 100", "Accept", "wait 300");
			TestStage.Touch(save);
			// The save point's prompts are accepted and left with Cancel; afterwards a game save
			// must exist.
			game.Commands("Accept", "wait 10", "Accept", "wait 30", "Accept", "Accept", "wait 80", "Cancel", "wait 20");
			Assert.True(SaveDataFileIO.Instance.IsGameSaveDataExist());
			Engine.TriggerEnter(gas.thisCollider, HeroHitArea);
			game.Frames(100);
			Assert.True(Life <= 0);
			Assert.True(DeadScreen(game));
			// Retry gives back full life, 100, and reopens Stage_D at the save's restart point
			// rather than the stage start.
			game.Command("Accept");
			game.Frames(200);
			Assert.False(DeadScreen(game));
			Assert.Equal(100, Life);
			Assert.Equal("Stage_D", StageParent.CurrentInstance.name);
			Assert.Equal(new Vector3(4, 0, 4), TestStage.Hero.playerEntity.transform.position);
		}

		[Fact]
		public void RetryWithNoSaveStartsAfreshAndCancelGoesToTitle()
		{
			if (Sandbox.Run(this)) return;
			GasAttacker gas = null;
			var game = TestStage.Play("Stage_Gas", s => gas = Gas(s.Room.transform, 100));
			// The retry opens the host's placeholder stage, here with gas in its room.
			Engine.RegisterScene("Stage_1_Rooftop", () => gas = Gas(CoreScene.BuildPlaceholderStage("Stage_1_Rooftop").GetComponentInChildren<RoomParent>().transform, 100));
			Engine.TriggerEnter(gas.thisCollider, HeroHitArea);
			game.Frames(100);
			Assert.True(DeadScreen(game));
			game.Command("Accept");
			game.Frames(200);
			Assert.Equal(100, Life);
			Assert.Equal("Stage_1_Rooftop", StageParent.CurrentInstance.name);
			// With no save, the retry puts the hero at that stage's StartPoint_Retry.
			Assert.Equal(StageParent.CurrentInstance.GetStageStartPoint("StartPoint_Retry").transform.position, TestStage.Hero.playerEntity.transform.position);
			Assert.True(UIBase<UI_InGame>.Instance.GetComponent<UIPanel>().enabled);
			game.Frames(60);
			Assert.False(DeadScreen(game));
			// gas now refers to the hazard built by the registered scene, so this contact kills
			// the hero in the retried stage; Cancel then goes to the title and clears the dead
			// screen.
			Engine.TriggerEnter(gas.thisCollider, HeroHitArea);
			game.Frames(100);
			Assert.True(DeadScreen(game));
			game.Command("Cancel");
			game.Frames(60);
			Assert.Equal(Main.GlobalState.Title, Main.Instance.currentState);
			Assert.False(DeadScreen(game));
		}

		[Fact]
		public void PadConnectAndDisconnectUpdateOptionsAndButtonIcons()
		{
			if (Sandbox.Run(this)) return;
			var game = StartTests.FirstStart();
			game.Commands("wait 100", "Attack", "wait 100", "Down", "Accept", "wait 30");
			var icon = UIBase<UI_Menu>.Instance.upperUIButton_LR[0].label;
			Assert.Contains("[Joystick not detected]", game.Screen());
			// The first upper menu button's label follows the pad: Q) with none, L1) once Pad is
			// connected, and Q) again after disconnecting.
			Assert.Equal("Q)", icon.text);
			game.Command("connect Pad");
			Assert.Contains("[Detected joystick: Pad]", game.Screen());
			Assert.Equal("L1)", icon.text);
			game.Command("disconnect");
			Assert.Contains("[Joystick not detected]", game.Screen());
			Assert.Equal("Q)", icon.text);
		}

		[Fact]
		public void ScenarioRowsDriveCurtainNoiseGlitchesAndVideoMark()
		{
			if (Sandbox.Run(this)) return;
			CutSceneTrigger tape = null;
			var game = TestStage.Play("Stage_FX", s =>
			{
				tape = s.Add<CutSceneTrigger>("Tape");
				tape.scenarioName = "FX";
				tape.isStartWithoutDialogue = tape.isOneTimeAction = true;
			});
			// Wait||6 holds the effects while the frame counts below are taken.
			TestStage.Sheet("FX", "ScreenBlackOut", "EnableAnalogGlitch", "EnableDigitalGlitch", "EnableUpperCanvasAnalogGlitch", "WhiteNoiseEffectEnableInCutScene", "ShowVideoMark", "Wait||6",
				"ScreenFadeIn||1", "WhiteNoiseEffectDisableInCutScene", "DisableAnalogGlitch", "DisableDigitalGlitch", "DisableUpperCanvasAnalogGlitch", "EndScene_ToInGame");
			var fx = ScreenEffect.Instance;
			var marks = fx.upperCanvasEffects;
			game.Frames(40);
			TestStage.Touch(tape);
			// At the touch the curtain, all three glitches, the noise and the big video mark are
			// on.
			Assert.Equal(1f, fx.blackCurtain.alpha);
			Assert.True(fx.analogGlitch.enabled && fx.digitalGlitch.enabled && fx.upperCanvasAnalogGlitch.enabled);
			Assert.True(fx.crtEffect.RGBNoise > 0 && marks.videoBig.enabled);
			// 27 frames in, the noise is in a quiet phase at 0, the mark has changed from big to
			// small and the curtain is still black.
			game.Frames(27);
			Assert.Equal(0f, fx.crtEffect.RGBNoise);
			Assert.True(marks.videoSmall.enabled && !marks.videoBig.enabled);
			Assert.Equal(1f, fx.blackCurtain.alpha);
			// By 99 frames after the touch the noise bursts again, and by 139 the fade has cleared
			// the curtain and the disable rows have switched everything off.
			game.Frames(72);
			Assert.True(fx.crtEffect.RGBNoise > 0);
			game.Frames(40);
			Assert.True(fx.blackCurtain.alpha <= 0);
			Assert.False(fx.analogGlitch.enabled || fx.digitalGlitch.enabled || fx.upperCanvasAnalogGlitch.enabled);
			Assert.False(marks.videoSmall.enabled);
			Assert.Equal(0f, fx.crtEffect.RGBNoise);
			// The noise stays at 0 for 100 more frames after its disable row.
			game.Frames(100);
			Assert.Equal(0f, fx.crtEffect.RGBNoise);
			// switched off in a quiet phase and on again: the new burst lasts its full second
			TestStage.Sheet("FX2", "WhiteNoiseEffectEnableInCutScene", "Wait||3", "WhiteNoiseEffectDisableInCutScene", "WhiteNoiseEffectEnableInCutScene", "Wait||1", "EndScene_ToInGame");
			// ChangeStateToCutScene starts FX2 directly, with no trigger.
			MainGameState.MainGameStateController.ChangeStateToCutScene("FX2");
			game.Frames(63);
			Assert.True(fx.crtEffect.RGBNoise > 0);
		}

		[Fact]
		public void UnreadableSettingsShowWarningThatClosesByItself()
		{
			if (Sandbox.Run(this)) return;
			// Invalid JSON is written as the system save before the host starts, so startup reads
			// it.
			System.IO.File.WriteAllText(System.IO.Path.Combine(Application.persistentDataPath, "SystemSaveData.json"), "{broken");
			var game = new GameHost();
			game.Frames(5);
			Assert.Contains("Could not load the settings.", game.Screen());
			// Eighty more frames close the warning with no input.
			game.Frames(80);
			Assert.DoesNotContain("Could not load the settings.", game.Screen());
		}

		[Fact]
		public void AchievementConditionsAreRecordedAsMet()
		{
			if (Sandbox.Run(this)) return;
			var memos = new[] { "Office1_48F_Randell_0", "Office2_46F_Randell_1", "Penthouse_Randell_2" };
			var triggers = new List<CutSceneTrigger>();
			FieldItem_Weapon pistol = null;
			var game = TestStage.Play("Stage_M", s =>
			{
				foreach (var m in memos)
				{
					var t = s.Add<CutSceneTrigger>(m);
					t.scenarioName = m;
					t.isStartWithoutDialogue = t.isOneTimeAction = true;
					triggers.Add(t);
				}
				pistol = s.Add<FieldItem_Weapon>("Pistol");
				pistol.itemName = MultiLang.ItemName.PISTOL;
			});
			TestStage.Touch(pistol);
			// The pick-up prompts are accepted; afterwards the pistol is both owned and equipped.
			game.Commands("Accept", "wait 20", "Accept", "wait 5");
			Assert.True(PlayerStatus.Instance.CheckHasWeapon(MultiLang.ItemName.PISTOL));
			Assert.Equal(MultiLang.ItemName.PISTOL, PlayerStatus.Instance.EquipmentWeaponName);
			foreach (var t in triggers) { TestStage.Touch(t); game.Frames(5); }
			Assert.True(memos.All(GameProgressManager.Instance.CheckScenarioPlayed));
			// GetLastPlayedScenarioNameList(3) gives the newest first, so it equals the memos
			// reversed.
			Assert.Equal(memos.Reverse(), GameProgressManager.Instance.GetLastPlayedScenarioNameList(3));
		}
	}
}
