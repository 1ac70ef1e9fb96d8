/*
 * Delegates for special button state, special power use and swipes.
 */
using UnityEngine;

public delegate void SpecialButtonActive(bool value);
public delegate void UseSpecialPower(float value);
public delegate void SwipeLeft();
public delegate void SwipeRight();
