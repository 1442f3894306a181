// Jobs of play on a stage: new game, start-point cut scene, walking, weapons, pause, the menu.
using System;
using Host;
using StageObject;
using UnityEngine;
using Xunit;
using Item = MultiLang.ItemName;

namespace Game.Tests
{
	/// <summary>
	/// These tests play Stage_P through Play, which runs 40 frames before input, and drive the hero
	/// with commands, with directional input passed to Frames, and with animation events sent by
	/// Clip. Weapon finds the hero's weapon entity by item name, and Enemy puts a 50-life enemy 2 m
	/// ahead of the start. The menu tests read the rendered screen text, and Settings compares the
	/// four option names before and after they are changed.
	/// </summary>
	public class PlayTests
	{
		// Plays a stage until the 2 s input delay has passed.
		static GameHost Play(Action<TestStage> build = null)
		{
			// build may be null; the lambda wraps it so TestStage.Play always gets a callback.
			var game = TestStage.Play("Stage_P", s => build?.Invoke(s));
			game.Frames(40);
			return game;
		}

		static PlayerStatus Status { get { return PlayerStatus.Instance; } }
		/// <summary>
		/// Sends the named message, with an optional argument, to the hero's object.
		/// </summary>
		static void Clip(string e, object arg = null) { TestStage.Hero.gameObject.SendMessage(e, arg); }

		/// <summary>
		/// Find gives null when the hero carries no weapon of that name.
		/// </summary>
		static WeaponEntityBase Weapon(Item name) { return TestStage.Hero.wem.weaponEntityList.Find(w => w.weaponName == name); }

		// An enemy 2 m in front of the start point.
		static EnemyBase Enemy(TestStage s)
		{
			// The hero starts at the origin, as the position asserts below show, so (0, 0, 2) is 2
			// m ahead.
			var e = s.Enemy("Enemy", new Vector3(0, 0, 2));
			e.life = 50;
			return e;
		}

		[Fact]
		public void NewGameLoadsOpeningAndPlaysItsAutoCutScene()
		{
			if (Sandbox.Run(this)) return;
			TestStage.Register("Stage_Opening", s => s.Stage.stageAutoStartCutScene = "Office2_First");
			var game = StartTests.FirstStart();
			game.Commands("wait 150", "Accept", "wait 100");
			Assert.Contains("> New Game", game.Screen());
			game.Command("Accept");
			game.Frames(150);
			Assert.Equal("Stage_Opening", StageParent.CurrentInstance.name);
			Assert.True(GameProgressManager.Instance.CheckScenarioPlayed("Office2_First"));
			Assert.True(UIBase<UI_InGame>.Instance.GetComponent<UIPanel>().enabled);
		}

		[Fact]
		public void StartPointCutScenePlaysFirstOnlyWhileUnplayed()
		{
			if (Sandbox.Run(this)) return;
			// Door is given as the start point, so its scene plays on arrival; starting again at
			// Door, with the scene played, only places the hero at (3, 0, 4).
			var game = TestStage.Play("Stage_C", s => s.Point("Door", new Vector3(3, 0, 4)).cutSceneName = "TruthMemo_0", "Door");
			Assert.True(GameProgressManager.Instance.CheckScenarioPlayed("TruthMemo_0"));
			Assert.True(UIBase<UI_InGame>.Instance.GetComponent<UIPanel>().enabled);
			Main.Instance.StartMainGame("Stage_C", "Door");
			game.Frames(100);
			Assert.Equal(new Vector3(3, 0, 4), TestStage.Hero.playerEntity.transform.position);
		}

		[Fact]
		public void UpWalksAndLeftTurnsTheHero()
		{
			if (Sandbox.Run(this)) return;
			var game = Play();
			var t = TestStage.Hero.playerEntity.transform;
			// 18 frames of input (0, 1) move the hero 3 to 4 m along z; then 9 frames of (-1, 0)
			// turn it 60 degrees to the left, with forward.x below 0.
			game.Frames(18, null, 0, 1);
			Assert.InRange(t.position.z, 3f, 4f);
			game.Frames(9, null, -1, 0);
			Assert.Equal(60f, Vector3.Angle(Vector3.forward, t.forward), 1);
			Assert.True(t.forward.x < 0);
		}

		[Fact]
		public void WrenchSwingHurtsTheEnemyItsAreaReachesAndEndsOnEndAttack()
		{
			if (Sandbox.Run(this)) return;
			EnemyBase enemy = null;
			var game = Play(s => { Status.AddInventoryWeapon(Item.PIPEWRENCH); enemy = Enemy(s); });
			// The contact is made before the swing; the hit lands only when the clip's event arms
			// the area with 1, not on Attack.
			Engine.TriggerEnter(Weapon(Item.PIPEWRENCH).attackArea, enemy.hitArea.GetComponent<Collider>());
			game.Command("Attack");
			Assert.Contains("MeleeAttack", TestStage.Hero.GetComponent<Animator>().triggers);
			Assert.False(enemy.IsDeadOrDisable);
			Clip("SetMeleeAttackAreaActive", 1);
			Assert.True(enemy.IsDeadOrDisable);
			Clip("SetMeleeAttackAreaActive", 0);
			var t = TestStage.Hero.playerEntity.transform;
			// While the attack lasts forward input leaves the hero at the origin; after EndAttack
			// 5 frames move it past 0.5.
			game.Frames(5, null, 0, 1);
			Assert.Equal(Vector3.zero, t.position);
			Clip("EndAttack");
			game.Frames(5, null, 0, 1);
			Assert.True(t.position.z > 0.5f);
		}

		[Fact]
		public void GunsReloadFromCarriedAmmoAndShootTheEnemyInSight()
		{
			if (Sandbox.Run(this)) return;
			EnemyBase enemy = null;
			var game = Play(s =>
			{
				Status.AddInventoryWeapon(Item.SHOTGUN);
				Status.AddInventoryWeapon(Item.PISTOL);
				Status.AddExpentableItemInventory(Item.BULLET_PISTOL, 8);
				Status.AddExpentableItemInventory(Item.BULLET_SHOTGUN, 3);
				enemy = Enemy(s);
			});
			string[] aim = { "Aim" }, fire = { "Aim", "Attack" };
			// One idle frame, one aiming, then one aiming and firing.
			Action shoot = () => { game.Frames(1); game.Frames(1, aim); game.Frames(1, fire); };
			// With an empty magazine the first shot reloads: 6 of the 8 pistol bullets go in, 2
			// remain and the bar shows six strokes.
			shoot();
			Clip("EndReloadGun");
			Assert.Equal(6, Status.EquipmentWeaponMagazineBulletNum);
			Assert.Equal(2, Status.GetExpentableItemNum(Item.BULLET_PISTOL));
			Assert.Contains("||||||", game.Screen().Split('\n'));
			shoot();
			// The next shot kills the 50-life enemy in front and takes the magazine to 5; firing
			// again without shoot's idle frame leaves 4.
			Assert.True(enemy.IsDeadOrDisable);
			Clip("EndAttack");
			game.Frames(1, aim);
			game.Frames(1, fire);
			Assert.Equal(4, Status.EquipmentWeaponMagazineBulletNum);
			Assert.Contains("||||", game.Screen().Split('\n'));
			Clip("EndAttack");

			// The shotgun starts empty, so its first shot reloads all 3 carried shells and leaves
			// 0.
			Status.EquipmentWeaponName = Item.SHOTGUN;
			shoot();
			Clip("EndReloadGun");
			Assert.Equal(3, Status.EquipmentWeaponMagazineBulletNum);
			Assert.Equal(0, Status.GetExpentableItemNum(Item.BULLET_SHOTGUN));
			shoot();
			Assert.Equal(2, Status.EquipmentWeaponMagazineBulletNum);
			Assert.Contains("||", game.Screen().Split('\n'));
			for (int i = 0; i < 3; i++) { Clip("EndAttack"); shoot(); } // the last finds nothing to reload
			// Of the loop's three shots the first two take the magazine from 2 to 0.
			Assert.Equal(0, Status.EquipmentWeaponMagazineBulletNum);
			Assert.Equal(1, Status.ItemKindNum); // the pistol bullets; no empty shotgun entry
		}

		[Fact]
		public void PauseFreezesTheHeroAndShowsPauseUntilPauseAgain()
		{
			if (Sandbox.Run(this)) return;
			var game = Play();
			var t = TestStage.Hero.playerEntity.transform;
			game.Command("Pause");
			Assert.Contains("PAUSE", game.Screen());
			// Forward input during the pause leaves the hero at the origin; after the second Pause
			// it moves past z = 1.
			game.Frames(10, null, 0, 1);
			Assert.Equal(Vector3.zero, t.position);
			game.Command("Pause");
			Assert.DoesNotContain("PAUSE", game.Screen());
			game.Frames(10, null, 0, 1);
			Assert.True(t.position.z > 1);
		}


		[Fact]
		public void MenuItemsHealAndSwitchTheLightWhoseSceneTheLogShowsAfterReopening()
		{
			if (Sandbox.Run(this)) return;
			// AddLifePoint(-50) leaves 50 %; one pill raises it to 80 % and leaves x1 of the 2.
			var game = Play(s => { Status.AddExpentableItemInventory(Item.PILL_BOTTLE, 2); Status.AddQuestItemInventory(Item.FLASHLIGHT); Status.AddLifePoint(-50); });
			var light = TestStage.Hero.playerEntity.flashLight;
			game.Command("Menu");
			Assert.Contains("Pill Bottle", game.Screen());
			Assert.Contains("50 %", game.Screen());
			game.Command("Accept");
			Assert.Contains("80 %", game.Screen());
			Assert.Contains("x1", game.Screen());
			// The next item, the flashlight, plays 1_1_2_GetLight and turns the light on.
			game.Commands("Down", "Accept", "wait 5");
			Assert.True(GameProgressManager.Instance.CheckScenarioPlayed("1_1_2_GetLight"));
			Assert.True(light.activeSelf);
			// Two pages right is the log; Down scrolls it, raising the label.
			game.Commands("Menu", "MenuRight", "MenuRight");
			var log = UIBase<UI_Menu>.Instance.logTextLabel;
			Assert.Contains("------", game.Screen());
			float y = log.transform.position.y;
			game.Command("Down");
			Assert.True(log.transform.position.y > y);
			// Two more pages, then Down and Accept, switch the light Off, which shows once the
			// menu is closed.
			game.Commands("MenuRight", "MenuRight", "Down", "Accept");
			Assert.Contains("Off", game.Screen());
			game.Command("Menu");
			Assert.False(light.activeSelf);
		}

		[Fact]
		public void MenuWeaponsPageEquipsTheChosenWeapon()
		{
			if (Sandbox.Run(this)) return;
			// The magazine count 3 is set while the pistol is the newest weapon; three strokes
			// show only once the pistol is equipped from the menu.
			var game = Play(s => { Status.AddInventoryWeapon(Item.PISTOL); Status.EquipmentWeaponMagazineBulletNum = 3; Status.AddInventoryWeapon(Item.PIPEWRENCH); });
			Assert.DoesNotContain("|||", game.Screen()); // the picked-up wrench's empty bar
			game.Commands("Menu", "MenuRight");
			Assert.Contains("Pistol", game.Screen());
			game.Commands("Accept", "Menu");
			Assert.Equal(Item.PISTOL, Status.EquipmentWeaponName);
			Assert.Contains("|||", game.Screen().Split('\n'));
			Assert.True(Weapon(Item.PISTOL).gameObject.activeSelf);
			Assert.False(Weapon(Item.PIPEWRENCH).gameObject.activeSelf);
		}

		static string[] Settings()
		{
			var gc = GameController.Instance;
			// Screen mode, CRT effect, pad axis and pad icon names, in that order; the system test
			// indexes them 0 to 3.
			return new[] { Main.Instance.GetScreenModeName(), ScreenEffect.Instance.GetCRTEffectModeName(), gc.GetCurrentPadAxisName(), gc.GetCurrentPadIconTypeName() };
		}

		[Fact]
		public void MenuSystemPageChangesSettingsSavesOrRevertsThemAndGoesBackToTitle()
		{
			if (Sandbox.Run(this)) return;
			var game = Play();
			var before = Settings();
			// Right on four rows changes all four settings; the label alphas 0.5, 0.5 and 1 are
			// read after this input.
			game.Commands("Menu", "MenuLeft", "Right", "Down", "Right", "Down", "Down", "Down", "Right", "Down", "Right");
			var sys = UI_Menu_System.Instance;
			Assert.Equal(new[] { 0.5f, 0.5f, 1f }, new[] { sys.systemLabel_ScreenMode.alpha, sys.systemLabel_PadAxis.alpha, sys.systemLabel_ButtonIcon.alpha });
			var changed = Settings();
			for (int i = 0; i < 4; i++)
			{
				Assert.NotEqual(before[i], changed[i]);
				Assert.Contains(changed[i], game.Screen());
			}
			// Leaving the menu with changes asks to save; Accept writes the system save and
			// returns to play.
			game.Command("Menu");
			Assert.Contains("Save the settings?", game.Screen());
			game.Commands("Accept", "wait 3");
			Assert.True(SaveDataFileIO.Instance.IsSystemSaveDataExist());
			Assert.True(UIBase<UI_InGame>.Instance.GetComponent<UIPanel>().enabled);
			// The second round changes settings again; Cancel at the save prompt restores the
			// saved values.
			game.Commands("Menu", "MenuLeft", "Right", "Down", "Down", "Down", "Down", "Right", "Down", "Right", "MenuRight");
			Assert.Contains("Do you want to save?", game.Screen());
			game.Commands("Cancel", "wait 3");
			Assert.Equal(changed, Settings());
			game.Command("MenuLeft");
			// The page shows the saved screen mode, pad axis and icon names, and none of the
			// originals.
			foreach (int i in new[] { 0, 2, 3 })
			{
				Assert.Contains(changed[i], game.Screen());
				Assert.DoesNotContain(before[i], game.Screen());
			}
			// Up and Accept pick Back to Title; confirming with Accept returns to the title state.
			game.Commands("Up", "Accept");
			Assert.Contains("Back to Title", game.Screen());
			game.Commands("Accept", "wait 3");
			Assert.Equal(Main.GlobalState.Title, Main.Instance.currentState);
		}
	}
}
