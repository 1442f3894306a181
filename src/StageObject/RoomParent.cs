/*
 * One room of a stage, a child of the StageParent. Initialize (from StageParent.Start) gathers the
 * room's enemies, traps, pausable objects, container-puzzle objects and clear trigger, initializes
 * the traps, and then turns the room off until it becomes the current one. SetEnabled turns it on,
 * initializes its enemies the first time (Main and the restored statuses are there by then) and
 * makes it the stage's current room, which turns the previous room off. Pause and
 * resume are passed on to the room's pausable objects. The BoxCollider on the room object gives
 * the area its enemies roam in.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace StageObject
{
    [RequireComponent(typeof(BoxCollider))]
    public class RoomParent : MonoBehaviour
    {
        private List<EnemyBase> enemyBaseList = new List<EnemyBase>();
        private List<TraptypeEnemy> traptypeEnemyList = new List<TraptypeEnemy>();
        private List<IPausable> pausableList = new List<IPausable>();
        private List<MovableStageObject> movableStageObjectList = new List<MovableStageObject>();
        private ContainerPuzzleClearTrigger clearTrigger;
        private bool isEnemyInitialized;

        /// <summary>
        /// Read from the collider each time, because enemies read it in their Awake, which may run
        /// before this room's.
        /// </summary>
        public Bounds GetRoamingArea { get { return GetComponent<BoxCollider>().bounds; } }

        public void Initialize()
        {
            // Enemies hide themselves rather than going inactive, so only active ones count; traps
            // may start inactive (their Initialize turns them on), and pausable objects that are
            // off now still get pause calls once they are turned on.
            enemyBaseList = GetComponentsInChildren<EnemyBase>().ToList();
            traptypeEnemyList = GetComponentsInChildren<TraptypeEnemy>(true).ToList();
            pausableList = GetComponentsInChildren<IPausable>(true).ToList();
            movableStageObjectList = GetComponentsInChildren<MovableStageObject>().ToList();
            clearTrigger = GetComponentInChildren<ContainerPuzzleClearTrigger>();
            traptypeEnemyList.ForEach(trap => trap.Initialize());
            // No room is current yet; the one holding the hero's start point is turned on later.
            SetDisabled();
        }

        public void SetEnabled()
        {
            gameObject.SetActive(true);
            if (!isEnemyInitialized)
            {
                isEnemyInitialized = true;
                enemyBaseList.ForEach(enemy => enemy.Initialize());
            }
            StageParent.CurrentInstance.SetCurrentRoomParent(this);
        }

        public void SetDisabled()
        {
            gameObject.SetActive(false);
        }

        public void OnPause()
        {
            pausableList.ForEach(p => p.OnPause());
        }

        public void OnResume()
        {
            pausableList.ForEach(p => p.OnResume());
        }

        public void OnEnemyAnimationResume()
        {
            enemyBaseList.ForEach(enemy => enemy.OnResume());
        }

        public List<EnemyBase> GetCurrentEnemyBaseList()
        {
            return enemyBaseList;
        }

        public List<MovableStageObject> GetMovableStageObjectList()
        {
            return movableStageObjectList;
        }

        public ContainerPuzzleClearTrigger GetClearTrigger()
        {
            return clearTrigger;
        }
    }
}
