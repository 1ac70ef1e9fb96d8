/*
 * A delegate reporting a loaded screen, and four screen names.
 */
using UnityEngine;

public delegate void InterfaceWasLoaded(InterfacesName screen);

public enum InterfacesName
{
	TitleScreen,
	LevelSelect,
    Upgrade,
	InGameInterface,
}
