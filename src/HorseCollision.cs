/*
 * Checks a given car position against a set of objects. When the position falls inside a narrow
 * box around a visible object, it hides that object, spawns particles and plays a sound. If the
 * player's car is within three car lengths of that position, the player also gets 5 points.
 */
using UnityEngine;

public class HorseCollision : MonoBehaviour
{
    public    GameObject   m_particles;
    public    GameObject[] m_objects;
    private   GameGui      m_gameGui;
    private   TrafficManager m_trafficManager;

    void Start()
    {
        this.m_gameGui = (GameGui)FindObjectOfType(typeof(GameGui));
        this.m_trafficManager = (TrafficManager)FindObjectOfType(typeof(TrafficManager));
    }

    private void CheckHorseCollision(Vector3 carPos)
    {
        for (int i = 0; i < this.m_objects.Length; ++i)
        {
            Vector3 ourPos = this.m_objects[i].transform.position;

            // The box reaches 0.5 units to each side in x and 2.7 units in z; y is not checked.
            if (carPos.x > ourPos.x - 0.5f &&
                carPos.x < ourPos.x + 0.5f &&
                carPos.z > ourPos.z - 2.7f &&
                carPos.z < ourPos.z + 2.7f)
            {
                // A hidden object counts as already hit, so it triggers nothing more; either way,
                // the loop stops at the first box that matches.
                if (this.m_objects[i].transform.renderer.enabled)
                {
                    this.m_objects[i].transform.renderer.enabled = false;
                    Instantiate(this.m_particles, ourPos, Quaternion.identity);
                    this.audio.Play();



                    Vehicle playerCar = this.m_trafficManager.GetPlayerCar();
                    // Comparing squared distances avoids a square root: a car length of 2 gives a
                    // radius of 6, so the check is against 36.
                    float   nearby = null != playerCar ? playerCar.GetLength() * 3 : 0f;

                    if (null != playerCar)
                    {
                        if((playerCar.transform.position - carPos).sqrMagnitude < nearby * nearby)
                            this.m_gameGui.ChangeScoreBy(5, playerCar.transform.position + Vector3.up, false);
                    }
                }
                break;
            }
        }
    }
        
}
