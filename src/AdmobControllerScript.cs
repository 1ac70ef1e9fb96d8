/*
 * Keeps its game object alive across scene loads, set in Awake.
 */
using UnityEngine;


public class AdmobControllerScript : MonoBehaviour
{
	private int bannerID = 0;

	void Awake()
	{
		DontDestroyOnLoad (transform.gameObject);
	}


}
