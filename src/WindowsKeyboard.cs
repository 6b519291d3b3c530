/*
 * Turns keyboard keys into the gamepad-style button, stick and trigger queries declared by
 * WindowsGamepad. InitializeKeyboard copies key arrays from Manager_Input into static fields, and
 * it must run first: until then those fields are null and every query reads as not pressed. Each
 * button property passes one of those arrays and an action kind to ProcessKeyCodes, which checks
 * the keys against Unity's Input. The sticks combine four direction arrays into a normalized
 * vector, and the analog triggers report 0 or 1.
 */
using DG.Tweening;
using RewiredConsts;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WindowsKeyboard : WindowsGamepad
{
	#region Codes

	/// <summary>
	/// Static, so all instances share one set of bindings; InitializeKeyboard fills them from
	/// Manager_Input and every query property reads them.
	/// </summary>
	public static KeyCode[] _buttonB;
	public static KeyCode[] _buttonX;
	public static KeyCode[] _buttonY;
	public static KeyCode[] _buttonA;



	public static KeyCode[] _crossRightL;
	public static KeyCode[] _crossLeftL;
	public static KeyCode[] _crossUpL;
	public static KeyCode[] _crossDownL;


	public static KeyCode[] _leftAnalogRight;
	public static KeyCode[] _leftAnalogLeft;
	public static KeyCode[] _leftAnalogUp;
	public static KeyCode[] _leftAnalogDown;

	public static KeyCode[] _rightAnalogRight;
	public static KeyCode[] _rightAnalogLeft;
	public static KeyCode[] _rightAnalogUp;
	public static KeyCode[] _rightAnalogDown;

	public static KeyCode[] _triggerFrontL;

	public static KeyCode[] _triggerFrontR;

	public static KeyCode[] _triggerBackL;

	public static KeyCode[] _triggerBackR;

	public static KeyCode[] _startR;
	public static KeyCode[] _selectL;

	public static KeyCode[] _joystickR;
	public static KeyCode[] _joystickL;

	/// <summary>
	/// Set to true by InitializeKeyboard once every static binding has been assigned.
	/// </summary>
	public bool Initialized;
	#endregion

	#region Default
	/// <summary>
	/// Per-instance bindings; the query properties read the static fields, not these. Several keys
	/// repeat across arrays (R, Escape, W, S and the arrows), so one key would satisfy several
	/// buttons if these were used as bindings.
	/// </summary>
	public KeyCode[] buttonB = { KeyCode.Q, KeyCode.Escape, KeyCode.E };
	public KeyCode[] buttonX = { KeyCode.V };
	public KeyCode[] buttonY = { KeyCode.Backspace, KeyCode.R };
	public KeyCode[] buttonA = { KeyCode.Return, KeyCode.Space };



	public KeyCode[] crossRightL = { KeyCode.RightArrow };
	public KeyCode[] crossLeftL = { KeyCode.LeftArrow };
	public KeyCode[] crossUpL = { KeyCode.UpArrow };
	public KeyCode[] crossDownL = { KeyCode.DownArrow };


	public KeyCode[] leftAnalogRight = { KeyCode.D };
	public KeyCode[] leftAnalogLeft = { KeyCode.A };
	public KeyCode[] leftAnalogUp = { KeyCode.W };
	public KeyCode[] leftAnalogDown = { KeyCode.S };

	public KeyCode[] rightAnalogRight = { KeyCode.L };
	public KeyCode[] rightAnalogLeft = { KeyCode.J };
	public KeyCode[] rightAnalogUp = { KeyCode.I };
	public KeyCode[] rightAnalogDown = { KeyCode.K };

	public KeyCode[] triggerFrontL = { KeyCode.UpArrow };

	public KeyCode[] triggerFrontR = { KeyCode.DownArrow };

	public KeyCode[] triggerBackL = { KeyCode.S };

	public KeyCode[] triggerBackR = { KeyCode.W };

	public KeyCode[] startR = { KeyCode.Escape };
	public KeyCode[] selectL = { KeyCode.Tab };

	public KeyCode[] joystickR = { KeyCode.R };
	public KeyCode[] joystickL = { KeyCode.R };
	#endregion



	#region Custom

	/// <summary>
	/// Assigns array references, so the static fields point at Manager_Input's own arrays: element
	/// changes there show up here, but replacing a Manager_Input array needs this to be called
	/// again.
	/// </summary>
	public void InitializeKeyboard()
	{
		// Face buttons map by position: A is the lower right-cluster button, B the right one, X
		// the left one and Y the upper one.
		_buttonA = Manager_Input._buttonDownR;
		_buttonB = Manager_Input._buttonRightR;
		_buttonX = Manager_Input._buttonLeftR;
		_buttonY = Manager_Input._buttonUpR;

		_crossRightL = Manager_Input._crossRightL;
		_crossLeftL = Manager_Input._crossLeftL;
		_crossUpL = Manager_Input._crossUpL;
		_crossDownL = Manager_Input._crossDownL;

		_leftAnalogRight = Manager_Input._leftAnalogRight;
		_leftAnalogLeft = Manager_Input._leftAnalogLeft;
		_leftAnalogUp = Manager_Input._leftAnalogUp;
		_leftAnalogDown = Manager_Input._leftAnalogDown;


		_rightAnalogRight = Manager_Input._rightAnalogRight;
		_rightAnalogLeft = Manager_Input._rightAnalogLeft;
		_rightAnalogUp = Manager_Input._rightAnalogUp;
		_rightAnalogDown = Manager_Input._rightAnalogDown;


		_triggerFrontL = Manager_Input._triggerFrontL;
		_triggerFrontR = Manager_Input._triggerFrontR;
		_triggerBackL = Manager_Input._triggerBackL;
		_triggerBackR = Manager_Input._triggerBackR;

		_startR = Manager_Input._startR;
		_selectL = Manager_Input._selectL;
		_joystickR = Manager_Input._joystickR;
		_joystickL = Manager_Input._joystickL;


		Initialized = true;
	}

	/// <summary>
	/// Does nothing, so rumble requests on this input are ignored.
	/// </summary>
	public override void Rumble(float amplitudeLow, float amplitudeHigh, float duration)
	{
	}
	#endregion

	#region Custom

	/// <summary>
	/// Each button comes in three forms: Any is true while a key is held, Down only in the frame it
	/// is pressed, Up only in the frame it is released.
	/// </summary>
	public override bool ButtonA
	{
		get
		{
			return ProcessKeyCodes(_buttonA, TYPE_BUTTON_ACTION.Any);
		}
	}
	public override bool ButtonADown
	{
		get
		{
			return ProcessKeyCodes(_buttonA, TYPE_BUTTON_ACTION.Down);
		}
	}
	public override bool ButtonAUp
	{
		get
		{
			return ProcessKeyCodes(_buttonA, TYPE_BUTTON_ACTION.Up);
		}
	}
	public override bool ButtonB
	{
		get
		{
			return ProcessKeyCodes(_buttonB, TYPE_BUTTON_ACTION.Any);
		}
	}
	public override bool ButtonBDown
	{
		get
		{
			return ProcessKeyCodes(_buttonB, TYPE_BUTTON_ACTION.Down);
		}
	}
	public override bool ButtonBUp
	{
		get
		{
			return ProcessKeyCodes(_buttonB, TYPE_BUTTON_ACTION.Up);
		}
	}
	public override bool ButtonX
	{
		get => ProcessKeyCodes(_buttonX, TYPE_BUTTON_ACTION.Any);
	}
	public override bool ButtonXDown => ProcessKeyCodes(_buttonX, TYPE_BUTTON_ACTION.Down);
	public override bool ButtonXUp => ProcessKeyCodes(_buttonX, TYPE_BUTTON_ACTION.Up);

	public override bool ButtonY { get => ProcessKeyCodes(_buttonY, TYPE_BUTTON_ACTION.Any); }

	public override bool ButtonYDown => ProcessKeyCodes(_buttonY, TYPE_BUTTON_ACTION.Down);
	public override bool ButtonYUp => ProcessKeyCodes(_buttonY, TYPE_BUTTON_ACTION.Up);
	public override bool L1
	{
		get => ProcessKeyCodes(_triggerFrontL, TYPE_BUTTON_ACTION.Any);
	}
	public override bool L1Down
	{
		get
		{
			return ProcessKeyCodes(_triggerFrontL, TYPE_BUTTON_ACTION.Down);
		}
	}
	public override bool L1Up
	{
		get
		{
			return ProcessKeyCodes(_triggerFrontL, TYPE_BUTTON_ACTION.Up);
		}
	}
	public override bool R1
	{
		get
		{
			return ProcessKeyCodes(_triggerFrontR, TYPE_BUTTON_ACTION.Any);
		}
	}
	public override bool R1Down
	{
		get
		{
			return ProcessKeyCodes(_triggerFrontR, TYPE_BUTTON_ACTION.Down);
		}
	}
	public override bool R1Up
	{
		get
		{
			return ProcessKeyCodes(_triggerFrontR, TYPE_BUTTON_ACTION.Up);
		}
	}
	public override bool L2Pressed
	{
		get
		{
			return ProcessKeyCodes(_triggerBackL, TYPE_BUTTON_ACTION.Any);
		}
	}
	public override bool L2Down
	{
		get
		{
			return ProcessKeyCodes(_triggerBackL, TYPE_BUTTON_ACTION.Down);
		}
	}
	public override bool L2Up
	{
		get
		{
			return ProcessKeyCodes(_triggerBackL, TYPE_BUTTON_ACTION.Up);
		}
	}
	public override bool R2Pressed
	{
		get
		{
			return ProcessKeyCodes(_triggerBackR, TYPE_BUTTON_ACTION.Any);
		}
	}
	public override bool R2Down
	{
		get
		{
			return ProcessKeyCodes(_triggerBackR, TYPE_BUTTON_ACTION.Down);
		}
	}
	public override bool R2Up
	{
		get
		{
			return ProcessKeyCodes(_triggerBackR, TYPE_BUTTON_ACTION.Up);
		}
	}
	public override bool View
	{
		get
		{
			return ProcessKeyCodes(_selectL, TYPE_BUTTON_ACTION.Any);
		}
	}
	public override bool ViewDown
	{
		get
		{
			return ProcessKeyCodes(_selectL, TYPE_BUTTON_ACTION.Down);
		}
	}
	public override bool ViewUp
	{
		get
		{
			return ProcessKeyCodes(_selectL, TYPE_BUTTON_ACTION.Up);
		}
	}
	public override bool Menu
	{
		get
		{
			return ProcessKeyCodes(_startR, TYPE_BUTTON_ACTION.Any);
		}
	}
	public override bool MenuDown
	{
		get
		{
			return ProcessKeyCodes(_startR, TYPE_BUTTON_ACTION.Down);
		}
	}
	public override bool MenuUp
	{
		get
		{
			return ProcessKeyCodes(_startR, TYPE_BUTTON_ACTION.Up);
		}
	}
	public override bool L3
	{
		get
		{
			return ProcessKeyCodes(_joystickL, TYPE_BUTTON_ACTION.Any);
		}
	}
	public override bool L3Down
	{
		get
		{
			return ProcessKeyCodes(_joystickL, TYPE_BUTTON_ACTION.Down);
		}
	}
	public override bool L3Up
	{
		get
		{
			return ProcessKeyCodes(_joystickL, TYPE_BUTTON_ACTION.Up);
		}
	}
	public override bool R3
	{
		get
		{
			return ProcessKeyCodes(_joystickR, TYPE_BUTTON_ACTION.Any);
		}
	}
	public override bool R3Down
	{
		get
		{
			return ProcessKeyCodes(_joystickR, TYPE_BUTTON_ACTION.Down);
		}
	}
	public override bool R3Up
	{
		get
		{
			return ProcessKeyCodes(_joystickR, TYPE_BUTTON_ACTION.Up);
		}
	}
	public override bool DPadUp
	{
		get
		{
			return ProcessKeyCodes(_crossUpL, TYPE_BUTTON_ACTION.Any);
		}
	}
	public override bool DPadUpDown
	{
		get
		{
			return ProcessKeyCodes(_crossUpL, TYPE_BUTTON_ACTION.Down);
		}
	}
	public override bool DPadUpUp
	{
		get
		{
			return ProcessKeyCodes(_crossUpL, TYPE_BUTTON_ACTION.Up);
		}
	}
	public override bool DPadDown
	{
		get
		{
			return ProcessKeyCodes(_crossDownL, TYPE_BUTTON_ACTION.Any);
		}
	}
	public override bool DPadDownDown
	{
		get
		{
			return ProcessKeyCodes(_crossDownL, TYPE_BUTTON_ACTION.Down);
		}
	}
	public override bool DPadDownUp
	{
		get
		{
			return ProcessKeyCodes(_crossDownL, TYPE_BUTTON_ACTION.Up);
		}
	}
	public override bool DPadLeft
	{
		get
		{
			return ProcessKeyCodes(_crossLeftL, TYPE_BUTTON_ACTION.Any);
		}
	}
	public override bool DPadLeftDown
	{
		get
		{
			return ProcessKeyCodes(_crossLeftL, TYPE_BUTTON_ACTION.Down);
		}
	}
	public override bool DPadLeftUp
	{
		get
		{
			return ProcessKeyCodes(_crossLeftL, TYPE_BUTTON_ACTION.Up);
		}
	}
	public override bool DPadRight
	{
		get => ProcessKeyCodes(_crossRightL, TYPE_BUTTON_ACTION.Any);
	}
	public override bool DPadRightDown
	{
		get
		{
			return ProcessKeyCodes(_crossRightL, TYPE_BUTTON_ACTION.Down);
		}
	}
	public override bool DPadRightUp
	{
		get
		{
			return ProcessKeyCodes(_crossRightL, TYPE_BUTTON_ACTION.Up);
		}
	}
	public override Vector2 LeftStick
	{
		get
		{
			// Opposite keys cancel out: with right and left both held, x = 1 + -1 = 0.
			float x = (ProcessKeyCodes(_leftAnalogRight, TYPE_BUTTON_ACTION.Any) ? (1) : 0) + (ProcessKeyCodes(_leftAnalogLeft, TYPE_BUTTON_ACTION.Any) ? (-1) : 0);
			float y = (ProcessKeyCodes(_leftAnalogUp, TYPE_BUTTON_ACTION.Any) ? (1) : 0) + (ProcessKeyCodes(_leftAnalogDown, TYPE_BUTTON_ACTION.Any) ? (-1) : 0);
			// Normalizing keeps diagonals at length 1: up plus right gives (1, 1), returned as
			// about (0.707, 0.707); no keys gives (0, 0).
			return new Vector2(x, y).normalized;
		}
	}
	public override Vector2 RightStick
	{
		get
		{

			float x = (ProcessKeyCodes(_rightAnalogRight, TYPE_BUTTON_ACTION.Any) ? (1) : 0) + (ProcessKeyCodes(_rightAnalogLeft, TYPE_BUTTON_ACTION.Any) ? (-1) : 0);
			float y = (ProcessKeyCodes(_rightAnalogUp, TYPE_BUTTON_ACTION.Any) ? (1) : 0) + (ProcessKeyCodes(_rightAnalogDown, TYPE_BUTTON_ACTION.Any) ? (-1) : 0);
			return new Vector2(x, y).normalized;
		}
	}
	public override float L2 { get => L2Pressed == false ? 0 : 1; }
	public override float R2 { get => R2Pressed == false ? 0 : 1; }
	/// <summary>
	/// Selects the Unity call ProcessKeyCodes uses: GetKey for Any, GetKeyDown for Down, GetKeyUp
	/// for Up.
	/// </summary>
	public enum TYPE_BUTTON_ACTION
	{
		Any,
		Down,
		Up
	}


	/// <summary>
	/// By default returns true as soon as one key in the array meets the action. With
	/// allNeedToDoAction set, it returns false at the first key that fails and true only when the
	/// last index also meets it. A null or empty array gives false.
	/// </summary>
	static bool ProcessKeyCodes(KeyCode[] codes, TYPE_BUTTON_ACTION typeAction, bool allNeedToDoAction = false)
	{
		if (codes == null || codes.Length == 0)
			return false;
		bool[] arr = new bool[codes.Length];
		for (int i = 0; i < arr.Length; i++)
		{
			arr[i] = false;
		}
		for (int i = 0; i < codes.Length; i++)
		{
			// A None entry stops the scan with false, so keys after it are never checked; in the
			// default mode, an active key before it would already have returned true.
			if (codes[i] == KeyCode.None)
			{
				Debug.Log($"WindowsKeyboard Error. Some KeyCode for PC & EDITOR is null or \"None\"!!");
				return false;
			}
			var code = codes[i];
			// The test is on the enum name, so entries such as Joystick1Button0 are skipped rather
			// than treated as an error.
			if (codes[i].ToString().Contains("Joystick"))//не обрабатываем геймпад на клавиатуре
				continue;
			// In the scene whose name matches DirectorUp._mainMenuScene, keys listed in
			// Manager_Input._excludedButtonsInMenu are ignored. For example, with Escape excluded,
			// an array {Q, Escape, E} reacts only to Q or E there.
			if (SceneManager.GetActiveScene().name == DirectorUp._mainMenuScene)
			{
				bool exclude = false;
				for (int i1 = 0; i1 < Manager_Input._excludedButtonsInMenu.Length; i1++)
				{
					if (codes[i] == Manager_Input._excludedButtonsInMenu[i1])
					{
						exclude = true;
						break;
					}
				}
				if (exclude)
					continue;
			}
			// Trace with allNeedToDoAction true and {W, S} both held: W passes at index 0 but is
			// not last, so the loop goes on, then S passes as the last index and the call returns
			// true. If W were released, it would return false at index 0.
			switch (typeAction)
			{
				case TYPE_BUTTON_ACTION.Any:
					if (Input.GetKey(code))
					{
						if (!allNeedToDoAction || i == codes.Length - 1)
							return true;
					}
					else
						if (allNeedToDoAction)
						return false;
					break;
				case TYPE_BUTTON_ACTION.Down:
					if (Input.GetKeyDown(code))
					{
						if (!allNeedToDoAction || i == codes.Length - 1)
							return true;
					}
					else
						if (allNeedToDoAction)
						return false;
					break;
				case TYPE_BUTTON_ACTION.Up:
					if (Input.GetKeyUp(code))
					{
						if (!allNeedToDoAction || i == codes.Length - 1)
							return true;
					}
					else
						if (allNeedToDoAction)
						return false;
					break;
				default:
					break;
			}
		}

		// Reached when no key met the action, when every key was skipped, or in all-keys mode when
		// the last key was skipped.
		return false;
	}
	#endregion Custom

}
