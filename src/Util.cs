/*
 * Lane geometry and press-position helpers.
 */
using UnityEngine;

public class Util : MonoBehaviour {
	
	public const float c_laneWidth = 3.0f;
	public const int c_laneCount = 4;
    
	public static float GetLaneX(int lane)
    {
        // Lanes are centred on x = 0: with 4 lanes of width 3, the offset is 1.5, so lanes 0 to 3
        // give -4.5, -1.5, 1.5 and 4.5.
        return (lane - (c_laneCount - 1) / 2.0f) * c_laneWidth;
    }
	
	public static Vector3 GetInput()
	{
		Vector3 pos = Vector3.zero;
		
		// single tap		
	    if (Input.GetMouseButtonDown(0) && Input.touchCount == 0)
	    {
	        pos = Input.mousePosition;
	    }
		
		// multi-touch
		for(int i =0; i < Input.touchCount; ++i)
		{
			Touch t = Input.GetTouch(i);
			if(t.phase == TouchPhase.Began)
			{
				pos = Input.GetTouch(i).position;
			}	
		}
		
		// Zero means no new press this frame; among several new touches the last one wins.
		return pos;
	}
}
