/*
 * Before the camera renders, copies the assigned texture into the active render target as its
 * background.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Static Background")]
public class StaticBackground : MonoBehaviour {
	public Texture2D background = null;



	void OnPreRender ()
	{
		if (background != null) {
			Graphics.Blit(background, RenderTexture.active);
		}
	}
}
