/*
 * Adds CPU load by evaluating Mathf.Sin amount times every frame, one million by default.
 */
using UnityEngine;

public class FPSDROP : MonoBehaviour
{
	public int amount = 1000000;
	void Update()
	{
		for (int n = 0; n < amount; n++)
		{
			Mathf.Sin(Mathf.PI);
		}
	}
}
