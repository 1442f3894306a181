/*
 * Reads and writes the system settings and the seven game-save slots as JSON files under
 * Application.persistentDataPath. Every read or write runs in a coroutine and calls back at least
 * one frame after the call; IsAccesingSaveData stays true until the callback has run. Loading
 * system data applies it to the running game; loading a slot puts it back into PlayerStatus and
 * GameProgressManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>
/// Each public operation wraps its file work in a lambda and passes it, with the caller's callback,
/// to Access. Access counts the request as pending and starts AccessRoutine, which waits a frame,
/// runs the lambda, passes the result on and lowers the count. The lambdas use Read and Write,
/// which catch every exception, log it and return null or false. A missing, unreadable or
/// unwritable file therefore reaches callers as a false result or a skipped slot. All JSON goes
/// through one shared options object, whose converter rebuilds gamepad settings through their
/// constructors.
/// </summary>
public class SaveDataFileIO : SingletonMonoBehaviour<SaveDataFileIO>
{
    /// <summary>
    /// Stamped into each system and slot file as FileVersion on write.
    /// </summary>
    const int FILE_VERSION = 1;
    /// <summary>
    /// Slots are numbered 0 to 6, and every slot scan loops over this count; GameFilePath gives
    /// slot 3 the name GameSaveData3.json.
    /// </summary>
    const int SLOT_COUNT = 7;

    /// <summary>
    /// IncludeFields lets the public-field record types round-trip. Enums are stored by member
    /// name, so an unknown name in a file makes Read return null.
    /// </summary>
    static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions
    {
        IncludeFields = true,
        WriteIndented = true,
        Converters = { new JsonStringEnumConverter(), new GamePadSettingSaveConverter() },
    };

    /// <summary>
    /// Reads and writes not yet called back.
    /// </summary>
    int accessCount;
    /// <summary>
    /// A counter rather than a flag: a save and a list request started together raise it to 2, and
    /// it reads false only after both routines finish.
    /// </summary>
    public bool IsAccesingSaveData { get { return accessCount > 0; } }

    void Awake()
    {
        CheckInstance();
        // Keeps the object across scene loads, so routines started on it outlive a scene change.
        DontDestroyOnLoad(gameObject);
    }

    static string SystemFilePath { get { return Path.Combine(Application.persistentDataPath, "SystemSaveData.json"); } }
    static string GameFilePath(int slot) { return Path.Combine(Application.persistentDataPath, "GameSaveData" + slot + ".json"); }

    #region System data
    public bool IsSystemSaveDataExist()
    {
        return File.Exists(SystemFilePath);
    }

    public void LoadSystemData(Action<bool> isSucceed)
    {
        Access(() =>
        {
            // A missing file and an unreadable one both give null and a false result, and nothing
            // in the running game is changed.
            var data = IsSystemSaveDataExist() ? Read<SystemSaveData>(SystemFilePath) : null;
            if (data == null) return false;

            SingletonMonoBehaviour<Main>.Instance.ChangeScreenSetting(data.FullScreen);
            SingletonMonoBehaviour<ScreenEffect>.Instance.SetCRTEffectMode(data.CRTEffectMode);
            var mlm = SingletonMonoBehaviour<MultiLanguageManager>.Instance;
            // The cycle index follows only when SetGameLanguage returns true for the stored
            // language.
            if (mlm.SetGameLanguage(data.Language)) mlm.SetLanguageListCycleIndex(data.Language);
            var gc = SingletonMonoBehaviour<GameController>.Instance;
            gc.SetControllerPadAxis(data.GamePadSettingSave.axisName);
            gc.SetControllerButtonIcon(data.GamePadSettingSave.padIconType);
            RENTELIO.SoundManager.Instance.SetMasterVolumeInt(data.MasterVolume);
            return true;
        }, isSucceed);
    }

    public void SaveSystemData(Action<bool> isSucceed)
    {
        var gc = SingletonMonoBehaviour<GameController>.Instance;
        // The snapshot is taken at the call, not when the write runs a frame later, so settings
        // changed in between are not saved.
        var data = new SystemSaveData
        {
            FileVersion = FILE_VERSION,
            FullScreen = SingletonMonoBehaviour<Main>.Instance.IsFullScreen,
            CRTEffectMode = SingletonMonoBehaviour<ScreenEffect>.Instance.GetCRTEffectModeInt(),
            Language = SingletonMonoBehaviour<MultiLanguageManager>.Instance.GetGameLanguage(),
            GamePadSettingSave = new GamePadSetting.GamePadSettingSave(gc.GetCurrentPadIconType(), gc.GetCurrentPadAxis()),
            MasterVolume = RENTELIO.SoundManager.Instance.GetCurrentMasterVolumeInt(),
        };
        Access(() => Write(SystemFilePath, data), isSucceed);
    }
    #endregion

    #region Game data
    public bool IsGameSaveDataExist()
    {
        for (int i = 0; i < SLOT_COUNT; i++)
        {
            if (File.Exists(GameFilePath(i))) return true;
        }
        return false;
    }

    public void CreateGameSaveFile(int slot, Action<bool> isSucceed)
    {
        Access(() =>
        {
            var gpm = SingletonMonoBehaviour<GameProgressManager>.Instance;
            // Unlike SaveSystemData, the data is gathered inside the lambda, so it reflects the
            // game as it is one frame after the call.
            var data = new GameSaveData
            {
                FileVersion = FILE_VERSION,
                SaveDateTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture),
                SaveStageName = gpm.GetStageNameFromEnvironmentData(),
                PlayerStatusInfo = SingletonMonoBehaviour<PlayerStatus>.Instance.Info,
                GameEnvironmentData = gpm.currentGameEnvironmentData,
            };
            return Write(GameFilePath(slot), data);
        }, isSucceed);
    }

    public void LoadGameSaveFile(int slot, Action<bool> isSucceed)
    {
        Access(() => LoadGame(GameFilePath(slot)), isSucceed);
    }

    /// <summary>
    /// Loads the slot written last.
    /// </summary>
    public void LoadNewestGameSaveFile(Action<bool> isSucceed)
    {
        Access(() =>
        {
            string newest = null;
            for (int i = 0; i < SLOT_COUNT; i++)
            {
                string path = GameFilePath(i);
                // A slot replaces the pick only when strictly newer, so on equal write times the
                // lowest number wins: slots 1 and 4 written at the same instant give slot 1.
                if (File.Exists(path) && (newest == null || File.GetLastWriteTimeUtc(path) > File.GetLastWriteTimeUtc(newest)))
                    newest = path;
            }
            // Gives false without calling LoadGame when no slot exists; an unreadable newest file
            // also gives false, and older slots are not tried.
            return newest != null && LoadGame(newest);
        }, isSucceed);
    }

    /// <summary>
    /// Slot number to "save time  stage display name", for each readable slot.
    /// </summary>
    public void GetSaveDataFileListFromDirectory(Action<Dictionary<int, string>> callback)
    {
        Access(() =>
        {
            var dict = new Dictionary<int, string>();
            var mlm = SingletonMonoBehaviour<MultiLanguageManager>.Instance;
            for (int i = 0; i < SLOT_COUNT; i++)
            {
                // Missing and unreadable slots are both left out, so the caller sees gaps in the
                // keys rather than empty entries.
                if (!File.Exists(GameFilePath(i))) continue;
                var data = Read<GameSaveData>(GameFilePath(i));
                if (data == null) continue;
                // Two spaces separate the save time from the stage's display name in the current
                // language.
                dict[i] = data.SaveDateTime + "  " + mlm.GetDisplayNameOfStageName(data.SaveStageName);
            }
            return dict;
        }, callback);
    }

    bool LoadGame(string path)
    {
        var data = File.Exists(path) ? Read<GameSaveData>(path) : null;
        // All three parts are checked before anything is assigned, so a partial file leaves
        // PlayerStatus and GameProgressManager as they were.
        if (data == null || data.PlayerStatusInfo == null || data.GameEnvironmentData == null) return false;
        SingletonMonoBehaviour<PlayerStatus>.Instance.Info = data.PlayerStatusInfo;
        SingletonMonoBehaviour<GameProgressManager>.Instance.currentGameEnvironmentData = data.GameEnvironmentData;
        return true;
    }
    #endregion

    #region File access
    void Access<T>(Func<T> work, Action<T> callback)
    {
        // Raised before the coroutine starts, so IsAccesingSaveData is already true when the
        // public method returns.
        accessCount++;
        StartCoroutine(AccessRoutine(work, callback));
    }

    IEnumerator AccessRoutine<T>(Func<T> work, Action<T> callback)
    {
        // The one-frame wait means the callback never runs inside the caller's own call.
        yield return null;
        try
        {
            // If work throws, the callback is skipped, but finally still lowers the count.
            T result = work();
            // A null callback is allowed; the work still runs.
            if (callback != null) callback(result);
        }
        finally
        {
            accessCount--;
        }
    }

    static T Read<T>(string path) where T : class
    {
        try
        {
            // A missing file, bad JSON or a converter error all come back as null, with a warning
            // logged.
            return JsonSerializer.Deserialize<T>(File.ReadAllText(path), jsonOptions);
        }
        catch (Exception e)
        {
            Debug.LogWarning("Cannot read " + path + ": " + e.Message);
            return null;
        }
    }

    static bool Write(string path, object data)
    {
        try
        {
            // Creates the save directory when it is missing.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Passing the runtime type writes the concrete save class's fields; WriteAllText
            // replaces any earlier file of that slot.
            File.WriteAllText(path, JsonSerializer.Serialize(data, data.GetType(), jsonOptions));
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError("Cannot write " + path + ": " + e.Message);
            return false;
        }
    }
    #endregion

    /// <summary>
    /// GamePadSettingSave and ButtonMap have readonly fields set only through constructors, so
    /// they go through plain records to come back whole.
    /// </summary>
    class GamePadSettingSaveConverter : JsonConverter<GamePadSetting.GamePadSettingSave>
    {
        /// <summary>
        /// Mirrors GamePadSettingSave field for field; these field names become the JSON keys.
        /// </summary>
        class SaveRecord
        {
            public GamePadSetting.PadIconType padIconType;
            public GamePadSetting.PadAxis axisName;
            public List<MapRecord> buttonMapList;
        }

        class MapRecord
        {
            public GameController.ButtonActionName button;
            public KeyCode keycode;
        }

        public override GamePadSetting.GamePadSettingSave Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // The nested record is read with the same options, so the enums inside are also read
            // by name.
            var r = JsonSerializer.Deserialize<SaveRecord>(ref reader, options);
            // A missing button list stays null rather than becoming empty, matching what Write
            // stores.
            return new GamePadSetting.GamePadSettingSave(r.padIconType, r.axisName,
                r.buttonMapList == null ? null : r.buttonMapList.ConvertAll(m => new GamePadSetting.ButtonMap(m.button, m.keycode)));
        }

        public override void Write(Utf8JsonWriter writer, GamePadSetting.GamePadSettingSave value, JsonSerializerOptions options)
        {
            // Serializing a SaveRecord rather than the value itself keeps this converter from
            // being called again on the same object.
            JsonSerializer.Serialize(writer, new SaveRecord
            {
                padIconType = value.padIconType,
                axisName = value.axisName,
                buttonMapList = value.buttonMapList == null ? null
                    : value.buttonMapList.ConvertAll(m => new MapRecord { button = m.button, keycode = m.keycode }),
            }, options);
        }
    }
}
