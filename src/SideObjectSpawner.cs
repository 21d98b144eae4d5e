/*
 * Scatters roadside props along the track once at start, from 16 units out to 100 units past the
 * end of track that TrackManager reports. Each spot gets a random prop, a random side and a random
 * distance of 12 to 20 units from the road centre. Spots on the positive side that fall within a
 * special piece's stretch are skipped.
 */
using UnityEngine;

[System.Serializable]
public class SideObject
{
    public GameObject obj = null;
    public bool rotate = true;
}

public class SideObjectSpawner : MonoBehaviour {
    public TrackManager m_trackMan = null;
    public SideObject[] m_sideObjects = null;
    private float m_interval = 20.0f;	



	// Use this for initialization
	void Start ()
    {
        float endZ = m_trackMan.GetEndOfTrack() + 100.0f;
        // The 20-unit interval is scaled by 0.5 to 1.5 at each step, so the spacing varies between
        // 10 and 30 units.
        for (float zPos = 16.0f; zPos < endZ; zPos += m_interval * Random.Range(0.5f, 1.5f))
        {
            int objectIndex = Random.Range(0, m_sideObjects.Length);
            float offsetDirection = (Random.Range(0, 2) != 1 ? -1.0f : 1.0f);
            if (offsetDirection > 0.0f && IsColliding(zPos))
            {
                continue;
            }
            Quaternion rotation = Quaternion.identity;
            if (m_sideObjects[objectIndex].rotate)
            {
                rotation = Quaternion.Euler(0.0f, Random.Range(0.0f, 359.0f), 0.0f);
            }
            float lateralOffset = Random.Range(12.0f, 20.0f);
            GameObject go = (GameObject)Object.Instantiate(m_sideObjects[objectIndex].obj, new Vector3(lateralOffset * offsetDirection, 0.05f, zPos), rotation);
            go.transform.parent = transform;
        }
    }

    private bool IsColliding(float dist)
    {
        for (int i = 0; i < m_trackMan.m_specialPieceZdist.Length; i++)
        {
            // Each special piece blocks the 200 units after its start z.
            if (dist > m_trackMan.m_specialPieceZdist[i] && dist < (m_trackMan.m_specialPieceZdist[i] + 200.0f))
            {
                return true;
            }
        }
        return false;
    }
}
