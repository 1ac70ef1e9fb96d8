using UnityEngine;

// Enum of the input commands for mapping
public enum Keys 
{
	/// <summary>
	/// Values follow declaration order, from up at 0 to special at 5.
	/// </summary>
	up, 
	down, 
	left, 
	right, 
	jump,
    special
}
