// Small working replacement for AutoCam, the camera rig of Unity's standard assets: while enabled,
// the camera follows the object tagged Player along x, keeping its starting offset.
using UnityEngine;

public class AutoCam : MonoBehaviour
{
	private Transform target;
	private float offset;

	private void Start()
	{
		target = GameObject.FindGameObjectWithTag("Player").transform;
		offset = transform.position.x - target.position.x;
	}

	private void Update()
	{
		if (target)
			transform.position = new Vector3(target.position.x + offset, transform.position.y, transform.position.z);
	}
}
