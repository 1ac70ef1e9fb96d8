using System;
using UnityEngine;

/// <summary>
/// One flag per Keys value.
/// </summary>
public class PlayerInput
{
	public bool up;
	public bool down;
	public bool left;
	public bool right;
	public bool jump;
	public bool special;
}

/// <summary>
/// Maps the in-game buttons, named as in the Buttons enum, to the Keys in the same order. A jump
/// press is taken once; the other keys hold until their button's up.
/// </summary>
public class PlayerInputController : MonoBehaviour
{
	private bool[] keys = new bool[Enum.GetValues(typeof(Keys)).Length];
	private ButtonsController buttonsController;

	void Start()
	{
		buttonsController = GameController.current.GetButtonsController();
		buttonsController.onButtonPressed += OnButtonPressed;
		buttonsController.onButtonUp += OnButtonUp;
	}

	void OnDestroy()
	{
		if (buttonsController != null)
		{
			buttonsController.onButtonPressed -= OnButtonPressed;
			buttonsController.onButtonUp -= OnButtonUp;
		}
	}

	private void OnButtonPressed(GameObject button)
	{
		SetKey(button, true);
	}

	private void OnButtonUp(GameObject button)
	{
		SetKey(button, false);
	}

	private void SetKey(GameObject button, bool value)
	{
		Buttons pressed;
		if (Enum.TryParse(button.name, out pressed))
			keys[(int)pressed] = value;
	}

	public PlayerInput GetInput()
	{
		PlayerInput input = new PlayerInput();
		input.up = keys[(int)Keys.up];
		input.down = keys[(int)Keys.down];
		input.left = keys[(int)Keys.left];
		input.right = keys[(int)Keys.right];
		input.jump = keys[(int)Keys.jump];
		input.special = keys[(int)Keys.special];
		keys[(int)Keys.jump] = false;
		return input;
	}
}
