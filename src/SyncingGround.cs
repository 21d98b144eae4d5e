/*
 * Moves this ground object 200 units forward whenever the player car passes its z. This lets a
 * finite ground keep pace with the player.
 */
using UnityEngine;

public class SyncingGround : MonoBehaviour {
	public TrafficManager m_trafficManager = null;



	// Use this for initialization
	void Start () 
	{		
	}
		
	void Update() 
	{
        if (null != m_trafficManager.GetPlayerCar())
        {
            Vector3 playerCarPos = m_trafficManager.GetPlayerCar().transform.position;
            if (playerCarPos.z > transform.position.z)
            {
                transform.position += Vector3.forward * 200.0f;
            }
        }
	}	
		
}
