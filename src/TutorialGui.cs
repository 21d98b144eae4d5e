/*
 * Shows a tutorial screen whose play button appears only after a countdown. A tap on the button
 * then destroys this object, adds a loading prefab and loads scene 1. At start it removes the
 * DragGui object and the guiContainer object and hides the button and its text.
 */
using UnityEngine;

public class TutorialGui : MonoBehaviour
{
    public  GameObject m_loadingPrefab;
    public  GameObject m_playBtn;
    public  GameObject m_playTxt;
    public  GameObject m_carSelectPrefab;
    private UnityEngine.GUILayer m_guiLayer;
    public  float m_timeLeftToProceed = 8f;

    void Start()
    {
        this.m_guiLayer = Camera.main.GetComponent<UnityEngine.GUILayer>();
        DragGui lDragGui = (DragGui)FindObjectOfType(typeof(DragGui));
        Destroy(lDragGui.gameObject);
        Destroy(GameObject.Find("guiContainer"));
        this.m_playBtn.guiTexture.enabled = false;
        this.m_playTxt.guiText.enabled = false;
    }
    // Update is called once per frame
    void Update()
    {
        // Counts down in scaled time; until it goes below zero, input is ignored and the button
        // stays hidden.
        this.m_timeLeftToProceed -= Time.deltaTime;

        if (this.m_timeLeftToProceed < 0)
        {
            Vector3 lInputPos = Util.GetInput();

            if (Vector3.zero != lInputPos)
            {
                GUIElement lHitElement = this.m_guiLayer.HitTest(lInputPos);

                if (null != lHitElement)
                {
                    // The hit element is matched to the play button by position, so any element at
                    // the same position would count as the button.
                    if (lHitElement.transform.position == this.m_playBtn.transform.position)
                    {
                        Destroy(this.gameObject);
                        Instantiate(this.m_loadingPrefab);
                        Application.LoadLevel(1);
                    }
                }
            }
            // Once the countdown is over, the button and its text are enabled again on every
            // frame.
            this.m_playBtn.guiTexture.enabled = true;
            this.m_playTxt.guiText.enabled = true;
        }
    }
}
