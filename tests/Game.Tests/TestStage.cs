// Builds a small stage from the game's own classes, as a stage scene would hold it (a StageParent
// named as its scene, a room, start points, and whatever the test adds), and plays it through the
// game's own stage load from the boot scene. Also sends what the engine would send: the hero's
// probe reaching a trigger.
using System;
using System.Collections.Generic;
using Host;
using StageObject;
using UnityEngine;

namespace Game.Tests
{
	public class TestStage
	{
		public readonly StageParent Stage;
		public readonly RoomParent Room;

		TestStage(string scene)
		{
			Stage = new GameObject(scene).AddComponent<StageParent>();
			Room = CoreScene.Add<RoomParent>(Stage.transform, "Room");
			Room.GetComponent<BoxCollider>().size = new Vector3(20, 5, 20);
			Stage.stageStartPointList = new List<StageStartPoint>();
			Point("Start");
		}

		/// <summary>Registers the stage scene (built by build), boots the game to the title menu (a
		/// first start) and starts play there at the start point, as the menu's New Game does it:
		/// through Main.StartMainGame and the loading screen.</summary>
		public static GameHost Play(string scene, Action<TestStage> build, string startPoint = "Start")
		{
			Register(scene, build);
			var game = StartTests.FirstStart();
			foreach (var c in new[] { "wait 100", "Accept", "wait 100" }) game.Command(c);
			Main.Instance.StartMainGame(scene, startPoint);
			game.Frames(100);
			return game;
		}

		public static void Register(string scene, Action<TestStage> build)
		{
			Engine.RegisterScene(scene, () => build(new TestStage(scene)));
		}

		public StageStartPoint Point(string name, Vector3 position = default(Vector3))
		{
			var point = Add<StageStartPoint>(name);
			point.transform.position = position;
			Stage.stageStartPointList.Add(point);
			return point;
		}

		/// <summary>A game component on a new object in the room, its inspector fields filled.</summary>
		public T Add<T>(string name, Transform parent = null) where T : Component
		{
			var c = CoreScene.Add<T>(parent ?? Room.transform, name);
			CoreScene.Wire(c);
			return c;
		}

		public static Player Hero { get { return Main.Instance.Player; } }

		/// <summary>The hero's probe reaches the trigger (or leaves it).</summary>
		public static void Touch(Component trigger) { Engine.TriggerEnter(Hero.playerEntity.lookingArea, trigger.GetComponent<Collider>()); }
		public static void Leave(Component trigger) { Engine.TriggerExit(Hero.playerEntity.lookingArea, trigger.GetComponent<Collider>()); }
	}
}
