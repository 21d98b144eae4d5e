using UnityEngine;

public class OpenUrlGui : MonoBehaviour
{
	public GameObject			m_btn;
	public string 				m_url;
	private GUILayer			m_guiLayer;

	// Use this for initialization
	void Start ()
	{
		m_guiLayer = Camera.main.GetComponent<GUILayer>();	
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 tpos = transform.position;
		if( tpos.x > -0.5f )
		{
			if(transform.position.x < 0.5f )
			{
				Vector3 pos = Util.GetInput();
				if(Vector3.zero!=pos)
				{
					GUIElement tch = 
						m_guiLayer.HitTest( pos );
			
					if( null != tch && tch.name == m_btn.name )
					{
						Application.OpenURL(m_url);
					}
				} // if
			} // if
		} // if
	}
}
