/*
 * Groups enums used as keys for text: stage names, one-line scenario messages, menu messages and
 * item names. Each enum counts from 0 in declaration order, so inserting a member shifts the value
 * of every later one. ItemName is also a field of the saved ItemInfo and WeaponInfo records.
 */
using UnityEngine;

namespace MultiLang
{
	public enum StageName
	{
		Title = 0,
		Stage_1_1,
		Stage_1_Rooftop,
		Stage_Office1_48F,
		Stage_Office1_49F,
		Stage_Office1_50F,
		Stage_Office1_Rooftop,
		Stage_Office1_Warehouse,
		Stage_Office2_45F,
		Stage_Office2_46F,
		Stage_Office2_Rooftop,
		Stage_Penthouse,
		Stage_Tower,
		Stage_Factory,
		UnknownPlace,
	}
	
	
	public enum OneLineScenario 
	{
		DOOR_LOCKED = 0,
		DOOROTHERSIDE_LOCKED,
		DOOR_OPEN_WITHKEY,
		DOOR_BROKEN,
		ELEVATOR_STOPED,
		DOOR_OPEN_OTHERSIDELOCK,
		SUITCASE_LOCKOPEN,
		STAIRS_BROKEN,
		SHOULDNT_GO,
		TUTORIAL_MOVE,
		TUTORIAL_SAVE,
		TUTORIAL_MOVE_CONSOLE,
		PUZZLE_CRANE,
	}
	
	
	public enum MenuMessage 
	{
		WEAPON = 0,
		ITEM,
		LOG,
		SYSTEM,
		NEWGAME,
		CONTINUE,
		OPTIONS,
		EQUIPMENT,
		STATUS,
		BACK,
		USE,
		PISTOL_DESC,
		PIPEWRENCH_DESC,
		KEY_DESC,
		SAVE,
		YES,
		NO,
		START,
		NEXT,
		BACKTOTITLE,
		CHECK,
		OPEN,
		GOUP,
		GODOWN,
		PICKUP,
		ACCEPT,
		CANCEL,
		CLIMB,
		SHOT,
		GAMESAVE,
		TALK,
		DOYOUSAVE,
		EXIT,
		CANTUSEITEMHERE,
		USEQUESTITEM,
		FLASHLIGHT_ON,
		FLASHLIGHT_OFF,
		OVERRIDE_SAVEDATA,
		CHECK_SAVEDATA,
		DISC_ERROR,
		JUMPOFF,
		GOUP_LADDER,
		GODOWN_LADDER,
		SYSTEMLOAD_FAILURE,
		LOADGAME,
		OVERRIDE_SYSTEMDATA,
		WRITING_SAVEDATA,
		PREVIOUS,
		RESETPOSITION,
		
		MOVE,
		MOVE_KEYBOARD,
		MOVE_GAMEPAD,
	}
	
	public enum ItemName  
	{
		  /// <summary>
		  /// Marks an empty slot, as in the default equipped weapon of PlayerStatusInfo.
		  /// </summary>
		  NONE = 0,
		  PIPEWRENCH,  
		  PISTOL,
		  BULLET_PISTOL,
		  KEY_DOOR,
		  PILL_BOTTLE,
		  Document_Office1,
		  SHOTGUN,
		  BULLET_SHOTGUN,
		  CRANK,
		  FLASHLIGHT,
	}
	
}
