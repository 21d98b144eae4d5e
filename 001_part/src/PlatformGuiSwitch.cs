using UnityEngine;

public class PlatformGuiSwitch : MonoBehaviour
{
	public GameObject[]			m_iosOnlyElements;
	public GameObject[]			m_androidOnlyElements;

	void Start()
	{
		DeactivateElements(m_iosOnlyElements);	
	}
	
	private void DeactivateElements(GameObject[] e)
	{
		foreach (GameObject go in e)
		{
			go.SetActive(false);	
		}
	}
}
