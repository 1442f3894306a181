// Jobs on a stage's rooms: the current room, aiming at its enemies, pause, roaming, the container puzzle.
using System.Collections.Generic;
using Host;
using MainGameState;
using StageObject;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test starts with Sandbox.Run and returns when it gives true. The stage is built inside
	/// the TestStage.Play callback, so the locals that callback sets stay null until the stage
	/// scene loads during Play.
	/// </summary>
	public class RoomTests
	{
		// An enemy that does not walk (its agent has no speed).
		static EnemyBase Still(EnemyBase e) { e.navMeshAgent.speed = 0; return e; }

		// A second room with its own start point.
		static RoomParent Room2(TestStage s, Vector3 point)
		{
			// The new room gets the same 20 by 5 by 20 area as the first room. Its point is added
			// after "Start", so it sits at index 1 of stageStartPointList under the name "Point2".
			var room = CoreScene.Add<RoomParent>(s.Stage.transform, "Room2");
			room.GetComponent<BoxCollider>().size = new Vector3(20, 5, 20);
			var p = s.Add<StageStartPoint>("Point2", room.transform);
			p.transform.position = point;
			s.Stage.stageStartPointList.Add(p);
			return room;
		}

		[Fact]
		public void StartPointRoomIsCurrentAndDoorSwitchesRooms()
		{
			if (Sandbox.Run(this)) return;
			TestStage st = null; RoomParent room2 = null; MoveRoomTrigger door = null, back = null; EnemyBase e = null;
			var game = TestStage.Play("Stage_R", s =>
			{
				st = s; room2 = Room2(s, new Vector3(30, 0, 0));
				// The first room's door sends the hero to Point2 at (30, 0, 0), and room2's door
				// sends him back to "Start" at the origin. Index 1 exists only because Room2 ran
				// first.
				door = Door(s, s.Room.transform, s.Stage.stageStartPointList[1]);
				back = Door(s, room2.transform, s.Stage.stageStartPointList[0]);
				// Moving the first room's area to x = -20 keeps the enemy spawned there inside
				// that room.
				s.Room.GetComponent<BoxCollider>().center = new Vector3(-20, 0, 0);
				e = s.Enemy("Enemy", new Vector3(-20, 0, 0));
			});
			Assert.True(st.Stage.CheckCurrentRoomParent(st.Room));
			Assert.False(room2.gameObject.activeSelf);
			TestStage.Touch(door);
			game.Command("Accept");
			game.Frames(60);
			Assert.True(st.Stage.CheckCurrentRoomParent(room2));
			Assert.True(room2.gameObject.activeSelf);
			Assert.False(st.Room.gameObject.activeSelf);
			Assert.Equal(new Vector3(30, 0, 0), TestStage.Hero.playerEntity.transform.position);
			TestStage.Touch(back);
			game.Command("Accept");
			game.Frames(60);
			Assert.True(st.Stage.CheckCurrentRoomParent(st.Room));
			Assert.False(room2.gameObject.activeSelf);
			// Five frames after the hero comes back, the first room's enemy must be moving again.
			var at = e.transform.position;
			game.Frames(5);
			Assert.NotEqual(at, e.transform.position);
		}

		static MoveRoomTrigger Door(TestStage s, Transform room, StageStartPoint to)
		{
			var door = s.Add<MoveRoomTrigger>("Door" + room.name, room);
			// TestStage.Touch reads the trigger's Collider, so the door needs one.
			door.gameObject.AddComponent<BoxCollider>();
			door.directionStartPoint = to;
			return door;
		}

		[Fact]
		public void AimLocksNearestLiveEnemyOfCurrentRoomOnly()
		{
			if (Sandbox.Run(this)) return;
			EnemyBase near = null, dead = null;
			var game = TestStage.Play("Stage_R", s =>
			{
				Room2(s, Vector3.zero);
				// From the hero at the origin, Dead is 1 away, Near about 2.69 and Far about 4.12.
				// Once Dead is killed, Near is the nearest live enemy. All three stand in the
				// first room, and room2 holds none.
				dead = Still(s.Enemy("Dead", new Vector3(0, 0, 1)));
				Still(s.Enemy("Far", new Vector3(-1, 0, 4)));
				near = Still(s.Enemy("Near", new Vector3(1, 0, 2.5f)));
			});
			PlayerStatus.Instance.AddInventoryWeapon(MultiLang.ItemName.PISTOL, true);
			dead.DamageFromPlayer(999);
			var aim = TestStage.Hero.playerAnimatorEventReciever.gunAimPoint;
			game.Frames(3, new[] { "Aim" });
			Assert.True(Vector3.Angle(aim.forward, near.enemyAimedPoint.position - aim.position) < 1);
			// Two frames without Aim end the aim. The hero then moves to Point2 in the empty
			// room2, where the aim must stay straight ahead.
			game.Frames(2);
			MainGameStateController.ChangeStateToPlayerMove("Point2");
			game.Frames(3, new[] { "Aim" });
			Assert.Equal(Vector3.forward, aim.forward);
		}

		[Fact]
		public void PauseStopsRoomEnemiesAndResumeStartsThem()
		{
			if (Sandbox.Run(this)) return;
			EnemyBase e = null;
			var game = TestStage.Play("Stage_R", s =>
			{
				s.Room.GetComponent<BoxCollider>().center = new Vector3(20, 0, 0);
				e = s.Enemy("Enemy", new Vector3(20, 0, 0));
			});
			// The 40 frames let the enemy start moving before the pause.
			game.Frames(40);
			game.Command("Pause");
			var at = e.transform.position;
			game.Frames(20);
			Assert.Equal(at, e.transform.position);
			Assert.Equal(0, e.animator.speed);
			game.Command("Pause");
			game.Frames(20);
			Assert.NotEqual(at, e.transform.position);
			Assert.Equal(1, e.animator.speed);
		}

		[Fact]
		public void EnemyRoamsInsideItsRoomArea()
		{
			if (Sandbox.Run(this)) return;
			EnemyBase e = null; BoxCollider area = null;
			var game = TestStage.Play("Stage_R", s =>
			{
				area = s.Room.GetComponent<BoxCollider>();
				area.center = new Vector3(20, 0, 0);
				// The area spans 17 to 23 on x and z. Staying inside it for 200 frames, with more
				// than 100 distinct positions, shows the enemy roams without leaving.
				area.size = new Vector3(6, 2, 6);
				e = s.Enemy("Enemy", new Vector3(20, 0, 0));
			});
			var seen = new HashSet<Vector3>();
			for (int i = 0; i < 200; i++)
			{
				game.Frames(1);
				Assert.True(area.bounds.Contains(e.transform.position));
				seen.Add(e.transform.position);
			}
			Assert.True(seen.Count > 100);
		}

		[Fact]
		public void ContainerPuzzleGetsCurrentRoomObjectsAndClearTrigger()
		{
			if (Sandbox.Run(this)) return;
			ContainerPuzzleTrigger trigger = null; ContainerPuzzleClearTrigger goal = null;
			MovableStageObject box = null, key = null;
			var game = TestStage.Play("Stage_R", s =>
			{
				trigger = s.Add<ContainerPuzzleTrigger>("Crane");
				trigger.puzzleCameraName = "PuzzleCam";
				s.Stage.puzzleCameraList.Add(s.Add<Camera>("PuzzleCam"));
				box = s.Add<MovableStageObject>("Box");
				// The box is added first, so it is selected when the puzzle opens, and MenuRight
				// moves the mark to the key.
				key = s.Add<MovableStageObject>("container_small_2_KeyContainer");
				key.gameObject.AddComponent<BoxCollider>();
				goal = s.Add<ContainerPuzzleClearTrigger>("Goal");
			});
			TestStage.Touch(trigger);
			game.Command("Accept");
			Assert.True(box.selectedMarkObject.activeSelf);
			game.Command("MenuRight");
			Assert.False(box.selectedMarkObject.activeSelf);
			Assert.True(key.selectedMarkObject.activeSelf);
			Engine.CollisionEnter(key.GetComponent<Collider>(), goal.GetComponent<Collider>());
			Assert.True(MGPuzzleState.Instance.isSolved);
		}
	}
}
