/*
 * Turns mouse drags into four direction flags that the getters expose as brake, shoot, left and
 * right. A drag counts once its squared length exceeds the screen height in pixels; its direction
 * then sets flags, which stay set until the button is released.
 */
using UnityEngine;

public class WipeInput : MonoBehaviour 
{
	Vector3 m_startMousePos = new Vector3();
	bool m_up = false;
	bool m_down = false;
	bool m_left = false;
	bool m_right = false;

	public bool GetBrake() { return m_down; }
	public bool GetShoot() { return m_up; }
	public bool GetLeft() { return m_left; }
	public bool GetRight() { return m_right; }
	
	void Update() 
	{
		if( Input.GetMouseButtonDown( 0 ) )
		{
			m_startMousePos = Input.mousePosition;
		}

		if( Input.GetMouseButton( 0 ) &&
		    ( Input.mousePosition - m_startMousePos ).sqrMagnitude > Screen.height )
		{
			// Capture the relative direction of the wipe
			float wipe = Vector3.Dot( Vector3.up, ( Input.mousePosition - m_startMousePos ).normalized );

			// Wipes off the vertical
			if( wipe >= -0.8f && wipe <= 0.8f )
			{
				// When the drag's cosine to vertical lies between 0.5 and 0.8 in magnitude, both a
				// horizontal and an up or down flag get set.
				if( Input.mousePosition.x < m_startMousePos.x )
				{
					m_left = true;
					m_right = false;
				}
				else
				{
					m_left = false;
					m_right = true;
				}
			}

			// Strong up/down wipe
			if( wipe < -0.5f )
			{
				m_up = false;
				m_down = true;
			}
			else if( wipe > 0.5f )
			{
				m_up = true;
				m_down = false;
			}
		}

		if( Input.GetMouseButtonUp( 0 ) )
		{
			m_left = false;
			m_right = false;
			m_up = false;
			m_down = false;
		}
	}
}
