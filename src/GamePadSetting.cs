/*
 * Holds plain data types for gamepad configuration: enums naming the axis source, the controller
 * type and the icon set, plus two serializable records. A ButtonMap pairs one game action with one
 * Unity KeyCode. A GamePadSettingSave groups an icon type, an axis choice and a list of such pairs
 * into one saved setting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GamePadSetting
{
    public enum PadAxis
    {
        Analog1,
        Analog2,
        Digital1,
        Digital2,
        DS4_Dpad,
        X360_Dpad,
        X1_Dpad,
        JoyStick_POV,
        Steam_Analog,
        Steam_TouchPad,
    }

    public enum PadType
    {
        DS4,
        X360,
        JoyStick1,
        JoyStick2,

        X1Win78,
        X1Win10,

        SteamController,

        KeyBoard,
        Vita,
        N3DS,
    }

    public enum PadIconType
    {
        DS4,
        SC1080,
        X360,
        XONE,
        Steam,
        JoyStick1,
        JoyStick2,
        KeyBoard,
        N3DS,
    }

    [Serializable]
    public struct ButtonMap
    {
        public ButtonMap(GameController.ButtonActionName buttonAction, KeyCode key)
        {
            button = buttonAction;
            keycode = key;
        }

        public readonly GameController.ButtonActionName button;
        public readonly KeyCode keycode;
    }

    [Serializable]
    public struct GamePadSettingSave
    {
        public GamePadSettingSave(PadIconType iconType, PadAxis axis, List<ButtonMap> buttonMaps)
        {
            padIconType = iconType;
            axisName = axis;
            buttonMapList = buttonMaps;
        }

        /// <summary>
        /// Starts with an empty, non-null list so callers can add mappings without a null check;
        /// readonly fixes only the reference, so the list's contents stay mutable.
        /// </summary>
        public GamePadSettingSave(PadIconType iconType, PadAxis axis)
        {
            padIconType = iconType;
            axisName = axis;
            buttonMapList = new List<ButtonMap>();
        }

        public readonly PadIconType padIconType;
        public readonly PadAxis axisName;
        public readonly List<ButtonMap> buttonMapList;
    }
}
