/*
 * Cycles the colour of an attached GUIText or GUITexture around the hue wheel: red to magenta,
 * blue, cyan, green, yellow and back to red.
 */
using UnityEngine;

public class ColorAnim : MonoBehaviour
{
	public float m_speed = 0.3f;
	
	private float m_progress = 0;
	private Color m_color = Color.white;
	private void Update()
	{
		// Each branch covers about a sixth of m_progress and ramps one channel. At 0.25, r = 1 -
		// 0.083/0.167, about 0.5, with b at 1, giving purple.
		if (m_progress < 0.167f)
		{
			m_color.r = 1.0f;
			m_color.g = 0.0f;
			m_color.b = m_progress / 0.167f;
		}
		else if (m_progress < 0.33f)
		{
			m_color.r = 1.0f - (m_progress - 0.167f)/0.167f;
			m_color.g = 0.0f;
			m_color.b = 1.0f;
		}
		else if (m_progress < 0.5f)
		{
			m_color.r = 0.0f;
			m_color.g = (m_progress - 0.33f)/0.167f;
			m_color.b = 1.0f;	
		}
		else if (m_progress < 0.67)
		{
			m_color.r = 0.0f;
			m_color.g = 1.0f;
			m_color.b = 1.0f - (m_progress - 0.5f)/0.167f;
		}
		else if (m_progress < 0.83)
		{
			m_color.r = (m_progress - 0.67f)/0.167f;
			m_color.g = 1.0f;
			m_color.b = 0.0f;
		}
		else
		{
			m_color.r = 1.0f;
			m_color.g = 1.0f - (m_progress - 0.83f)/0.167f;
			m_color.b = 0.0f;
		}
		
        if (null != guiText)
        {
            guiText.material.color = m_color;
        }
        if (null != guiTexture)
        {
            guiTexture.color = m_color;
        }

		// At the default speed of 0.3 a full cycle takes about 3.3 seconds. Subtracting 1 wraps
		// progress but keeps the overshoot.
		m_progress += Time.deltaTime * m_speed;
		
		if (m_progress > 1.0f)
		{
			m_progress--;	
		}
	}
}
