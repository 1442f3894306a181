// Stage triggers: field items, room and stage doors, quest items, captions, cut-scene triggers,
// the high-res message, the out-of-bounds keeper and NPC talk.
using Host;
using MultiLang;
using StageObject;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test builds Stage_T through TestStage.Play's callback, touches the triggers it made,
	/// and checks the screen text, PlayerStatus or GameProgressManager.
	/// </summary>
	public class TriggerTests
	{
		static PlayerStatus Status { get { return PlayerStatus.Instance; } }
		/// <summary>
		/// This is the position of the hero's entity. Door and stage tests compare it with the
		/// start points they created.
		/// </summary>
		static Vector3 HeroAt { get { return TestStage.Hero.playerEntity.transform.position; } }
		/// <summary>
		/// True once GameProgressManager has recorded the scenario as played.
		/// </summary>
		static bool Played(string scenario) { return GameProgressManager.Instance.CheckScenarioPlayed(scenario); }

		// The hero's probe reaches the trigger and Accept takes its prompt.
		static void Use(GameHost game, Component trigger)
		{
			// Use does not leave the trigger. Callers call TestStage.Leave themselves where the
			// flow needs it.
			TestStage.Touch(trigger);
			game.Command("Accept");
		}

		// Touch, Accept the prompt, wait out the dialogue's input lock and Accept it.
		static void PickUp(GameHost game, Component item, string name)
		{
			TestStage.Touch(item);
			Assert.Contains("Check", game.Screen());
			game.Command("Accept");
			game.Command("wait 15");
			Assert.Contains(name, game.Screen());
			game.Command("Accept");
			// Leaving ends the contact before the next item is touched.
			TestStage.Leave(item);
		}

		[Fact]
		public void PickUpEachKindOfFieldItem()
		{
			if (Sandbox.Run(this)) return;
			// The locals are filled inside the build callback so that the test body can reach the
			// components it built.
			FieldItem_Expentable pills = null; FieldItem_Key key = null; FieldItem_Quest crank = null; FieldItem_Weapon pistol = null; CutSceneTrigger restore = null;
			var game = TestStage.Play("Stage_T", s =>
			{
				// num = 2, so taking the pills twice gives 4, which the end of the test checks.
				pills = s.Add<FieldItem_Expentable>("Pills"); pills.itemName = ItemName.PILL_BOTTLE; pills.num = 2;
				// isStartWithoutDialogue is set, so touching restore alone plays it later, with no
				// Accept.
				restore = s.Add<CutSceneTrigger>("Restore"); restore.scenarioName = "RestorePills"; restore.isStartWithoutDialogue = true;
				key = s.Add<FieldItem_Key>("Key"); key.keyNumber = 7;
				// Picking up the crank plays TruthMemo_0, which is checked after five waits.
				crank = s.Add<FieldItem_Quest>("Crank"); crank.itemName = ItemName.CRANK; crank.scenarioName = "TruthMemo_0";
				pistol = s.Add<FieldItem_Weapon>("Pistol"); pistol.itemName = ItemName.PISTOL;
			});
			PickUp(game, pills, "Pill Bottle");
			PickUp(game, key, "Door Key");
			PickUp(game, crank, "Crank");
			game.Command("wait 5");
			Assert.True(Played("TruthMemo_0"));
			PickUp(game, pistol, "Pistol");
			Assert.Equal(2, Status.GetExpentableItemNum(ItemName.PILL_BOTTLE));
			Assert.True(Status.CheckContainDoorKeyList(7));
			Assert.True(Status.CheckHasQuestItem(ItemName.CRANK));
			Assert.Equal(ItemName.PISTOL, Status.EquipmentWeaponName);
			foreach (var item in new FieldItemBase[] { pills, key, crank, pistol })
			{
				// Every item that has been taken is at state 0 with its collider off, which is why
				// no "Check" prompt is left on screen.
				Assert.Equal(0, item.CurrentStatusIndexNo());
				Assert.False(item.GetComponent<Collider>().enabled);
			}
			Assert.DoesNotContain("Check", game.Screen());
			// RestorePills names Stage_T and sets the Pills object to state 1, which makes it
			// collectible again.
			TestStage.Sheet("RestorePills", "SetStatusChangableObject_StageName|Stage_T", "SetStatusChangableObjectState|Pills|1", "EndScene_ToInGame");
			TestStage.Touch(restore);
			game.Command("wait 5");
			PickUp(game, pills, "Pill Bottle"); // a restored item can be taken again
			// The 2 pills from the first pickup plus 2 from the second make 4.
			Assert.Equal(4, Status.GetExpentableItemNum(ItemName.PILL_BOTTLE));
		}

		[Fact]
		public void RoomDoorsFreeLockedNumberLockAndCantUse()
		{
			if (Sandbox.Run(this)) return;
			var doors = new MoveRoomTrigger[4];
			var game = TestStage.Play("Stage_T", s =>
			{
				for (int i = 0; i < 4; i++)
				{
					doors[i] = s.Add<MoveRoomTrigger>("Door" + i);
					doors[i].gameObject.AddComponent<BoxCollider>();
					// Door i takes Mode value i and the start point (i + 1, 0, 1). A hero at (2,
					// 0, 1) therefore came through door 1.
					doors[i].mode = (MoveRoomTrigger.Mode)i;
					doors[i].directionStartPoint = s.Point("Hall" + i, new Vector3(i + 1, 0, 1));
				}
				doors[1].keyLockNumber = 4;
				doors[2].lockNumberPass = 100;
			});
			Use(game, doors[0]);
			TestStage.Leave(doors[0]);
			game.Command("wait 45");
			// Door 0 opens without a check and moves the hero to (1, 0, 1).
			Assert.Equal(new Vector3(1, 0, 1), HeroAt);

			Use(game, doors[1]);
			Assert.Contains("The door is locked.", game.Screen());
			TestStage.Leave(doors[1]);
			game.Command("wait 45");
			// The locked door leaves the hero where door 0 put him.
			Assert.Equal(new Vector3(1, 0, 1), HeroAt);
			Status.AddDoorKeyList(4);
			Use(game, doors[1]);
			Assert.Contains("Unlocked the door with the key.", game.Screen());
			TestStage.Leave(doors[1]);
			// The key unlock takes longer, so this waits 90 where the other doors wait 45.
			game.Command("wait 90");
			Assert.Equal(new Vector3(2, 0, 1), HeroAt);
			// Once unlocked with key 4, door 1 is switched to Free.
			Assert.Equal(MoveRoomTrigger.Mode.Free, doors[1].mode);

			Use(game, doors[2]);
			TestStage.Leave(doors[2]);
			game.Command("Down");
			game.Command("wait 45");
			// After one Down and a wait, the number-lock door with pass 100 reads Free. A second
			// use then moves the hero to (3, 0, 1).
			Assert.Equal(MoveRoomTrigger.Mode.Free, doors[2].mode);
			Use(game, doors[2]);
			TestStage.Leave(doors[2]);
			game.Command("wait 45");
			Assert.Equal(new Vector3(3, 0, 1), HeroAt);

			TestStage.Touch(doors[3]);
			// Door 3 gives no "Open" prompt when touched.
			Assert.DoesNotContain("Open", game.Screen());
		}

		[Fact]
		public void KeyLockedStageDoorShowsBothCaptionsThenLoadsTheStage()
		{
			if (Sandbox.Run(this)) return;
			// Stage_B has a single start point, "Door", at (4, 0, 4), which the gate names as its
			// destination.
			TestStage.Register("Stage_B", s => s.Point("Door", new Vector3(4, 0, 4)));
			MoveStageTrigger gate = null;
			var game = TestStage.Play("Stage_T", s =>
			{
				gate = s.Add<MoveStageTrigger>("Gate");
				gate.mode = MoveStageTrigger.Mode.KeyLock; gate.thisLockNumber = 2; gate.unlockNumber = 9;
				gate.message = MenuMessage.OPEN; gate.cutSceneWhenDoorOpen = OneLineScenario.SUITCASE_LOCKOPEN;
				gate.stageName = "Stage_B"; gate.startPointName = "Door";
			});
			// Key 2 matches the gate's thisLockNumber, so Use unlocks it.
			Status.AddDoorKeyList(2);
			Use(game, gate);
			Assert.Contains("Unlocked the door with the key.", game.Screen());
			game.Command("wait 40");
			// The cutSceneWhenDoorOpen caption follows 40 waits after the unlock caption.
			Assert.Contains("The suitcase opened.", game.Screen());
			game.Command("wait 200");
			Assert.Equal("Stage_B", GameProgressManager.Instance.GetStageNameFromEnvironmentData());
			Assert.Equal(new Vector3(4, 0, 4), HeroAt);
			// Find returns null if "Gate" has no saved state for Stage_T, which would fail the
			// test. Otherwise the recorded state is 0.
			Assert.Equal(0, GameProgressManager.Instance.GetStatusChangableObjectStateNo("Stage_T").Find(i => i.uniqueName == "Gate").stateNo);
		}

		[Fact]
		public void NumberLockStageDoorOpensByPuzzleAndPlayedScenarioChangesDestination()
		{
			if (Sandbox.Run(this)) return;
			TestStage.Register("Stage_C", s => s.Point("Back", new Vector3(5, 0, 5)));
			MoveStageTriggerWithScenarioChange gate = null;
			var game = TestStage.Play("Stage_T", s =>
			{
				gate = s.Add<MoveStageTriggerWithScenarioChange>("Gate");
				gate.mode = MoveStageTrigger.Mode.NumberLock; gate.thisLockNumber = 100; gate.message = MenuMessage.OPEN;
				// stageName is Stage_B, but once triggerScenarioName has been played the gate uses
				// next_stageName Stage_C and its point "Back".
				gate.stageName = "Stage_B"; gate.next_stageName = "Stage_C"; gate.next_startPointName = "Back";
				gate.triggerScenarioName = "TruthMemo_0";
			});
			Use(game, gate);
			TestStage.Leave(gate);
			// The number lock shows no "Open" prompt. It is opened by the Down press that follows.
			Assert.DoesNotContain("Open", game.Screen());
			game.Command("Down");
			game.Command("wait 45");
			Assert.Equal(MoveStageTrigger.Mode.Free, gate.mode);
			// The scenario is marked as played directly, so the next use goes to Stage_C at (5, 0,
			// 5).
			GameProgressManager.Instance.SavePlayedScenarioName("TruthMemo_0");
			Use(game, gate);
			game.Command("wait 200");
			Assert.Equal("Stage_C", GameProgressManager.Instance.GetStageNameFromEnvironmentData());
			Assert.Equal(new Vector3(5, 0, 5), HeroAt);
		}

		[Fact]
		public void CrankUsedFromItemsPageOnlyInsideItsAreaPlaysItsScenario()
		{
			if (Sandbox.Run(this)) return;
			QuestItemUseTrigger area = null;
			var game = TestStage.Play("Stage_T", s =>
			{
				area = s.Add<QuestItemUseTrigger>("CrankArea");
				area.keyQuestItemName = ItemName.CRANK; area.scenarioNameWhenUseQuestItem = "TruthMemo_0";
			});
			Status.AddQuestItemInventory(ItemName.CRANK);
			game.Command("wait 40");
			game.Command("Menu");
			game.Command("Accept");
			// Outside the area, using the crank from the items page gives only the refusal line.
			Assert.Contains("You can't use this here.", game.Screen());
			game.Command("Menu");
			game.Command("wait 5");
			// Inside the area, the same menu steps use the crank.
			TestStage.Touch(area);
			game.Command("Menu");
			game.Command("Accept");
			Assert.Contains("Used the item.", game.Screen());
			Assert.False(Status.CheckHasQuestItem(ItemName.CRANK));
			game.Command("wait 60");
			Assert.True(Played("TruthMemo_0"));
			// The crank is consumed, its scenario plays, and the area object is deactivated.
			Assert.False(area.gameObject.activeSelf);
		}

		[Fact]
		public void OneLineCaptionsAndCancelInTheItemDialogue()
		{
			if (Sandbox.Run(this)) return;
			OneLineCutSceneTrigger once = null, again = null; FieldItem_Expentable pills = null;
			var game = TestStage.Play("Stage_T", s =>
			{
				// isOneTime is set, so "once" deactivates after its caption has been shown.
				once = s.Add<OneLineCutSceneTrigger>("Once"); once.oneLineScenario = OneLineScenario.TUTORIAL_SAVE; once.isOneTime = true;
				again = s.Add<OneLineCutSceneTrigger>("Again"); again.oneLineScenario = OneLineScenario.TUTORIAL_SAVE; again.isAutoStart = true;
				pills = s.Add<FieldItem_Expentable>("Pills"); pills.itemName = ItemName.PILL_BOTTLE;
			});
			Use(game, once);
			Assert.Contains("Tutorial: saving.", game.Screen());
			game.Command("wait 40");
			Assert.DoesNotContain("Tutorial: saving.", game.Screen());
			Assert.False(once.gameObject.activeSelf);
			TestStage.Touch(again);
			Assert.DoesNotContain("Tutorial: saving.", game.Screen());
			// Touching the auto-start trigger shows no caption, and the trigger ends up inactive.
			Assert.False(again.gameObject.activeSelf);

			Use(game, pills);
			game.Command("wait 15");
			Assert.Contains("Pill Bottle", game.Screen());
			game.Command("Cancel");
			Assert.DoesNotContain("Pill Bottle", game.Screen());
			// Cancel closes the item dialogue. The pills stay at state 1 and the inventory has no
			// item kinds.
			Assert.Equal(1, pills.CurrentStatusIndexNo());
			Assert.Equal(0, Status.ItemKindNum);
		}

		[Fact]
		public void CutSceneTriggersPlainStateChangedAndItemConditional()
		{
			if (Sandbox.Run(this)) return;
			CutSceneTrigger plain = null; MGPlayerMove.StateChangeableCutSceneTrigger switched = null; MGPlayerMove.ItemContidionalCutSceneTrigger armed = null;
			var game = TestStage.Play("Stage_T", s =>
			{
				plain = s.Add<CutSceneTrigger>("Plain"); plain.scenarioName = "TruthMemo_0";
				switched = s.Add<MGPlayerMove.StateChangeableCutSceneTrigger>("Switched");
				// isSwitched is set, so secondScenarioName plays instead of scenarioName. Because
				// it is a one-time action, the trigger is disabled afterwards.
				switched.scenarioName = "TruthMemo_1"; switched.isSwitched = true; switched.secondScenarioName = "TruthMemo_2"; switched.isSecondScenarioOneTimeAction = true;
				armed = s.Add<MGPlayerMove.ItemContidionalCutSceneTrigger>("Armed");
				// With the pistol in the inventory, scenarioIfItemHave plays instead of
				// scenarioName.
				armed.scenarioName = "TruthMemo_3"; armed.triggerItem = ItemName.PISTOL; armed.scenarioIfItemHave = "Office1_48F_Randell_0";
			});
			Use(game, plain);
			TestStage.Leave(plain);
			game.Command("wait 5");
			Assert.True(Played("TruthMemo_0"));
			// The collider is off just after the scenario plays and is on again 20 waits later.
			Assert.False(plain.boxCollider.enabled);
			game.Command("wait 20");
			Assert.True(plain.boxCollider.enabled);

			Use(game, switched);
			TestStage.Leave(switched);
			game.Command("wait 5");
			Assert.True(Played("TruthMemo_2"));
			Assert.False(Played("TruthMemo_1"));
			Assert.False(switched.isEnabled);

			Status.AddInventoryWeapon(ItemName.PISTOL);
			Use(game, armed);
			TestStage.Leave(armed);
			game.Command("wait 5");
			Assert.True(Played("Office1_48F_Randell_0"));
			Assert.False(Played("TruthMemo_3"));
		}

		[Fact]
		public void HighResMessageShowsItsLinesThenMovesTheHero()
		{
			if (Sandbox.Run(this)) return;
			// The single row leaves its first three fields empty and carries only the line to
			// show.
			TestStage.Sheet("HighRes_Test", "|||Who is there?");
			HighResMessageTrigger message = null;
			var game = TestStage.Play("Stage_T", s =>
			{
				message = s.Add<HighResMessageTrigger>("Message"); message.scenarioName = "HighRes_Test";
				message.directionStartPoint = s.Point("Away", new Vector3(6, 0, 6));
			});
			TestStage.Touch(message);
			// The message trigger deactivates on touch alone, with no Accept.
			Assert.False(message.gameObject.activeSelf);
			game.Command("wait 20");
			Assert.Contains("Who is there?", game.Screen());
			game.Command("wait 150");
			// After the line has been shown, the hero is moved to the trigger's start point (6, 0,
			// 6).
			Assert.Equal(new Vector3(6, 0, 6), HeroAt);
		}

		[Fact]
		public void OutOfBoundsKeeperSaysSoAndPutsTheHeroBack()
		{
			if (Sandbox.Run(this)) return;
			PlayerMoveAreaKeeper keeper = null;
			var game = TestStage.Play("Stage_T", s =>
			{
				keeper = s.Add<PlayerMoveAreaKeeper>("Keeper");
				keeper.gameObject.AddComponent<BoxCollider>();
				keeper.exitStartPoint = s.Point("Inside", new Vector3(2, 0, 3));
			});
			TestStage.Touch(keeper);
			// The caption appears once the hero leaves the keeper. After 80 waits, the hero is at
			// exitStartPoint (2, 0, 3).
			TestStage.Leave(keeper);
			Assert.Contains("Can't go this way.", game.Screen());
			game.Command("wait 80");
			Assert.Equal(new Vector3(2, 0, 3), HeroAt);
		}

		[Fact]
		public void TalkingToAnNpcPlaysItsScenario()
		{
			if (Sandbox.Run(this)) return;
			NpcBase npc = null;
			var game = TestStage.Play("Stage_T", s =>
			{
				npc = s.Add<NpcBase>("Randell");
				// The NPC gets a child Animator named "Model".
				CoreScene.Add<Animator>(npc.transform, "Model");
				// A single status entry gives the scenario that talking plays.
				npc.npcStatusList.Add(new NpcBase.NpcStatus { scenarioWhenTalkTo = "Office1_48F_Randell_0" });
			});
			TestStage.Touch(npc);
			Assert.Contains("Talk", game.Screen());
			game.Command("Accept");
			TestStage.Leave(npc);
			game.Command("wait 5");
			Assert.True(Played("Office1_48F_Randell_0"));
		}
	}
}
