/*
 * Builds the road on wake, then watches the player each frame to decide when the mission ends.
 * Standard pieces are stretched to fill the gaps between special pieces. Each special piece starts
 * at its z in m_specialPieceZdist and its length is read from its tag, and the start of the last
 * standard piece marks the end of the track. A single obstacle is kept ahead of the player and
 * rebuilt once it falls 100 units behind. TrafficManager asks GetObstacleCollision when no car
 * blocks a lane. Vehicles call GetDriveStatus, which also sets the flags that Update reads for the
 * last-drive win rule.
 */
using UnityEngine;

public class TrackManager : MonoBehaviour {
    /// <summary>
    /// Largest lane offset GetDriveStatus hands out, reached at a special piece's centre.
    /// </summary>
    private const float c_maxLaneOffset = 5.0f;
    /// <summary>
    /// Distance from a special piece's centre within which lane 4 gets an offset; beyond it but
    /// still inside the piece, GetDriveStatus returns 1.
    /// </summary>
    private const float c_distToWall = 40.0f;
    
    public GameObject m_stdPiece = null;   
    public GameObject[] m_specialPieces = null;
    /// <summary>
    /// Start z of each special piece, matched by index with m_specialPieces; Awake stops building
    /// if the two lengths differ.
    /// </summary>
    public float[] m_specialPieceZdist = null;    
    

    /// <summary>
    /// Start z of the final standard piece; once the player passes it, Update runs the mission-end
    /// check.
    /// </summary>
    private float m_endOfTrackZ = 0.0f;    
    public float m_obstacleAddDistance = 200.0f;
    public GameObject m_obstaclePrefab = null;
    public MissionControl m_missionControl = null;
    /// <summary>
    /// The one obstacle present at a time, with its Vehicle id set to -1.
    /// </summary>
    private Vehicle m_obstacleFakeVehicle = null;



    private TrafficManager m_trafficManager = null;

    private Vehicle m_playerCar = null;
    /// <summary>
    /// Cleared on every GetDriveStatus call for the player, and set only while the player is
    /// stopped in lane 4 of the last special piece under the last-drive rule.
    /// </summary>
    private bool m_playerIsInDrive = false;
    /// <summary>
    /// Set once an AI car with m_aiTakesLastDrive reaches lane 4 of the last special piece; this
    /// class only ever sets it to true.
    /// </summary>
    private bool m_aiCarIsInDrive = false;
    

	
	// Use this for initialization
	void Awake () 
	{        
        if (m_specialPieces.Length != m_specialPieceZdist.Length)
        {
            Debug.Log("TrackBuilder.cs: m_specialPieces and m_specialPieceZdist ARRAYS ARE INCONSISTENT");
            Debug.Break();
            return;
        }
        m_trafficManager = GetComponent<TrafficManager>();
        // Alternates gap piece and special piece, so each standard piece ends where the next
        // special piece starts.
        for (int i = 0; i < m_specialPieces.Length; i++)
        {		            
            CreateStreetPiece(i);
            CreateSpecialStreetPiece(i);
        }
        // One more standard piece follows the last special piece, and its start z becomes the end
        // of the track.
        m_endOfTrackZ = CreateStreetPiece(m_specialPieces.Length);
        ReCreateObstacle();
    }

    void Update()
    {
        // Stays zero in the frame the player car is first fetched, which keeps the end-of-track
        // check from passing in that frame.
        float currentZpos = 0.0f;

        // check player pos
        if (null == m_playerCar)
        {
            m_playerCar = m_trafficManager.GetPlayerCar();
        }
        else
        {
            Vector3 pos = m_playerCar.transform.position;
            currentZpos = pos.z;
        }
        // check for obstacle pos
        if (null != m_obstacleFakeVehicle)
        {
            // Once the player is 100 units past the obstacle, ReCreateObstacle places a new one
            // further ahead.
            if (currentZpos > (m_obstacleFakeVehicle.transform.position.z + 100.0f))
            {
                ReCreateObstacle();
            }
        }
        
        // check losing on track condition
        if (currentZpos > m_endOfTrackZ)
        {                         
            // Passing the end of track fails a last-drive mission and wins an end-of-track
            // mission. A race is won only if the player is ahead of the target car.
            if (m_missionControl.m_winCriterion == eWinCriterion.lastDrive)
            {
                m_missionControl.EndMission(false, "MISSION_FAIL_EXIT");
            }
            else if (m_missionControl.m_winCriterion == eWinCriterion.endOfTrack)
            {
                m_missionControl.EndMission(true, string.Empty);
            }
            else if (m_missionControl.m_winCriterion == eWinCriterion.raceTarget)
            {
                if (currentZpos > m_trafficManager.GetTargetCar().transform.position.z)
                {
                    m_missionControl.EndMission(true, string.Empty);
                }
                else
                {
                    m_missionControl.EndMission(false, "MISSION_FAIL_RACE");
                }
            }
        }
        else if (m_playerIsInDrive && m_missionControl.m_winCriterion == eWinCriterion.lastDrive)
        {
            // A last-drive mission is won when the player has stopped in the drive and either an
            // AI car has already entered it or there is no target car.
            if (m_aiCarIsInDrive || null == m_trafficManager.GetTargetCar())
            {
                m_missionControl.EndMission(true, string.Empty);
            }
        }        
    }

    /// <summary>
    /// Places the special piece with this index at its configured z, unrotated; no reference to it
    /// is kept.
    /// </summary>
    private void CreateSpecialStreetPiece(int index)
    {                
        Instantiate(m_specialPieces[index], Vector3.forward * m_specialPieceZdist[index], Quaternion.identity);        
    }
    

    /// <summary>
    /// Places the standard piece that leads up to special piece nextSpecialIndex and returns its
    /// start z. It starts where the previous special piece ends, at that piece's z plus the length
    /// parsed from its tag, or at 0 for the first piece.
    /// </summary>
    private float CreateStreetPiece(int nextSpecialIndex)
    {
        float zPos = 0.0f;
        float zScale = 100.0f;
        float centerOffset = 1.0f / 7.0f;

        // When nextSpecialIndex equals the array length, which is the piece after the last
        // special, only the start is computed and zScale stays 100.
        if (m_specialPieceZdist.Length >= nextSpecialIndex)
        {
            if (nextSpecialIndex > 0)
            {
                zPos = m_specialPieceZdist[nextSpecialIndex - 1] + (float)System.Convert.ToDouble(m_specialPieces[nextSpecialIndex - 1].tag);

                if (m_specialPieceZdist.Length > nextSpecialIndex)
                {
                    // The z scale is one seventh of the gap. For example, a previous piece at z
                    // 500 tagged 200 puts this piece at 700, and with the next special piece at
                    // 1400 the z scale is (1400 - 700) / 7 = 100.
                    zScale = (m_specialPieceZdist[nextSpecialIndex] - zPos) * centerOffset;
                }
            }
            else
            {
                zScale = m_specialPieceZdist[0] * centerOffset;
            }
        }

        GameObject go = (GameObject)Instantiate(m_stdPiece, Vector3.forward * zPos, Quaternion.identity);
        go.name = "street_" + nextSpecialIndex;
        go.transform.localScale = new Vector3(1.05f, 1.0f, zScale);

        Vector2 tmpScale = go.renderer.material.mainTextureScale;
        // Vertical texture tiling is set equal to the z scale.
        tmpScale.y = zScale;
        go.renderer.material.mainTextureScale = tmpScale;
        go.isStatic = true;

        return zPos;
    }


    /// <summary>
    /// Replaces the obstacle with a new one further down the road. Its z is the visible distance
    /// (350), plus the old obstacle's z, plus a random amount between 50 + m_obstacleAddDistance
    /// and 350 + m_obstacleAddDistance. With the default 200 and an old obstacle at 1000, the new
    /// one lands between 1600 and 1900; the first one, with no old obstacle, lands between 600 and
    /// 900.
    /// </summary>
    void ReCreateObstacle()
    {
        float oldObstaclePos = 0.0f;
        // destroy old
        if (null != m_obstacleFakeVehicle)
        {
            oldObstaclePos = m_obstacleFakeVehicle.transform.position.z;
            DestroyImmediate(m_obstacleFakeVehicle.gameObject);
        }
        // create new
        float zOffset = m_trafficManager.GetVisibleDistance() + oldObstaclePos + Random.Range(50.0f + m_obstacleAddDistance, m_trafficManager.GetVisibleDistance() + m_obstacleAddDistance);

        GameObject go = (GameObject)Instantiate(m_obstaclePrefab);
        m_obstacleFakeVehicle = go.GetComponent<Vehicle>();
        // Under the last-drive rule the upper bound is 3, so lanes 0 to 2 are used; otherwise it
        // is lanes 0 to 3, because Random.Range's int upper bound is exclusive.
        int laneCount = Util.c_laneCount - (m_missionControl.m_winCriterion == eWinCriterion.lastDrive ? 1 : 0);
        m_obstacleFakeVehicle.SetLane(Random.Range(0, laneCount), true);
        // An id of -1 sets it apart from traffic cars, which TrafficManager numbers from 0.
        m_obstacleFakeVehicle.m_id = -1;
        // The z offset is added to the prefab's own position rather than replacing it.
        m_obstacleFakeVehicle.transform.position += Vector3.forward * zOffset;
    }


    /// <summary>
    /// Returns the obstacle if it blocks the lane inside zPosFrom..zPosTo, else null. Obstacles on
    /// layers 11 to 14 block every lane except lane 4 and the lane numbered layer minus 11; for
    /// example, layer 12 leaves lane 1 open. Obstacles on any other layer block only their own
    /// lane.
    /// </summary>
    public Vehicle GetObstacleCollision(int lane, float zPosFrom, float zPosTo, bool doHorseCollision)
    {
        if (null == m_obstacleFakeVehicle)
        {
            return null;
        }

        float vehicleZ = m_obstacleFakeVehicle.transform.position.z;
        bool bIsCollidingInLane = false;

        if (m_obstacleFakeVehicle.gameObject.layer > 10 && m_obstacleFakeVehicle.gameObject.layer < 15)
        {
            bIsCollidingInLane = ((m_obstacleFakeVehicle.gameObject.layer - 11) != lane && 4 != lane);                 
        }
        else
        {
            bIsCollidingInLane = (m_obstacleFakeVehicle.GetLane() == lane);
        }

        // This outer window reaches 55 units further ahead of the obstacle than its body does, so
        // the horse check can fire before the exact overlap test below passes.
        if (vehicleZ + (m_obstacleFakeVehicle.GetLength() * 0.5f) > zPosFrom && vehicleZ - (55.0f + m_obstacleFakeVehicle.GetLength() * 0.5f) < zPosTo)
        {
            // The horse check runs only when the caller asks for it, the obstacle is still ahead
            // of zPosTo and its layer is 11 to 15; receivers get the lane's x and zPosTo.
            if (doHorseCollision && (vehicleZ - zPosTo) > 0.0f && m_obstacleFakeVehicle.gameObject.layer > 10 && m_obstacleFakeVehicle.gameObject.layer < 16)
            {
                Vector3 tmpVec = new Vector3(Util.GetLaneX(lane), 0.0f, zPosTo);
                m_obstacleFakeVehicle.gameObject.BroadcastMessage("CheckHorseCollision", tmpVec, SendMessageOptions.DontRequireReceiver);
            }

            // A real hit needs a blocked lane and overlap with the obstacle's body, without the
            // 55-unit margin.
            if (bIsCollidingInLane && (vehicleZ + (m_obstacleFakeVehicle.GetLength() * 0.5f)) > zPosFrom && (vehicleZ - m_obstacleFakeVehicle.GetLength() * 0.5f) < zPosTo)
            {
                return m_obstacleFakeVehicle;
            }

        }
        return null;
    }
    

    /// <summary>
    /// Classifies v's z against special pieces on layers 9 and 10, and the first piece that
    /// contains v decides the result. It returns 0 when v is inside no such piece, and 1 when v is
    /// inside one but more than 40 units from its centre. Near the centre it returns 0 outside lane
    /// 4; in lane 4 it returns 2 for layer 9 or 3 for layer 10 and sets laneOffset.
    /// </summary>
    public int GetDriveStatus(Vehicle v, ref float laneOffset)
    {        
        float vehicleZpos = v.transform.position.z;
        laneOffset = 0.0f;
        float distCenter;
        float distDelta;

        if (eVehicleType.player == v.m_carType)
        {
            m_playerIsInDrive = false;
        }

        for (int i = 0; i < m_specialPieces.Length; i++)
        {
            if (9 == m_specialPieces[i].layer ||
                10 == m_specialPieces[i].layer)
            {
                // Half the piece length, parsed from its tag; the centre lies at the piece's start
                // plus this value.
                distCenter = (float)System.Convert.ToDouble(m_specialPieces[i].tag) * 0.5f;
                distDelta = Mathf.Abs(m_specialPieceZdist[i] + distCenter - vehicleZpos);
                // A vehicle counts as inside only when it is at least 4 units from either end. For
                // example, a 200-long piece at z 1000 has its centre at 1100, and a vehicle at
                // 1090 gives a distDelta of 10, which is inside.
                if (distDelta + 4.0f < distCenter)                
                {                    
                    if (distDelta < c_distToWall)
                    {
                        int laneIndex = v.GetLane();
                        if (laneIndex == 4)
                        {
                            // The offset grows linearly toward the centre; at a distDelta of 10 it
                            // is (40 - 10) / 40 * 5 = 3.75, and the clamp keeps it within 0 to 5.
                            laneOffset = Mathf.Clamp((c_distToWall - distDelta) / c_distToWall * c_maxLaneOffset, 0.0f, c_maxLaneOffset);

                            // check end of track                                                                                        
                            if (m_missionControl.m_winCriterion == eWinCriterion.lastDrive && i == (m_specialPieces.Length - 1))
                            {
                                // Only the last special piece counts as the final drive, and the
                                // player must be nearly stopped, below 0.1.
                                if (v.m_carType == eVehicleType.player && v.GetSpeed() < 0.1f)
                                {
                                    m_playerIsInDrive = true;
                                }
                                else if (v.m_aiTakesLastDrive)
                                {                                    
                                    // An AI car taking the drive is capped at speed 30.
                                    v.SetSpeed(Mathf.Clamp(v.GetSpeed(), 0.0f, 30.0f));
                                    m_aiCarIsInDrive = true;
                                }                                
                            }
                            return (9 == m_specialPieces[i].layer) ? 2 : 3;                                                  
                        }
                        return 0;
                    }
                    return 1;
                }                
            }
        }
        return 0;
    }
    

    public float GetEndOfTrack()
    {
        return m_endOfTrackZ;
    }


    public MissionControl GetMissionControl()
    {
        return m_missionControl;
    }

}
