/*
 * On start, moves the object to x = newx, keeping its y and z.
 */
using UnityEngine;

public class OverrideX : MonoBehaviour 
{
	public float newx;

	// Use this for initialization
	void Start () 
	{
		Vector3 pos = transform.position;
		
		pos.x = newx;
		
		transform.position = pos;
	}
}
