/*
 * Switches each listed object on or off at random, with even odds, at start.
 */
using UnityEngine;

public class RandomDeactivation : MonoBehaviour
{
	public GameObject[] m_objs = null;




	// Use this for initialization
	void Start () 
	{
		for(int i = 0; i < m_objs.Length; i++)
		{
			m_objs[i].SetActive(Random.Range(0,2) == 1);	
		}
	}

}
