/*
 * Logs the center of this object's renderer bounds once at startup.
 */
using UnityEngine;

public class LaborScript : MonoBehaviour 
{
	void Start () 
	{
		Debug.Log(renderer.bounds.center);

	}
	
	void Update () 
	{
	
	}
}
