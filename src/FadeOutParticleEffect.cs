/*
 * Fades an object's renderer alpha and light color linearly, can stop its particle emitter early,
 * and destroys the object after a delay. Awake records the light's starting color through Main,
 * then schedules StopNow and DestroyNow by name with Invoke. Update advances a shared timer and
 * subtracts timer divided by fadeSeconds from each starting value.
 */
using UnityEngine;

[System.Serializable]
public class FadeOutParticleEffect : MonoBehaviour {
	public bool emitter;
	public float emitTimeOut = 0.5f;
	public float deleteTimeOut = 1.0f;
	public bool fadeOut = false;
	public float fadeSeconds;
	public bool detachChildren = false;
	public bool onlyFadeIfNoParent = false;

	public float timer;
	public float originalAlpha;
	public float originalR;
	public float originalG;
	public float originalB;

	public virtual void Awake() {
		Main();
		if(emitter) {
			Invoke("StopNow", emitTimeOut);
		}
		Invoke("DestroyNow", deleteTimeOut);
	}


	public virtual void StopNow() {
		particleEmitter.emit = false;
	}

	public virtual void DestroyNow() {
		if(detachChildren) {
			// Detaching first keeps the children alive when this object is destroyed.
			transform.DetachChildren();
		}
		DestroyObject(gameObject);
	}

	public virtual void Update() {
		timer += Time.deltaTime;

		if(fadeOut && !onlyFadeIfNoParent) {
			if(renderer) {
				// With originalAlpha 1 and fadeSeconds 2, alpha is 0.5 after one second and 0
				// after two; originalAlpha is the field's set value, not read from the material.
				float alpha = originalAlpha - (timer / fadeSeconds);
				Color color = renderer.material.color;
				color.a = alpha;
				renderer.material.color = color;
			}
			if(light) {
				float colorR = originalR - (timer / fadeSeconds);
				Color colorLight = light.color;
				colorLight.r = colorR;
				light.color = colorLight;

				float colorG = originalG - (timer / fadeSeconds);
				colorLight = light.color;
				colorLight.g = colorG;
				light.color = colorLight;

				float colorB = originalB - (timer / fadeSeconds);
				colorLight = light.color;
				colorLight.b = colorB;
				light.color = colorLight;
			}
		}
		// The timer counts from Awake regardless of parent, so a late-detached object jumps to its
		// elapsed fade point.
		if(fadeOut && !transform.parent && onlyFadeIfNoParent){
			if(renderer){
				float alpha = originalAlpha - (timer / fadeSeconds);
				Color color = renderer.material.color;
				color.a = alpha;
				renderer.material.color = color;
			}
			if(light){
				float colorR = originalR - (timer / fadeSeconds);
				Color colorLight = light.color;
				colorLight.r = colorR;
				light.color = colorLight;

				float colorG = originalG - (timer / fadeSeconds);
				colorLight = light.color;
				colorLight.g = colorG;
				light.color = colorLight;

				float colorB = originalB - (timer / fadeSeconds);
				colorLight = light.color;
				colorLight.b = colorB;
				light.color = colorLight;
			}
		}
	}

	public virtual void Main() {
		if(light) {
			originalR = light.color.r;
			originalG = light.color.g;
			originalB = light.color.b;
		}
	}
}
