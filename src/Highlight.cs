/*
 * Makes the material's glow strength rise and fall with time, between 0.8 and 1.0.
 */
using UnityEngine;

public class Highlight : MonoBehaviour
{
    public  float   speed = .5f;
 
    void Update()
    {
        renderer.material.SetFloat("_GlowStrength", 0.9f+Mathf.Sin(Time.time * speed) * 0.1f);
    }
}
