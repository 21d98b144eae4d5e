/*
 * Chases m_target after all other movement each frame. It eases the camera toward a fixed offset
 * and widens the field of view from 50 up to 60 degrees as the gap grows.
 */
using UnityEngine;

public class FollowCam : MonoBehaviour {
	
	private const float c_minFov = 50.0f;
	public Transform m_target;	
	public Vector3 m_Offset = new Vector3(0, 16.0f, -15.0f);
	public float m_smoothMovement = 0.9f;
	public float m_smoothFovMovement = 0.3f;
	
	private void Start()
	{
		Camera.main.fieldOfView = c_minFov;
	}
	
	// Update is called once per frame
	private void LateUpdate () {
		if (null != m_target)
		{
			Vector3 pos = GetNewPosition() - transform.position;
			if(pos.sqrMagnitude != 0)
			{
				// At the default 0.9, each frame closes 90 percent of the gap.
				transform.position += pos*m_smoothMovement;
			}
			// The gap is measured before the move, divided by frame time and 66, then clamped. A
			// gap of 0.55 at 1/60 s gives 33, half of 66, so 55 degrees.
			float newFov = c_minFov + 10.0f * Mathf.Clamp01(pos.magnitude/Time.deltaTime/66.0f);			
			Camera.main.fieldOfView += (newFov - Camera.main.fieldOfView)*m_smoothFovMovement;
		}
	}
	
	Vector3 GetNewPosition()
	{
		if (null != m_target)
		{
			// Subtracting the target's x pins the camera's x to the offset, so the camera follows
			// only height and depth.
			return m_target.position + m_Offset - Vector3.right*m_target.position.x;
		}
		return Vector3.zero;
	}
}
