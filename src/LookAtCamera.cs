/*
 * Turns this object to face the main camera after each frame's updates.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour {

	void LateUpdate () 
	{
		transform.LookAt(Camera.main.transform);
	}
}
