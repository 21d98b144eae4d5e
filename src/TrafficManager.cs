/*
 * Spawns and recycles every car around the player and answers lane collision queries. m_vehicles
 * holds the player at index 0, then the target car at 1 when a target prefab is set, then the
 * police cars, then civilian cars; m_specialCarCount marks where recycling starts. Init spaces all
 * cars along the road once, either from Start or from outside when a CarSelectGUI exists. Each
 * frame after that, civilian cars that stray too far behind or ahead are shifted and
 * re-randomized, and one wrecked police car at most is brought back behind the player.
 * GetCollision finds the nearest car in a lane window and otherwise falls back to TrackManager's
 * obstacle.
 */
using UnityEngine;

public class TrafficManager : MonoBehaviour {
    /// <summary>
    /// Civilian cars more than this far behind the player are moved ahead.
    /// </summary>
    private const float c_behindLimit = 50.0f;
    /// <summary>
    /// Span over which Init spreads the cars, and the distance ahead of the player past which
    /// civilian cars are moved back.
    /// </summary>
    private const float c_frontLimit = 300.0f;
    /// <summary>
    /// First spawn offset, the amount taken off the recycle shift, and the window length below
    /// which a collision query also runs the horse check.
    /// </summary>
    private const float c_bufferDistance = 10.0f;
    /// <summary>
    /// A query window ending more than this far behind the player returns no collision.
    /// </summary>
    private const float c_visibleLimit = 20.0f;    
    
    /// <summary>
    /// When set, wrecked civilian cars are moved just beyond the front limit and reset.
    /// </summary>
    public bool m_noAIcorpses = false;    
    public bool m_copsFollowTargetInsteadPlayer = false;

    public GameObject m_playerCarPrefab = null;
    public GameObject m_policeCarPrefab = null;
    public GameObject m_aiCarPrefab = null;
    public GameObject m_targetCarPrefab = null;
    

    /// <summary>
    /// Set as the civilian count; Start adds the special cars to it, so it becomes the total array
    /// size.
    /// </summary>
    public int m_aiCarCount = 20;
    public int m_policeCarCount = 2;
    public int m_aiKeepsRightPercentage = 50;
    public int m_aiIsBlinkingPercentage = 50;
    private Vehicle[] m_vehicles = null;
    private TrackManager m_trackManager = null;
    
    private int m_specialCarCount = 0;
    

    private bool m_isInited = false;



	void Start () 
	{
        m_trackManager = GetComponent<TrackManager>();
        // Counts the player and police plus an optional target; 2 police and a target give 4,
        // which grows the default 20 civilians to 24 cars.
        m_specialCarCount = m_policeCarCount + 1 + (null != m_targetCarPrefab ? 1 : 0);
        m_aiCarCount += m_specialCarCount;
        m_vehicles = new Vehicle[m_aiCarCount];
   
        // dont populate in CarSelect mode, first init needs to be executed
        CarSelectGUI carSelectGUI = (CarSelectGUI)FindObjectOfType(typeof(CarSelectGUI));
        // With a CarSelectGUI present, no cars are spawned here; they appear only when Init is
        // called later.
        if (null == carSelectGUI)
        {
            Init();
        }        
	}

    // called from outside
    public void Init()
    {
        // This guard makes Init run once, and later calls do nothing.
        if (m_isInited)
        {
            return;
        }

        m_isInited = true;
        GameObject aiCarParent = new GameObject();
        aiCarParent.name = "AICars";

        float curOffset = c_bufferDistance;
        // Average gap between cars, for example 300 / 24 = 12.5.
        float dist = c_frontLimit / m_aiCarCount;
        
        bool bSkipOffsetNextCar = false;
        for (int i = 0; i < m_aiCarCount; i++)
        {
            bSkipOffsetNextCar = InstantiateCar(i, curOffset, aiCarParent);

            float tmpDist = dist;
            // A police car spawns behind the origin, so the next car reuses the same forward
            // offset instead of advancing it.
            if (bSkipOffsetNextCar)
            {
                tmpDist = 0.0f;
            }
            else if (1 < i)
            {
                // Gaps after the first two cars stay full, and later gaps shrink to 50 to 100
                // percent of the average.
                tmpDist *= Random.Range(0.5f, 1.0f);
            }
            curOffset += tmpDist;
        }
    }

    void Update()
    {
        if (m_isInited)
        {
            KeepCarsOnscreen();
        }
    }

    /// <summary>
    /// Creates car i at z curOffset and returns true for a police car. The role follows the index:
    /// 0 is the player, 1 is the target when a target prefab is set, the next m_policeCarCount
    /// indices are police and the rest are civilian.
    /// </summary>
    private bool InstantiateCar(int i, float curOffset, GameObject aiCarParent)
    {            
        bool bIsMainCar = (0 == i);
        bool bIsTargetCar = (i == 1 && null != m_targetCarPrefab);
        // Police indices start after the player and target; with a target and 2 police, only
        // indices 2 and 3 satisfy m_policeCarCount > i - 2.
        bool bIsPoliceCar = (false == bIsMainCar && false == bIsTargetCar &&
                             m_policeCarCount > i - (1 + ((null != m_targetCarPrefab) ? 1 : 0)));
        int lane = Random.Range(0, Util.c_laneCount);

        GameObject prefab = m_aiCarPrefab;
        if (bIsMainCar)
        {
            prefab = m_playerCarPrefab;
        }
        else if (bIsTargetCar)
        {
            prefab = m_targetCarPrefab;
        }
        else if (bIsPoliceCar)
        {
            prefab = m_policeCarPrefab;
            // Police go behind the origin at twice their offset, so an offset of 40 becomes -80,
            // plus (i - 1) buffer distances, so that police cars spawned at one offset don't overlap.
            curOffset = curOffset * -2.0f - (i - 1) * c_bufferDistance;
        }

        GameObject go = (GameObject)Instantiate(prefab, new Vector3(0, 0.1f, curOffset), Quaternion.identity);
        m_vehicles[i] = go.GetComponent<Vehicle>();

        if (bIsMainCar)
        {
            go.name = "Player_Car";
            FollowCam followCam = Camera.main.GetComponent<FollowCam>();
            followCam.m_target = go.transform;
            m_vehicles[i].SetSpeed(m_vehicles[i].m_aiTargetSpeed);
            // The player starts in lane 3 and the target in lane 0, overriding the random lane;
            // police and civilians keep the random one.
            lane = 3;
        }
        else if (bIsTargetCar)
        {
            go.name = "Target_Car";            
            m_vehicles[i].SetSpeed(m_vehicles[i].m_aiTargetSpeed);
            lane = 0;
        }
        else if (bIsPoliceCar)
        {
            bool bCopsFollowTarget = ((null != m_targetCarPrefab) && m_copsFollowTargetInsteadPlayer);
            go.name = "Police_Car";
            m_vehicles[i].SetSpeed(m_vehicles[i].m_aiTargetSpeed);            
			// Police chase the player unless a target exists and m_copsFollowTargetInsteadPlayer
			// is set. Chasing the target relies on index 1 being created before any police car.
			m_vehicles[i].m_aiCarToChase = (!bCopsFollowTarget) ? m_vehicles[0] : m_vehicles[1];
        }
        else
        {
            go.name = "AICar_" + i.ToString();
            go.transform.parent = aiCarParent.transform;
            InitAiCar(i);            
        }
        
        m_vehicles[i].m_id = i;
        m_vehicles[i].SetLane(lane, true);
        return bIsPoliceCar;
    }
    

    /// <summary>
    /// Resets a new or recycled car and restores its health by a large amount. A civilian gets a
    /// target speed within 10 percent of its current one and new keep-right and blinking choices. A
    /// police car takes the player's current speed.
    /// </summary>
    void InitAiCar(int i)
    {        
        m_vehicles[i].ChangeHealthBy(100000.0f);
        if (m_vehicles[i].m_carType == eVehicleType.ai)
        {                        
            m_vehicles[i].m_aiTargetSpeed = Random.Range(m_vehicles[i].m_aiTargetSpeed * 0.9f, m_vehicles[i].m_aiTargetSpeed * 1.1f);
            m_vehicles[i].SetSpeed(m_vehicles[i].m_aiTargetSpeed);
            m_vehicles[i].m_aiKeepsRight = Random.Range(0, 100) < m_aiKeepsRightPercentage;
            m_vehicles[i].m_aiIsBlinking = Random.Range(0, 100) < m_aiIsBlinkingPercentage;
        }
        else if (m_vehicles[i].m_carType == eVehicleType.aiPolice)
        {
            m_vehicles[i].SetSpeed(m_vehicles[0].GetSpeed());
        }
    }


    private void KeepCarsOnscreen()
    {
        float playerPos = m_vehicles[0].transform.position.z;        
				
        // Only indices past the special cars are recycled.
        for (int i = m_specialCarCount; i < m_vehicles.Length; i++)
        {
            if (m_vehicles[i].transform.position.z < (playerPos - c_behindLimit))
            {                
                // The car moves 340 units ahead, the visible distance of 350 minus the buffer of
                // 10, so a car at player - 60 lands at player + 280, inside the 300 front limit.
                m_vehicles[i].transform.position += Vector3.forward * (GetVisibleDistance() - c_bufferDistance);
                InitAiCar(i);
            }
            else if (m_vehicles[i].transform.position.z > (playerPos + c_frontLimit))
            {                
                // A car past the front limit moves back by the same 340, so a car at player + 310
                // lands at player - 30.
                m_vehicles[i].transform.position -= Vector3.forward * (GetVisibleDistance() - c_bufferDistance);
                InitAiCar(i);
            }
            else if (m_noAIcorpses && m_vehicles[i].GetHealth() == 0.0f)
            {
                Vector3 tmpPos = m_vehicles[i].transform.position;
                // A wreck is parked 6 units beyond the front limit, where the front-limit branch
                // can recycle it.
                tmpPos.z = playerPos + c_frontLimit + 6.0f;
                m_vehicles[i].transform.position = tmpPos;
                InitAiCar(i);
            }
        }

        // Police start at index 2 when a target car exists, otherwise at index 1.
        int policeOffset = (null != m_targetCarPrefab) ? 2 : 1;
        for (int i = policeOffset; i < policeOffset + m_policeCarCount; i++)
        {
            if (m_vehicles[i].GetHealth() == 0.0f)
            {
                Vector3 tmpPos = m_vehicles[i].transform.position;
                // A wrecked police car is placed 60 units plus (i - 1) car lengths behind the
                // player; the break revives at most one police car per frame.
                tmpPos.z = playerPos - (60.0f + (i - 1) * m_vehicles[i].GetLength());
                m_vehicles[i].transform.position = tmpPos;
                InitAiCar(i);
                break;
            }            
        }
    }    
    

    public Vehicle GetPlayerCar()
    {
        if (m_vehicles.Length <= 0)
        {
            return null;
        }
        return m_vehicles[0];
    }


    public Vehicle GetTargetCar()
    {
        // Returns null without a target prefab, since index 1 then holds a police or civilian car.
        if (m_vehicles.Length <= 1 || null == m_targetCarPrefab)
        {
            return null;
        }
        return m_vehicles[1];
    }


    /// <summary>
    /// Fixed at 350 units; it sets the recycle shift here and the obstacle spacing in TrackManager.
    /// </summary>
    public float GetVisibleDistance()
    {
        return 350.0f;
    }

    /// <summary>
    /// Returns the car in the lane whose body overlaps zPosFrom..zPosTo and whose centre is closest
    /// to zPosFrom, skipping the car with ignoreId. If no car matches, the obstacle is checked
    /// instead, with the horse check enabled only for windows shorter than 10 units.
    /// </summary>
    public Vehicle GetCollision(int ignoreId, int lane, float zPosFrom, float zPosTo)
    {        
        if (null != m_vehicles[0])
        {
            // A window ending more than 20 units behind the player is ignored entirely, including
            // the obstacle.
            if (zPosTo < (m_vehicles[0].transform.position.z - c_visibleLimit))
            {                
                return null;
            }
        }

        float diff = 99999.9f;
        float curDiff = 0.0f;
        Vehicle curColVehicle = null;

        for (int i = 0; i < m_vehicles.Length; i++)
        {
            if (null != m_vehicles[i] &&
                m_vehicles[i].GetLane() == lane && 
                m_vehicles[i].m_id != ignoreId)
            {                                
                if ((m_vehicles[i].transform.position.z + m_vehicles[i].GetHalfLength()) > zPosFrom)
                {                    
                    if ((m_vehicles[i].transform.position.z - m_vehicles[i].GetHalfLength()) < zPosTo)
                    {
                        curDiff = Mathf.Abs(m_vehicles[i].transform.position.z - zPosFrom);
                        if (curDiff < diff)
                        {
                            diff = curDiff;
                            curColVehicle = m_vehicles[i];                            
                        }
                    }
                }
            }
        }
        if (null == curColVehicle)
        {
            return m_trackManager.GetObstacleCollision(lane, zPosFrom, zPosTo, (Mathf.Abs(zPosTo - zPosFrom) < c_bufferDistance));
        }        
		return curColVehicle;      
    }
    

    public TrackManager GetTrackManager()
    {
        return m_trackManager;
    }  

}
