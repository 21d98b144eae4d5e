/*
 * Stand-in for the engine's standard image-effect scripts (written from their callers here): the
 * base class that makes a material from the effect's shader, and the distortion blit.
 */
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;
	private Material m_material;

	protected Material material
	{
		get
		{
			if( null == m_material )
			{
				m_material = new Material( shader );
			}
			return m_material;
		}
	}
}

public static class ImageEffects
{
	// Puts angle, centre and radius into the material and blits the image through it.
	public static void RenderDistortion( Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius )
	{
		material.SetFloat( "_Angle", angle );
		material.SetFloat( "_CenterX", center.x );
		material.SetFloat( "_CenterY", center.y );
		material.SetFloat( "_RadiusX", radius.x );
		material.SetFloat( "_RadiusY", radius.y );
		Graphics.Blit( source, destination, material );
	}
}
