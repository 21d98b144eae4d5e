/*
 * At start, deactivates the objects meant for the other platform: the Android list on iOS, and the
 * iOS list on every other platform, including the editor.
 */
using UnityEngine;

public class PlatformGuiSwitch : MonoBehaviour
{
	public GameObject[]			m_iosOnlyElements;
	public GameObject[]			m_androidOnlyElements;

	void Start()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			DeactivateElements(m_androidOnlyElements);
		}
		else
		{
			DeactivateElements(m_iosOnlyElements);
		}
	}
	
	private void DeactivateElements(GameObject[] e)
	{
		foreach (GameObject go in e)
		{
			go.SetActive(false);	
		}
	}
}
