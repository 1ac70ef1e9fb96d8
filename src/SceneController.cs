/*
 * Three parameterless transition delegates and the four scene names.
 */
using UnityEngine;

public delegate void MiddleTransitionReached ();
public delegate void PositiveTransitionDone();
public delegate void NegativeTransitionDone();

public enum SceneNames
{
	TitleScreen,
	LevelSelect,
	Upgrade,
	Game
}
