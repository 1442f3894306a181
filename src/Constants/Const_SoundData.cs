/*
 * Holds the names of sound cues passed to SoundManager.PlaySE, along with static tables that map
 * item names and door types to those names and a list of player hit voices. Because the names are
 * const, their values are copied into calling code at compile time. The class is only used through
 * its type, never as an instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Constants
{
    public class Const_SoundData
    {
        public const string PAGETURN = "PageTurn";
        public const string FOOTSTEP_R = "Footstep_R";
        public const string FOOTSTEP_L = "Footstep_L";
        public const string PEEEN = "peeen";
        public const string ACCEPT = "ItemCheck";
        public const string CANCEL = "ItemCancel";
        public const string CLICK = "ClickSound";
        public const string HEAL = "Heal";

        /// <summary>
        /// Cues for the PC screen and keyboard taps.
        /// </summary>
        public const string PCON = "PCOn";
        public const string PCDOWN = "PCDown";
        public const string KEYTAPS = "keytaps";
        public const string KEYUP = "keytap1";
        public const string KEYDOWN = "keytap2";

        public const string HITSOUND_MELEE = "HitSound_Melee";
        public const string ATTACK_MELEE = "MeleeAttack";

        public const string DOOR_OPEN = "DoorOpen";
        public const string DOOR_CLOSE = "DoorClose";
        public const string DOOR_LOCKED = "DoorLocked";
        public const string DOOR_UNLOCK = "DoorUnlock";


        public const string SELECT_WRENCH = "Pipe_Wrench";

        public const string EATED = "Eated";

        public const string STAIR = "Stair";

        public const string PICKUP_KEY = "PickUpKey";

        public const string PHONE_RINGING = "Phoneringing";

        public const string PILL_GET = "PillShake";

        public const string GUN_GET = "gunset";

        public const string PADLOCK_OPEN = "Padlock_Open";
        public const string PADLOCK_TURN = "Padlock_Turn";

        /// <summary>
        /// Gunshot cues are split by weapon, and the pistol has two separate reload cues.
        /// </summary>
        public const string PISTOL_GUNSHOT = "GunShot1";
        public const string SHOTGUN_GUNSHOT = "GunShot_Shotgun";

        public const string PISTOL_RELOAD = "Pistol_Reload";

        public const string PISTOL_RELOAD2 = "gunup";

        public const string ZIPLINE = "Zipper";

        public const string DEADSOUND = "DeadSound";

        public const string ITEM_GET = "Item_Get";

        public const string SAND_STORM_SHORT = "TVSandStormShort";

        public const string BREAKBARRICADE = "BreakBarricade";

        public const string CRANE_START = "CraneStart";
        public const string CRANE_END = "CraneEnd";

        public const string FIND_SHORT = "Find_Short";

        public const string DOOR_SLIDE = "SlidingDoor";

        public const string LADDER_CLIMB = "LadderClimb";

        public const string DOOR_AUTO = "AutoDoor";

        public const string DOOR_METAL_SHORT = "MetalGateShort";

        public const string DOOR_METAL_LONG = "MetalGateLong";

        /// <summary>
        /// Lets callers pass a "no sound" value through the same string parameter.
        /// </summary>
        public const string NONE = "";

        public readonly List<string> fieldList = new List<string>();


        /// <summary>
        /// Member names match the constant names, which is how doorSoundDict pairs each one with
        /// its cue.
        /// </summary>
        public enum DoorSoundType
        {
            DOOR_OPEN,
            DOOR_CLOSE,
            DOOR_SLIDE,
            LADDER_CLIMB,
            DOOR_AUTO,
            DOOR_METAL_SHORT,
            DOOR_METAL_LONG,
            STAIR,
            ZIPLINE,
            NONE
        }

        /// <summary>
        /// Private, so only code inside this class can create an instance.
        /// </summary>
        private Const_SoundData()
        {
            var type = typeof(Const_SoundData);
            var fields = type.GetFields(BindingFlags.Static).ToList();
            fieldList = fields.Select(field => field.Name).ToList();
        }

        public const string GHOST_ROAR = "Ghost_Voice1";

        public const string KENT_DEAD = "Kent_Dead";

        /// <summary>
        /// Several items share GUN_GET. Using the indexer with an item that is not listed here
        /// throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<MultiLang.ItemName,string> itemGetSoundDict = new Dictionary<MultiLang.ItemName, string>()
        {
            {MultiLang.ItemName.PILL_BOTTLE,Const_SoundData.PILL_GET },
            {MultiLang.ItemName.PIPEWRENCH,Const_SoundData.PICKUP_KEY },
            {MultiLang.ItemName.SHOTGUN,Const_SoundData.GUN_GET },
            {MultiLang.ItemName.PISTOL,Const_SoundData.GUN_GET },
            {MultiLang.ItemName.BULLET_PISTOL,Const_SoundData.GUN_GET },
            {MultiLang.ItemName.BULLET_SHOTGUN,Const_SoundData.GUN_GET },
        };

        /// <summary>
        /// Every DoorSoundType member has an entry, so an indexer lookup with a defined value
        /// always finds one. NONE maps to string.Empty, the same value as the NONE constant.
        /// </summary>
        public static Dictionary<DoorSoundType, string> doorSoundDict = new Dictionary<DoorSoundType, string>()
        {
            {DoorSoundType.DOOR_AUTO,DOOR_AUTO },
            {DoorSoundType.DOOR_SLIDE,DOOR_SLIDE},
            {DoorSoundType.DOOR_CLOSE,DOOR_CLOSE },
            {DoorSoundType.DOOR_METAL_LONG,DOOR_METAL_LONG },
            {DoorSoundType.DOOR_METAL_SHORT,DOOR_METAL_SHORT },
            {DoorSoundType.DOOR_OPEN,DOOR_OPEN},
            {DoorSoundType.LADDER_CLIMB,LADDER_CLIMB },
            {DoorSoundType.STAIR,STAIR },
            {DoorSoundType.ZIPLINE,ZIPLINE },
            {DoorSoundType.NONE,string.Empty },        
        };

        /// <summary>
        /// Five entries, so a caller that picks one by index needs a value from 0 to 4.
        /// </summary>
        public static List<string> playerHitVoiceList = new List<string>()
        {
            "Kent_Hit_001","Kent_Hit_002","Kent_Hit_003","Kent_Hit_004","Kent_Hit_005"
        };
    }
}
