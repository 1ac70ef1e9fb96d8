/*
 * Keeps this object distanceForCamera units to the left of the object named "Camera" on x. It
 * polls every frame until that object exists, then repositions itself every physics step with y
 * and z unchanged.
 */
using UnityEngine;
using System.Collections;

public class DestroyersController : MonoBehaviour 
{
	private GameObject cameraPos;

	public int distanceForCamera;

	public DestroyersController()
	{

	}

	void Awake()
	{
		StartCoroutine(FindCamera());
	}

	private IEnumerator FindCamera()
	{
		cameraPos = GameObject.Find("Camera");
		while(cameraPos == null)
		{
			cameraPos = GameObject.Find("Camera");
			yield return null;
		}
	}

	void FixedUpdate () 
	{
		if (cameraPos != null) 
		{
			transform.position = new Vector3 (cameraPos.transform.position.x - distanceForCamera, transform.position.y, transform.position.z);
		}
	}
}
