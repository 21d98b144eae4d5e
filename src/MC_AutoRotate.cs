/*
 * Rotates the object each frame by rotation, read as degrees per second about each axis.
 */
using UnityEngine;

public class MC_AutoRotate : MonoBehaviour {

public	Vector3 rotation;
	// Update is called once per frame
	void Update () {
	transform.Rotate(rotation*Time.deltaTime);	
	}
}
