/*
 * Routes all game input through Rewired player 0. Awake stores that player in a static field,
 * keeps this object across scene loads, and turns on the keyboard Default map while turning off
 * the N3DS map. It then points NGUI's UICamera key and axis hooks at the static wrappers below, so
 * menus read Rewired actions rather than raw keys. Pad layout (analog or digital map set) and icon
 * style live in two fields and change only through SetControllerPadAxis and
 * SetControllerButtonIcon, which the toggle methods call. Connect and disconnect events are
 * forwarded to SetActionWhenJoystickConnected. Callback helpers add Rewired event delegates that
 * stay until ClearAllButtonAction.
 */
using UnityEngine;
using System.Collections.Generic;
using Rewired;
using System;

public class GameController : SingletonMonoBehaviour<GameController>
{
	/// <summary>
	/// Receives the joystick name on connect; on disconnect it receives null when no joystick is
	/// left, otherwise the name of joystick 0.
	/// </summary>
	public System.Action<string> SetActionWhenJoystickConnected;
	/// <summary>
	/// Set only by SetControllerButtonIcon, so it can name a style the shown icons do not follow
	/// (SC1080 without a joystick).
	/// </summary>
	private GamePadSetting.PadIconType currentPadIconType;
	private GamePadSetting.PadAxis currentPadAxis;
	
	private Dictionary<KeyCode, string> n3dsKeyDict = new Dictionary<KeyCode, string>()
	{
		{KeyCode.LeftAlt, "ZL"},
		{KeyCode.RightAlt, "ZR"},
		{KeyCode.UpArrow, "Up"},
		{KeyCode.DownArrow, "Down"},
		{KeyCode.LeftArrow, "Left"},
		{KeyCode.RightArrow, "Right"},
		{KeyCode.Return, "Start"},
	};
	
	/// <summary>
	/// Sprite names keyed by icon style and then by an integer button index; the two styles put the
	/// face sprites on different indices (cross is 0 under X360 but 2 under SC1080), while 4 and 5
	/// match.
	/// </summary>
	public static readonly Dictionary<GamePadSetting.PadIconType, Dictionary<int, string>> padIconMappingDict = new Dictionary<GamePadSetting.PadIconType, Dictionary<int, string>>()
	{
		{
			GamePadSetting.PadIconType.X360,
			new Dictionary<int, string>()
			{
				{0, "button_Cross_White"},
				{1, "button_Circle_White"},
				{2, "button_Square_White"},
				{3, "button_Triangle_White"},
				{4, "ButtonIcon_L1"},
				{5, "ButtonIcon_R1"},
			}
		},
		{
			GamePadSetting.PadIconType.SC1080,
			new Dictionary<int, string>()
			{
				{3, "button_Square_White"},
				{2, "button_Cross_White"},
				{1, "button_Circle_White"},
				{0, "button_Triangle_White"},
				{4, "ButtonIcon_L1"},
				{5, "ButtonIcon_R1"},
			}
		}
	};
	
    /// <summary>
    /// Read by SetControllerButtonIcon with each icon's buttonKind as key, so every icon shown in
    /// the SC1080 style must have a kind listed here.
    /// </summary>
    public static readonly Dictionary<GamePadSetting.PadIconType, Dictionary<ButtonActionName, string>> padIconActionMapDict = new Dictionary<GamePadSetting.PadIconType, Dictionary<ButtonActionName, string>>()
	{
		{
			GamePadSetting.PadIconType.SC1080,
			new Dictionary<ButtonActionName, string>()
			{
				{ButtonActionName.Attack,    "button_Square_White"},
				{ButtonActionName.Accept,    "button_Cross_White"},
				{ButtonActionName.Cancel,    "button_Circle_White"},
				{ButtonActionName.Menu,      "button_Triangle_White"},
				{ButtonActionName.MenuLeft,  "ButtonIcon_L1"},
				{ButtonActionName.MenuRight, "ButtonIcon_R1"},
			}
		},
	};
	
	/// <summary>
	/// Static so the static NGUI hooks can reach it; everything reading it needs Awake to have run
	/// first.
	/// </summary>
	private static Player rewiredInput;

	/// <summary>
	/// Each member's ToString is used as a Rewired action name, so a rename must match an action of
	/// the same name.
	/// </summary>
	public enum ButtonActionName
	{
		Accept,
		Cancel,
		Attack,
		Aim,
		Pause,
		Menu,
		MenuRight,
		MenuLeft,
	}
	public enum Axis
	{
		Horizontal,
		Vertical,
	}
	public enum Direction
	{
		Up,
		Down,
		Left,
		Right,
	}
	
	/// <summary>
	/// rewiredInput is assigned first because SetControllerPadAxis and SetControllerButtonIcon
	/// below both read it.
	/// </summary>
	void Awake ()
	{
		rewiredInput = ReInput.players.GetPlayer(0);
		
		CheckInstance ();
		DontDestroyOnLoad (gameObject);
		// Keeps only one keyboard layout in the Standard category active, so an action is not
		// answered by both.
		rewiredInput.controllers.maps.SetMapsEnabled (true, ControllerType.Keyboard, "Standard", "Default");
		rewiredInput.controllers.maps.SetMapsEnabled (false, ControllerType.Keyboard, "Standard", "N3DS");
		
		ReInput.ControllerConnectedEvent += OnControllerConnected;
        ReInput.ControllerDisconnectedEvent += OnControllerDisconnected;
		
		// Starts analog, and starts with keyboard-style icons, which takes the per-binding branch
		// of SetControllerButtonIcon and walks all UI screens at startup.
		SetControllerPadAxis(GamePadSetting.PadAxis.Analog1);
		SetControllerButtonIcon(GamePadSetting.PadIconType.KeyBoard);
		
		// NGUI now asks these wrappers instead of Unity's Input, so UI navigation follows Rewired
		// bindings.
		UICamera.GetKeyDown 	 = GetKeyDown;
		UICamera.GetKey  		 = GetKey;
		UICamera.GetKeyUp 		 = GetKeyUp;
		UICamera.GetAxis 		 = GetAxis;
	}
	
	/// <summary>
	/// False while no player is stored; otherwise mirrors Rewired's isPlaying flag for that player.
	/// </summary>
	public bool IsRewiredActive
	{
		get
		{
			if (rewiredInput != null)
			{
				return rewiredInput.isPlaying;
			}
			else
			{
				return false;
			}
		}
	}

	/// <summary>
	/// Only JoystickButton0 and JoystickButton1 are translated, to the held state of Accept and
	/// Cancel; every other key NGUI polls, keyboard keys included, reports false.
	/// </summary>
	private static bool GetKey (KeyCode key) 
	{
		switch (key) 
		{
		case KeyCode.JoystickButton0:
			return rewiredInput.GetButton (GameController.ButtonActionName.Accept.ToString ());
            
		case KeyCode.JoystickButton1:
            return rewiredInput.GetButton (GameController.ButtonActionName.Cancel.ToString ());
		}
		return false;
	}
	
	/// <summary>
	/// Same two-key translation as GetKey, using the pressed-this-frame state.
	/// </summary>
	private static bool GetKeyDown (KeyCode key) 
	{
		switch (key) 
		{
		case KeyCode.JoystickButton0:
			return rewiredInput.GetButtonDown (GameController.ButtonActionName.Accept.ToString ());
		case KeyCode.JoystickButton1:
			return rewiredInput.GetButtonDown (GameController.ButtonActionName.Cancel.ToString ());
		}
		return false;
	}
	
	/// <summary>
	/// Same two-key translation, using the released-this-frame state.
	/// </summary>
	private static bool GetKeyUp (KeyCode key) 
	{
		switch (key) 
		{
		case KeyCode.JoystickButton0:
			return rewiredInput.GetButtonUp (GameController.ButtonActionName.Accept.ToString ());
		case KeyCode.JoystickButton1:
			return rewiredInput.GetButtonUp (GameController.ButtonActionName.Cancel.ToString ());
		}
		return false;
	}
	
	/// <summary>
	/// Only Horizontal and Vertical reach Rewired actions of the same name; any other axis name
	/// reads 0.
	/// </summary>
	private static float GetAxis (string name) 
	{
		switch (name)
		{
		case "Horizontal":
			return rewiredInput.GetAxis("Horizontal");
		case "Vertical":
			return rewiredInput.GetAxis("Vertical");
		}
		return 0;
	}

	/// <summary>
	/// Passes the connected device's name straight to the subscriber, whatever the joystick count
	/// is.
	/// </summary>
	private void OnControllerConnected(ControllerStatusChangedEventArgs args)
	{
		Debug.Log("A controller was connected! Name = " + args.name + " Id = " + args.controllerId + " Type = " + args.controllerType);
		if (SetActionWhenJoystickConnected != null)
		{
			SetActionWhenJoystickConnected(args.name);
		}
	}

	/// <summary>
	/// With joystickCount 0 the subscriber gets null; otherwise it gets the name of whichever
	/// joystick is now index 0.
	/// </summary>
	private void OnControllerDisconnected(ControllerStatusChangedEventArgs args)
	{
		
		if (SetActionWhenJoystickConnected != null)
		{
			
			if (rewiredInput.controllers.joystickCount == 0)
			{
				SetActionWhenJoystickConnected(null);
			}
			else
			{
				SetActionWhenJoystickConnected(GetCurrentJoystickName());
			}
		}
	}
	
	/// <summary>
	/// True once at least one joystick is assigned to the player.
	/// </summary>
	public bool HasController()
	{
		return !(rewiredInput.controllers.joystickCount == 0);
	}
	
	/// <summary>
	/// Only the player's first joystick is looked at; null means none, which
	/// SetControllerButtonIcon treats as keyboard.
	/// </summary>
	public string GetCurrentJoystickName()
	{
		Controller c = rewiredInput.controllers.GetController(ControllerType.Joystick, 0);
		if (c != null)
		{
			return c.name;
		}
		else
		{
			return null;
		}
	}
	
	public GamePadSetting.PadAxis GetCurrentPadAxis()
	{
		return currentPadAxis;
	}
	
	public GamePadSetting.PadIconType GetCurrentPadIconType()
	{
		return currentPadIconType;
	}
	
	/// <summary>
	/// Digital1 swaps the joystick Standard category from the Default layout to DigitalOnlyPad; any
	/// other value, not just Analog1, selects Default, so exactly one of the two layouts is on
	/// after each call.
	/// </summary>
	public void SetControllerPadAxis(GamePadSetting.PadAxis padAxis)
	{
		if (padAxis == GamePadSetting.PadAxis.Digital1)
		{
			currentPadAxis = GamePadSetting.PadAxis.Digital1;
			rewiredInput.controllers.maps.SetMapsEnabled (false, ControllerType.Joystick, "Standard", "Default");
			rewiredInput.controllers.maps.SetMapsEnabled (true, ControllerType.Joystick, "Standard", "DigitalOnlyPad");
		}
		else
		{
			currentPadAxis = GamePadSetting.PadAxis.Analog1;
			rewiredInput.controllers.maps.SetMapsEnabled (true, ControllerType.Joystick, "Standard", "Default");
			rewiredInput.controllers.maps.SetMapsEnabled (false, ControllerType.Joystick, "Standard", "DigitalOnlyPad");
		}
		Debug.Log("rewiredInput.controllers.joystickCount" + rewiredInput.controllers.joystickCount);
	}
	
	/// <summary>
	/// Flips between the two layouts and returns the new label, e.g. from Analog1 it selects
	/// Digital1 and returns "No D-Pad".
	/// </summary>
	public string ToggleAxisSetting()
	{		
		if (currentPadAxis == GamePadSetting.PadAxis.Analog1)
		{
			SetControllerPadAxis(GamePadSetting.PadAxis.Digital1);
		}
		else
		{
			SetControllerPadAxis(GamePadSetting.PadAxis.Analog1);
		}

		return GetCurrentPadAxisName();
	}
	
	/// <summary>
	/// Alternates only SC1080 and X360: from KeyBoard (the Awake default) or X360 the next style is
	/// SC1080.
	/// </summary>
	public string ToggleButtonIconSetting()
	{
		if (currentPadIconType == GamePadSetting.PadIconType.SC1080)
		{
			SetControllerButtonIcon(GamePadSetting.PadIconType.X360);
		}
		else
		{
			SetControllerButtonIcon(GamePadSetting.PadIconType.SC1080);
		}
		return GetCurrentPadIconTypeName();
	}
	
	
	public string GetCurrentPadAxisName()
	{
		Debug.Log("Setting " + currentPadAxis.ToString() + " " + currentPadAxis); 
		return (currentPadAxis == GamePadSetting.PadAxis.Digital1) ? "No D-Pad" : "Has D-Pad";
	}
	
	public string GetCurrentPadIconTypeName()
	{
		// Any style except SC1080, including KeyBoard, is reported as "Default".
		return (currentPadIconType == GamePadSetting.PadIconType.SC1080) ? "SC1080" : "Default";
	}
	
	
	
	/// <summary>
	/// Stores the style, then restyles every button icon of every UI screen. Fixed sprites from
	/// padIconActionMapDict are used only when the style is SC1080 and a joystick exists. In all
	/// other cases, SC1080 without a joystick included, each icon shows the name of the element
	/// bound to its action on the current device type.
	/// </summary>
	public void SetControllerButtonIcon(GamePadSetting.PadIconType padIconType)
	{
		currentPadIconType = padIconType;
		
		List<UIButtonIcon> allUIButtonList = GetAllUIButtonIconList();
				
		ControllerType controllerType = default(ControllerType);
		
		// The device type follows whether joystick 0 exists, not the chosen style.
		if( GetCurrentJoystickName() == null)
		{
			controllerType = ControllerType.Keyboard;
		}
		else
		{
			controllerType = ControllerType.Joystick;
		}
		
		if( padIconType == GamePadSetting.PadIconType.SC1080 && controllerType == ControllerType.Joystick)
		{
			var buttonIconDict = padIconActionMapDict[padIconType];
			
			allUIButtonList.ForEach(
				        ui => 
						{
							ui.SetButtonSpriteMode(buttonIconDict[ui.buttonKind]);
						}
					);
		}
		else
		{
			foreach(var ui in allUIButtonList)
			{
				// The enum name is the Rewired action name; the true argument skips disabled maps,
				// so the analog or digital layout choice changes which binding is found.
				var actionName = System.Enum.GetName(typeof(ButtonActionName), ui.buttonKind);
				var actionElementMap = rewiredInput.controllers.maps.GetFirstButtonMapWithAction(controllerType, actionName , true);
				// An action with no enabled binding on this device type keeps its icon as it is.
				if (actionElementMap == null) continue;

				var buttonName =  actionElementMap.elementIdentifierName;
				// Strips the "Button " prefix, e.g. "Button 3" becomes "3"; shoulder elements are
				// shortened to R1 and L1 instead.
				var converted = buttonName.Replace("Button ", string.Empty);
				
				
				if (buttonName.Contains("Right Shoulder"))
				{
					converted = "R1";
				}
				else if (buttonName.Contains("Left Shoulder"))
				{
					converted = "L1";
				}				
				
				ui.SetKeyboardButtonMode( converted + ")"); 
			}
		}		
	}
	
	
	/// <summary>
	/// Gathers icons from nine UI screen singletons in a fixed order each time the style changes.
	/// </summary>
	private List<UIButtonIcon> GetAllUIButtonIconList()
	{
		List<UIButtonIcon> list = new List<UIButtonIcon>();
		
		list.AddRange(UIBase<UI_CutScene>    .Instance.GetUIButtonIconList());
		list.AddRange(UIBase<UI_Dead>        .Instance.GetUIButtonIconList());
		list.AddRange(UIBase<UI_DemoEnding>  .Instance.GetUIButtonIconList());
		list.AddRange(UIBase<UI_InGame>      .Instance.GetUIButtonIconList());
		list.AddRange(UIBase<UI_Loading>     .Instance.GetUIButtonIconList());
		list.AddRange(UIBase<UI_Menu>        .Instance.GetUIButtonIconList());
		list.AddRange(UIBase<UI_Save>        .Instance.GetUIButtonIconList());
		list.AddRange(UIBase<UI_Puzzle>      .Instance.GetUIButtonIconList());
		list.AddRange(UIBase<UI_Title>       .Instance.GetUIButtonIconList());
		
		return list;
	}


	

	/// <summary>
	/// Unsmoothed value of the Rewired action named after the axis.
	/// </summary>
	public float GetDAxisRaw(Axis axis)
	{
		return rewiredInput.GetAxisRaw(axis.ToString());
	}


/// <summary>
/// True only on the frame input leaves rest and reaches exactly ±1 on the asked axis. Any non-zero
/// value on either axis last frame gives false, so holding never repeats. Example: previous (0,0)
/// and now (0,1) gives true for Up only; now (0,0.7) gives false, because the value must equal 1.
/// </summary>
public bool GetDAxisRawDown(Direction direction)
{
	var prevX = rewiredInput.GetAxisRawPrev("Horizontal");
	var prevY = rewiredInput.GetAxisRawPrev("Vertical");
	
	if (prevX != 0f || prevY != 0f)
	{
	    return false;
	}
	
	bool result = false;
	
    float x = rewiredInput.GetAxisRaw("Horizontal");
	float y = rewiredInput.GetAxisRaw("Vertical");	
	
	switch(direction)
	{
	case Direction.Up:
		result = (y == 1f) ? true : false;
		break;
	case Direction.Down:
		result = (y == -1) ? true : false;
		break;
	
	case Direction.Right:
		result = (x == 1f) ? true : false;
		break;
	
	case Direction.Left:
		result = (x == -1) ? true : false;
		break;
	}
	
	
	return result;
}


/// <summary>
/// True while Pause, MenuLeft and MenuRight are all held together, on every frame of the hold, not
/// only the first.
/// </summary>
public bool GetSotfwareReset()
{
	 if( (rewiredInput.GetButton(ButtonActionName.Pause.ToString())    &&  
		 (rewiredInput.GetButton(ButtonActionName.MenuLeft.ToString())  &&
		  rewiredInput.GetButton(ButtonActionName.MenuRight.ToString()))))
	 {
		 return true;
	 }
	 else
	 {
		return false;
	 }
}


/// <summary>
/// This and the next two wrappers pass the enum name to Rewired as the action name.
/// </summary>
public bool GetButton(ButtonActionName button)
{
	return rewiredInput.GetButton(button.ToString());
}

public bool GetButtonDown(ButtonActionName button)
{
	return rewiredInput.GetButtonDown(button.ToString());
}

public bool GetButtonUp(ButtonActionName button)
{
	return rewiredInput.GetButtonUp(button.ToString());
}

public void LoadPadSetting(string padName)
{
}

/// <summary>
/// Uses joystick maps when any joystick is assigned, else keyboard. Every action gets the element
/// name of its first enabled binding, or "None" when it has none, so every enum value is a key in
/// the result.
/// </summary>
public Dictionary<ButtonActionName, string> GetJoystickButtonNamesList()
{
	
	var buttonNames = new Dictionary<ButtonActionName, string>();
	
	ControllerType controllerType = default(ControllerType);
	
	controllerType = ControllerType.Joystick;

	if (rewiredInput.controllers.joystickCount == 0)
	{
		controllerType = ControllerType.Keyboard;
	}
	
	foreach(ButtonActionName value in Enum.GetValues(typeof(ButtonActionName)))
	{
	    var actionmep = rewiredInput.controllers.maps.GetFirstButtonMapWithAction(controllerType, value.ToString(), true);
		
		if (actionmep == null)
		{
			buttonNames[value] = "None";
			continue;
		}
		
		buttonNames[value] = actionmep.elementIdentifierName;
			
		Debug.Log(value.ToString() + ": " + actionmep.elementIdentifierName);
	}
	
	return buttonNames;
}

/// <summary>
/// Searches every controller type for the first enabled element mapped to the action; "None" when
/// there is none, as in the button-name list.
/// </summary>
public string GetButtonNameFromAction(string actionName)
{
	var map = rewiredInput.controllers.maps.GetFirstElementMapWithAction(actionName, true);
	return map == null ? "None" : map.elementIdentifierName;
}


/// <summary>
/// Each call adds another delegate for Accept's just-pressed event in the Update loop; earlier ones
/// stay, so two calls run the callback twice per press until ClearAllButtonAction.
/// </summary>
public void SetActionToAcceptButton(System.Action acceptButtonCallback)
{
	System.Action<InputActionEventData> eventDelegate = (eventData) =>
	{
		acceptButtonCallback();
	};
	
	rewiredInput.AddInputEventDelegate (eventDelegate, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, ButtonActionName.Accept.ToString());
}

public void SetActionToCancelButton(System.Action cancelButtonCallback)
{
	System.Action<InputActionEventData> eventDelegate = (eventData) =>
	{
		cancelButtonCallback();
	};
	
	rewiredInput.AddInputEventDelegate (eventDelegate, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, ButtonActionName.Cancel.ToString());
}


/// <summary>
/// Listens on the "Move Vertical" action, a different name from the "Vertical" action GetAxis
/// reads. Up or down fires only when the previous raw value was 0 and the new one is exactly 1 or
/// -1, so a held stick gives one callback per push.
/// </summary>
public void SetActionToVerticalAxis(System.Action upButtonCallback, System.Action downButtonCallback)
{
	System.Action<InputActionEventData> eventDelegate = (eventData) =>
	{
		var prev = eventData.GetAxisRawPrev();
		
		if (prev == 0)
		{
			// prev is not 0 -> ignore
			if (eventData.GetAxisRaw() == 1)
			{
				// up
				upButtonCallback();
			}
			else if (eventData.GetAxisRaw() == -1)
			{
				// down
				downButtonCallback();
			}
		}
	};
	rewiredInput.AddInputEventDelegate (eventDelegate, UpdateLoopType.Update, InputActionEventType.AxisActive, "Move Vertical");
}

/// <summary>
/// No action name is given, so a just-pressed button on any action triggers the callback.
/// </summary>
public void SetActionToAnyButton(System.Action anyButtonCallback)
{
	System.Action<InputActionEventData> eventDelegate = (eventData) =>
	{
		anyButtonCallback();
	};
	
	rewiredInput.AddInputEventDelegate (eventDelegate, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed);
}

/// <summary>
/// Removes every input event delegate on the player, including ones added outside this class.
/// </summary>
public void ClearAllButtonAction()
{
	rewiredInput.ClearInputEventDelegates();
}



}
