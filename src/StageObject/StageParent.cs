/*
 * Holds one stage's rooms, fixed cameras and objects whose state can change, and ties them to
 * saved progress. Awake gathers them from the children and holds every fixed camera off. Start
 * initializes the rooms and then either tells the load state that the stage is ready or, when no
 * Main exists, loads the Core scene additively as a debug run. The game state controller calls
 * Initialize to record the stage name and restore object states, then StartStage to start music,
 * apply the stored white-noise flag and turn the cameras on. Pause, enemy queries and
 * movable-object lookups all go to whichever room is current.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace StageObject
{
    public class StageParent : MonoBehaviour, IPausable
    {
        public AudioClip stageBGMClip;
        public CutSceneActorManager cutSceneActorManager;
        public FixedCamera fixedCamera_Debug;
        /// <summary>
        /// Set in Awake, so it points to the most recently awakened stage; save keys and Main's
        /// debug check both read it.
        /// </summary>
        public static StageParent CurrentInstance;
        /// <summary>
        /// Only this room gets pause and resume calls and answers enemy and movable-object queries;
        /// the methods that read it without a null check need a room to be set first.
        /// </summary>
        private RoomParent currentRoomParent;
        private bool isPaused;
        public string stageAutoStartCutScene;
        public bool isMenuButtonDisabled;
        public StatusChangableSoundEffect statusChangableSoundEffect; //(BGM etc)
        public List<StageStartPoint> stageStartPointList = new List<StageStartPoint>();
        public List<StartStageSetting> startStageSettingList = new List<StartStageSetting>();
        public float stageBGMVolume = 0.5f;
        public bool isDebug_EnemyDisable;
        
        private List<RoomParent> roomParentList = new List<RoomParent>();
        private List<FixedCamera> fixedCameraList = new List<FixedCamera>();
        public List<CutSceneCamera> cutSceneCameraList = new List<CutSceneCamera>();
        public List<Camera> puzzleCameraList = new List<Camera>();
        private List<IStatusChangeable> statusChangableList = new List<IStatusChangeable>();
        public bool IsStageDebugMode { get; private set; }
        public bool IsPaused { get { return isPaused; } }
        private void Awake()
        {
            CurrentInstance = this;
            roomParentList = GetComponentsInChildren<RoomParent>().ToList();
            fixedCameraList = GetComponentsInChildren<FixedCamera>().ToList();
            // Passing true includes inactive children, so objects in rooms that are disabled are
            // still saved and restored; rooms and cameras are gathered only from active children.
            statusChangableList = GetComponentsInChildren<IStatusChangeable>(true).ToList();
            Debug.Log("statusChangableList num " + statusChangableList.Count);
            if (this.fixedCamera_Debug != null)
            {
                // Added after the search so the debug camera is switched together with the stage's
                // own fixed cameras.
                this.fixedCameraList.Add(fixedCamera_Debug);
            }
            // Cameras stay off until StartStage enables them.
            DisableAllFixedCamera();//一瞬起動する
        }
        void Start()
        {
            // Rooms are initialized before either branch, so a stage opened on its own still has
            // working rooms.
            roomParentList.ForEach(rp => rp.Initialize());
            // No Main means the stage scene was opened directly; Main's Start then sees
            // IsStageDebugMode and goes straight to main play instead of the title.
            if (FindObjectOfType(typeof(Main)) == null)
            {
                IsStageDebugMode = true;
                Application.LoadLevelAdditive("Core");
                return;
            }
            // Normal path: the load state that loaded this stage is told the scene is ready.
            MainGameState.MGStateLoad.Instance.StageLoadComplete();
        }


        /// <summary>
        /// ゲームの状態をコントロールするクラスから呼び出される
        /// </summary>
        public void Initialize()
        {
            GameProgressManager.Instance.SetLoadedStageName(CurrentInstance.name);
            SetAllStatusChangableObjectsFromSaveData();
        }
        public void StartStage()
        {
            if (stageBGMClip != null)
            {
                RENTELIO.SoundManager.Instance.PlayBGMWithFade(stageBGMClip, 2.0f, volume: stageBGMVolume);
            }
            if (statusChangableSoundEffect != null)
            {
                statusChangableSoundEffect.Play();
            }
            SingletonMonoBehaviour<ScreenEffect>.Instance.IsWhiteNoiseEffectEnabled = GameProgressManager.Instance.GetWhiteNoiseEffectEnabled();
            EnableAllFixedCamera();
        }

        /// <summary>
        /// 全オブジェクトを停止させる
        /// </summary>
        public void OnPause()
        {
            isPaused = true;
            if (currentRoomParent != null)
            {
                currentRoomParent.OnPause();
            }
        }
        /// <summary>
        /// Pause解除
        /// </summary>
        public void OnResume()
        {
            isPaused = false;
            if (currentRoomParent != null)
            {
                currentRoomParent.OnResume();
            }
        }
        public void OnEnemyAnimationResume()
        {
            if (currentRoomParent != null)
            {
                currentRoomParent.OnEnemyAnimationResume();
            }
        }
        public StageStartPoint GetDefaultStartStartPoint()
        {
            // First throws when the list is empty, so every stage needs at least one start point;
            // the first entry is the default.
            return stageStartPointList.First();
        }
        public StageStartPoint GetStageStartPoint(string pointName)
        {
            // A null or empty name falls back to the default point; an unknown name logs a warning
            // and returns null, which callers have to handle.
            if (string.IsNullOrEmpty(pointName))
            {
                return GetDefaultStartStartPoint();
            }
            // Matches on the GameObject name, because StageStartPoint.Awake copies it into
            // startPointName; with duplicate names the first in list order wins.
            StageStartPoint hitPoint = stageStartPointList.Find(point => point.GetStartPointName() == pointName);
            if (hitPoint == null)
            {
                Debug.LogWarning("error no point: " + pointName);
            }
            return hitPoint;
        }
        public void SetCurrentRoomParent(RoomParent roomParent)
        {
            // Setting the same room again does nothing; switching disables the previous room
            // before the new one becomes current.
            if (currentRoomParent != null && currentRoomParent != roomParent)
            {
                currentRoomParent.SetDisabled();
            }
            currentRoomParent = roomParent;
        }
        public void DestroyCurrentStage()
        {
            Destroy(gameObject);
        }
        public bool CheckCurrentRoomParent(RoomParent roomParent)
        {
            return currentRoomParent == roomParent;
        }
        public void SetRoomEnable(string roomName)
        {
            if (roomParentList == null)
            {
                Debug.LogError("Error no roomParent list");
            }
            roomParentList.Find(r => r.gameObject.name == roomName).SetEnabled();
        }
        public List<EnemyBase> GetEnableEnemyListInCurrentRoom()
        {
            List<EnemyBase> enemyList = currentRoomParent.GetCurrentEnemyBaseList();
            // Keeps only enemies that are neither dead nor disabled; for example, three enemies
            // with one dead give a list of two.
            return enemyList.Where(enemy => !enemy.IsDeadOrDisable).ToList();
        }
        public CutSceneCamera GetCutSceneCameraFromName(string cameraPosName)
        {
            if (cutSceneCameraList == null)
            {
                Debug.LogError("Error no cutSceneCameraList list");
            }
            return cutSceneCameraList.Find(cam => cam.gameObject.name == cameraPosName);
        }
        public Camera GetPuzzleCamera(string cameraName)
        {
            return puzzleCameraList.Find(cam => cam.gameObject.name == cameraName);
        }
        public void DisableAllFixedCamera()
        {
            fixedCameraList.ForEach(cam => cam.enabled = false);
        }
        public void EnableAllFixedCamera()
        {
            fixedCameraList.ForEach(cam => cam.enabled = true);
        }
        public void DisableAllActors()
        {
            if (cutSceneActorManager != null)
            {
                cutSceneActorManager.DisableAllActors();
            }
        }

        public void SetStatusChangebleObjectStateFromSaveData(string objectName, int statusNo)
        {
            // The first object whose UniqueName matches wins; a missing name logs an error and
            // changes no object.
            IStatusChangeable statusChangeable =statusChangableList.Find(sc => sc.UniqueName() == objectName);
            if (statusChangeable == null)
            {
                Debug.LogError("Cant find " + objectName);
                return;
            }
            statusChangeable.OnChangeStatus(statusNo);
        }

        public void SaveStatusChangableObjectToSaveData()
        {
            foreach (var statusChangeable in statusChangableList)
            {
                SaveStatusChangableObjectsToProgressData(statusChangeable.UniqueName(), statusChangeable.CurrentStatusIndexNo());
            }            
        }

        public void SaveStatusChangableObjectsToProgressData(string objectName, int stateNo)
        {
            GameProgressManager.Instance.SaveStatusChangableObjectState(CurrentInstance.gameObject.name, objectName, stateNo);
        }
        public void SetAllStatusChangableObjectsFromSaveData()
        {
            // A null list means no state has been saved for this stage yet, so the current states
            // are written as the starting record instead of being restored.
            List<StatusChangableInfo> changableObjList = GameProgressManager.Instance.GetStatusChangableObjectStateNo(gameObject.name);
            if (changableObjList == null)
            {
                SaveStatusChangableObjectToSaveData();
                return;
            }
            foreach (var statusInfo in changableObjList)
            {
                // Each saved entry is applied by name; entries for objects no longer in the stage
                // are reported and skipped.
                SetStatusChangebleObjectStateFromSaveData(statusInfo.uniqueName, statusInfo.stateNo);
            }
        }
        public List<MovableStageObject> GetMovableStageObjectList()
        {
            return currentRoomParent.GetMovableStageObjectList();
        }
        public ContainerPuzzleClearTrigger GetClearTrigger()
        {
            return currentRoomParent.GetClearTrigger();
        }

        public struct StartStageSetting
        {
            public Transform startPoint;
            public Constants.Const_SoundData.DoorSoundType startSound;
        }
    }
}
