/*
 * Opens m_url when this object's collider receives a mouse click.
 */
using UnityEngine;

public class OpenUrlOnClick : MonoBehaviour
{
	public string			m_url = string.Empty;
	
	void OnMouseDown()
	{
		Application.OpenURL(m_url);
	}
}
