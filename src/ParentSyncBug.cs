using UnityEngine;

public class ParentSyncBug : MonoBehaviour {

	public Vector3 m_parentOffset = Vector3.zero; 

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if( transform.parent )
		{
			transform.position = transform.parent.position + m_parentOffset;
			
			Debug.Break();
		}
		else if( Application.isEditor )
		{
			Debug.Log("no parent bro, cya");
			Destroy(this);
		}
	}
}
