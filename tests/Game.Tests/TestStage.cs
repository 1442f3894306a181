// Builds a small stage from the game's own classes, as a stage scene would hold it (a StageParent
// named as its scene, a room, start points, and whatever the test adds), and plays it through the
// game's own stage load from the boot scene. Also sends what the engine would send: the hero's
// probe reaching a trigger.
using System;
using System.Collections.Generic;
using System.Linq;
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
			game.Commands("wait 100", "Accept", "wait 100");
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

		/// <summary>An enemy as a stage holds it: agent and audio on its object, the animator with
		/// the event receiver on its body, an attack collider and a hit area.</summary>
		public EnemyBase Enemy(string name, Vector3 position, Transform parent = null)
		{
			var go = CoreScene.Child(parent ?? Room.transform, name);
			var e = go.AddComponent<EnemyBase>();
			e.navMeshAgent = go.GetComponent<NavMeshAgent>();
			e.audioSource = go.GetComponent<AudioSource>();
			e.bodyObject = CoreScene.Child(go.transform, "Body", typeof(Animator), typeof(EnemyAnimatorEventReciever), typeof(MeshRenderer));
			e.animator = e.bodyObject.GetComponent<Animator>();
			e.attackAreaColliderList = new List<Collider> { CoreScene.Child(go.transform, "Attack", typeof(BoxCollider)).GetComponent<Collider>() };
			e.hitArea = CoreScene.Child(go.transform, "HitArea", typeof(BoxCollider), typeof(EnemyHitArea));
			CoreScene.Wire(e);
			go.transform.position = position;
			return e;
		}

		/// <summary>Test data: a scenario sheet added to both loaded scenario files; a row is
		/// "eventType|param_string|param_float|text|voiceFileName".</summary>
		public static void Sheet(string name, params string[] rows)
		{
			foreach (var lang in new[] { "English", "Japanese" })
			{
				var sheet = new Entity_CutSceneScenario.Sheet { name = name };
				foreach (var r in rows.Select(r => (r + "||||").Split('|')))
					sheet.list.Add(new Entity_CutSceneScenario.Param { eventType = r[0], param_string = r[1], param_float = r[2] == "" ? 0 : float.Parse(r[2]), name = r[3], voiceFileName = r[4] });
				Resources.Load<Entity_CutSceneScenario>("Scenarios/CutSceneScenario_" + lang).sheets.Add(sheet);
			}
		}

		public static Player Hero { get { return Main.Instance.Player; } }

		/// <summary>The hero's probe reaches the trigger (or leaves it).</summary>
		public static void Touch(Component trigger) { Engine.TriggerEnter(Hero.playerEntity.lookingArea, trigger.GetComponent<Collider>()); }
		public static void Leave(Component trigger) { Engine.TriggerExit(Hero.playerEntity.lookingArea, trigger.GetComponent<Collider>()); }
	}
}
