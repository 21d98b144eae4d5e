using UnityEngine;

// Contains global variables
public class Global : MonoBehaviour
{	
	// Is the full version
	public static bool isFullVersion = false;
	
	// True when adverts where initialized
	public static bool isAdInited = false;
}
