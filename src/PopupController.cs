/*
 * Popup-closed delegate taking the parent object, and six popup names.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public delegate void PopupWasClosed(GameObject parent);

public enum PopupNames{
	ExitPopup,
	SettingsPopup,
	PausePopup,
	LevelCompletedPopup,
	GameCompletedPopup,
    GameOverPopup
}
