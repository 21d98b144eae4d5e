using UnityEngine;

// Re scales the GUI texture on low resolutions.
// As Screen.dpi works fine on devices and doesn't on PC's, we needed something custom
public class ShrinkGuiTexOnLowRes : MonoBehaviour 
{
	void Start () 
	{
		if(Screen.width < 640 && null != this.guiTexture)
		{
			Rect r = this.guiTexture.pixelInset;
			r.x *= 0.5f;
			r.y *= 0.5f;
			r.width *= 0.5f;
			r.height *= 0.5f;
			this.guiTexture.pixelInset = r;
		}
	}
}
