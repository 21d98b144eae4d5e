/*
 * Blinks two lights in turn, red first, swapping both each time the interval passes.
 */
using UnityEngine;
              
public class LightIndicators : MonoBehaviour
{
    public  Renderer    m_blueLight;
    public  Renderer    m_redLight;
    public  float       m_interval = .5f;

    /// <summary>
    /// Starts at 0, so the first swap happens as soon as Time.time passes 0.
    /// </summary>
    private float       m_nextChange;

    void Start()
    {
        this.m_blueLight.enabled    = false;
        this.m_redLight.enabled     = true;
    }

    void Update()
    {
        if (Time.time > this.m_nextChange)
        {
            this.m_blueLight.enabled    = !this.m_blueLight.enabled;
            this.m_redLight.enabled     = !this.m_redLight.enabled;
            this.m_nextChange           = Time.time + this.m_interval;
        }   
    }
}
