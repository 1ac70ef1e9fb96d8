/*
 * Enums naming move, scale, rotate, fade and color tween kinds.
 */
using UnityEngine;

public enum MoveTween
{
	MoveTo, 
	ScaleTo, 
	MoveFrom,
	ScaleFrom,
	RotateTo,
	RotateFrom,
	RotateBy
}

public enum FadeTween
{
	FadeTo, 
	FadeFrom
}

public enum ColorTween
{ 
	ColorTo, 
	ColorFrom
}
