/*
 * Draws a Start Again button near the top-left corner that reloads the first scene in the build.
 */
using UnityEngine;

public class StartOver : MonoBehaviour
{
	void OnGUI()
	{
		if(GUI.Button(new Rect(10,10,100,30) , "Start Again"))
		{
			Application.LoadLevel(0);
		}
	}
}
