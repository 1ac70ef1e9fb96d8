using UnityEngine;

public class PlayerMenuRotation : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.touchCount > 0)
        {
            // Turns about the y axis by the first touch's horizontal drag, one degree per pixel.
            transform.Rotate(0, Input.GetTouch(0).deltaPosition.x, 0);
        }
	}
}
