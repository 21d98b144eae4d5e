/*
 * Emits one burst of emitCount particles from a legacy emitter, if present, then destroys the
 * object once timeToLife seconds have passed.
 */
using UnityEngine;

public class EmitAndDie : MonoBehaviour {

	public int emitCount = 1;
	public float timeToLife = 1f;
	private float dieTime;	
	
	void Start()
	{
		if (null != transform.particleEmitter)
		{
			transform.particleEmitter.Emit(emitCount);	
		}
		dieTime = Time.time + timeToLife;
	}
	
	void Update()
	{
		if ( Time.time > dieTime)
		{
			Destroy(gameObject);
		}
	}
}
