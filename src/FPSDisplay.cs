/*
 * Caps the application's target frame rate at 30 when it awakes.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
	float deltaTime = 0.0f;
	
	void Awake()
	{
		Application.targetFrameRate = 30;
	}
	
	void Update()
	{ 
	}
}
