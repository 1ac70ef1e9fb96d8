/*
 * Three delegate types for button press, down and up, each taking the button's GameObject, and an
 * enum naming six in-game buttons.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public delegate void ButtonPressed(GameObject button);
public delegate void ButtonDown(GameObject button);
public delegate void ButtonUp(GameObject button);

public enum Buttons
{
	UpButton_InGameInterface,
	DownButton_InGameInterface,
	LeftButton_InGameInterface,
	RightButton_InGameInterface,
    JumpButton_InGameInterface,
    SpecialButton_InGameInterface
}
