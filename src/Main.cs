/*
 * Runs the game as a persistent singleton that chooses between the title and main play. Awake
 * fixes the frame rate, spawns the Steam manager, reads demo mode and locks the cursor. Start
 * loads system data, and its callback either starts the title or, when a stage scene started the
 * game on its own, goes straight to main play in debug mode. During main play a software reset
 * returns to the title, and each frame the state controller is updated. Screen-mode helpers switch
 * between full screen and window.
 */
using UnityEngine;
using System.Linq;
using Steamworks;
using System;
/// <summary>
/// Global game controller Main
/// </summary>
[DisallowMultipleComponent]
public class Main : SingletonMonoBehaviour<Main>
{
    public StageObject.Player Player;
    private TitleState.TitleStateController titleStateController;
    private HighResTitleStateController highResTitleStateController;
    SaveDataFileIO saveDataFileIO;
    public bool isDemoMode;
    public GameObject steamManagerPrefab;
    public GameObject lowerCanvas;
    public GameObject highResEffects;
    public TVOverrayEffects tvOverrayEffects;
    public string version = "v 2.0.1";
    public float DummyLoadTime { get; private set; }
    void Awake()
    {
        CheckInstance();
        // Kept across scene loads, so this object outlives the title and stage scenes it switches
        // between.
        DontDestroyOnLoad(gameObject);
        saveDataFileIO = SaveDataFileIO.Instance;
        QualitySettings.vSyncCount = 0;
        // Turning vSync off lets targetFrameRate take effect, capping the game at 18 frames per
        // second.
        Application.targetFrameRate = 18;
        DummyLoadTime = 4;
        var steamManager = Instantiate(steamManagerPrefab);
        steamManager.name = "SteamManager";
        Destroy(lowerCanvas);
        CurrentConsole = Console.Standalone;
        string[] args = Environment.GetCommandLineArgs();
        if (!isDemoMode)
        {
            // Demo mode is on if either the inspector flag or the -demo argument is set; the
            // argument cannot turn it off.
            isDemoMode = args.Contains("-demo");
        }
        if (args.Contains("-nosteamworks"))
        {
        }
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }
    public bool IsDemoMode
    {
        get { return isDemoMode; }
    }

    void Start()
    {
        currentState = GlobalState.Title;
        saveDataFileIO.LoadSystemData(delegate (bool isSucceed)
        {
            // A stage that found no Main at startup loaded this scene itself; such a stage skips
            // the title and starts main play in debug mode.
            if (StageObject.StageParent.CurrentInstance != null && StageObject.StageParent.CurrentInstance.IsStageDebugMode)
            {
                currentState = GlobalState.MainGame;
                MainGameState.MainGameStateController.StartMainGameStateDebug();
                return;
            }
            else
            {
                // The warning appears only when a system save exists but failed to load; a missing
                // save goes to the title silently.
                if (saveDataFileIO.IsSystemSaveDataExist() && !isSucceed)
                {
                    SingletonMonoBehaviour<ScreenEffect>.Instance.ShowWarningPopUp(SingletonMonoBehaviour<MultiLanguageManager>.Instance.GetText(MultiLang.MenuMessage.SYSTEMLOAD_FAILURE));
                }
                StartTitle();
            }
        });
    }

    public void StartTitle()
    {
        currentState = GlobalState.Title;
        titleStateController = new TitleState.TitleStateController();
    }
    public void StartMainGame(string stageName = "", string startPointName = "", bool isFade = false)
    {
        // Whichever title controller is active is closed and cleared before main play starts.
        if (this.titleStateController != null)
        {
            titleStateController.StateOut();
            titleStateController = null;
        }
        if (this.highResTitleStateController != null)
        {
            highResTitleStateController.StateOut();
            highResTitleStateController = null;
        }

        currentState = GlobalState.MainGame;
        MainGameState.MainGameStateController.StartMainGameState(stageName, startPointName);
    }

    public void StartHighResTitle()
    {
        highResTitleStateController = new HighResTitleStateController();
    }

    void Update()
    {
        // A reset request is ignored outside main play and while save data is being accessed, so a
        // read or write is not cut off by the return to the title.
        if (currentState == GlobalState.MainGame && GameController.instance.GetSotfwareReset() && !SaveDataFileIO.Instance.IsAccesingSaveData)
        {
            MainGameState.MainGameStateController.ChangeStateToTitle();
        }
        switch (currentState)
        {
            case GlobalState.Title:
                break;
            // Only main play is driven from here; the title state gets no per-frame call.
            case GlobalState.MainGame:
                MainGameState.MainGameStateController.StateUpdate();
                break;
        }
    }
    public GlobalState currentState { get; private set; }

    public bool IsFullScreen { get { return Screen.fullScreen; } }
    public string ChangeScreenSetting(bool isFullScreen)
    {
        Screen.fullScreen = isFullScreen;
        return GetScreenModeName();
    }
    public void ToggleScreenSetting()
    {
        Screen.fullScreen = !Screen.fullScreen;
    }
    public string GetScreenModeName()
    {
        return Screen.fullScreen ? "Full Screen" : "Window";
    }


    public enum GlobalState
    {
        Title, MainGame
    }
    public enum Console
    {
        Standalone = 0, N3DS = 1, Switch = 2, PS4 = 3, PSVita = 4, XboxOne = 5,
    }
    public Console CurrentConsole { get; private set; }
    public bool IsBigPictureMode
    {
        get
        {
            return SteamUtils.IsSteamInBigPictureMode();
        }
    }
    public bool IsConsole()
    {
        return false;
    }
}
