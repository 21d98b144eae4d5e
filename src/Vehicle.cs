/*
 * Drives one lane-based vehicle: it spawns a car model and helper objects, then each frame turns
 * player buttons, AI rules or police chase rules into a throttle value (negative to brake) that an
 * easing curve turns into forward speed along z. Lane changes run as an animation in
 * ProcessAnimation; m_curLane switches to the new lane only when the car is halfway across, so
 * TrafficManager's GetCollision queries see the car in its old lane until then. Collisions,
 * track-edge hits, shots and refuelling all go through ChangeHealthBy, which handles death
 * effects, scoring and ending the mission. Awake takes a health snapshot before Start, and Start
 * raises it again for the tank.
 */
using UnityEngine;

public class Vehicle : MonoBehaviour 
{
	
	private enum eVehicleAnimation
	{
		none,
		laneChange,
		explode
	}
	
	
	/// <summary>
	/// Passed to every GetCollision query as the asking car's id; in kill-target and race-target
	/// missions, an AI car with id 1 also paces itself against the player.
	/// </summary>
	public int m_id;
	
	/// <summary>
	/// Obstacle vehicles never move in Update, and ChangeHealthBy ignores them.
	/// </summary>
	public eVehicleType m_carType = eVehicleType.ai;
	public bool m_createsSkidmarks;

	/// <summary>
	/// AI gives full throttle below this speed and coasts above it.
	/// </summary>
	public float m_aiTargetSpeed = 30;
	public bool m_aiKeepsRight = true;
	public bool m_aiIsBlinking = true;
	public bool m_aiTakesLastDrive = false;
	/// <summary>
	/// Base AI look-ahead. InstantiateCar adds half the car length, and each frame it is scaled
	/// between 30% and 100% by the speed ratio.
	/// </summary>
	public float m_aiCheckDistance = 50;
	public Vehicle m_aiCarToChase;
	/// <summary>
	/// Peak roll in degrees during an AI lane change; m_laneChangeRot plays the same role for the
	/// player.
	/// </summary>
	public float m_aiLaneChangeRot = 6;
	/// <summary>
	/// Minimum seconds between two AI or police lane changes.
	/// </summary>
	public float m_aiLaneChangePause = 3;

	/// <summary>
	/// The ratio m_curSpeed / m_maxSpeed drives the acceleration curve, AI look-ahead, fuel use and
	/// engine pitch.
	/// </summary>
	public float m_maxSpeed = 45;
	public float m_acceleration = 5;
	public float m_deacceleration = 20;
	public float m_health = 100;
	public float m_laneChangeRot = 10;
	
	/// <summary>
	/// Throttle below this value, such as -1 from the brake button, lays skid marks; the -0.1
	/// coasting drag never does.
	/// </summary>
	public float m_skidMarkBrakeValue = -0.5f;
	
	public float m_hpBarOffset = 2.5f;
	
	public GUIText m_debugOut;
	public Material m_brokenMat = null;
	public GameObject m_shadowPrefab = null;
	public GameObject m_blinkerPrefab = null;
	public GameObject m_skidMarkPrefab = null;
	public GameObject m_explosionPrefab = null;
	public GameObject m_cratePrefab = null;
	public GameObject m_crashEffectPrefab = null;
	public GameObject m_laughAudioPrefab = null;
	public GameObject m_brakeAudioPrefab = null;
	public GameObject m_tankShootPrefab = null;
	public GameObject m_laserShootPrefab = null;
	public GameObject m_fuelAudioPrefab = null;
	public GameObject m_hpBarPrefab = null;
	
	public AudioClip m_tankMotorSound = null;
	public AudioClip m_alienMotorSound = null;

	/// <summary>
	/// Parallel to m_carPrefabDim; Start halts with Debug.Break if the two lengths differ.
	/// </summary>
	public GameObject[] m_carPrefabs;
	/// <summary>
	/// Per-prefab size: z is the car length used for spacing, collisions and the shadow; x and y
	/// place the blinker, with fallbacks when zero.
	/// </summary>
	public Vector3[] m_carPrefabDim;
	
	private Transform m_blinker = null;
	private Transform m_sombrero = null;
	private Transform m_carModel = null;
	private Material m_material = null;
	private float m_lastSombreroRot = 0;
	private Transform m_skidmark = null;
	private bool m_isCreatingSkidmarks = false;
	private Transform m_hpBar = null;

	/// <summary>
	/// Fuel from 0 to 100; only the player code uses it up.
	/// </summary>
	private float m_fuel = 100.0f;
	private float m_maxHealth = 100;
	
	/// <summary>
	/// Holds the last frame's speed drop; see AnimateSombrero.
	/// </summary>
	private float m_sombreroRot = 0;
	private float m_curSpeed = 0;
	private float m_lastSpeed = 0;
	/// <summary>
	/// Lanes are counted from 0. Lane 4 is special: it is only reachable when the track's drive
	/// status is above 0, and it is where refuelling and track-edge damage happen.
	/// </summary>
	private int m_curLane;
	/// <summary>
	/// Target lane of the running lane-change animation; m_curLane takes this value halfway
	/// through.
	/// </summary>
	private int m_postAnimLane;

	private Vector3 m_dimensions;
	private TrafficManager m_trafficManager;
	private GameGui m_gui;
	private IntroOutro m_intro = null;
	private MissionControl m_missionControl = null;
	private float m_aiNextLaneChangeTime = 0;
	/// <summary>
	/// Time of the last DoDamage call; HandleCollisions deals collision damage at most once every
	/// 0.5 seconds.
	/// </summary>
	private float m_lastHitTime = 0;
	/// <summary>
	/// Collects the fractional repair cost until a whole unit can be charged.
	/// </summary>
	private float m_moneyBuffer = 0;
	private AudioSource m_brakeAudio = null;
	private AudioSource m_fuelAudio = null;
	private GameObject m_curLaughPrefab = null;
	
	private eVehicleAnimation m_curAnimation = eVehicleAnimation.none;
	/// <summary>
	/// Progress of m_curAnimation from 0 to 1; a value of exactly 0 marks the first frame.
	/// </summary>
	private float m_animationProgress = 0;
	
	private static int aiCarIndex = 0;
	private const float c_startDelay = 10;
	/// <summary>
	/// Default throttle: slight braking whenever no one is driving (dead, mission over, or
	/// mid-animation).
	/// </summary>
	private const float c_carVelocityDrag = -0.1f;
	/// <summary>
	/// Counts down on every player frame; shooting is allowed once it drops below zero.
	/// </summary>
	private float m_reloadTimeLeft = 0;
	private const float c_tankReloadTime = 10;
	private const float c_tankDamage = 80;
	private bool m_iAmATank = false;
	private bool m_iAmALaserTank = false;
	private Transform m_reloadIndicator = null;
	
	// Use this for initialization
	void Awake () 
	{
		m_trafficManager = ( TrafficManager )FindObjectOfType( typeof( TrafficManager ) );
		m_gui = ( GameGui )FindObjectOfType( typeof( GameGui ) );
		m_intro = ( IntroOutro )FindObjectOfType( typeof( IntroOutro ) );
		
		// Keeps the many m_curSpeed / m_maxSpeed ratios from dividing by zero.
		if( 0 == m_maxSpeed )
		{
			m_maxSpeed = 0.001f;
		}
		// Health at spawn becomes the maximum; Start raises both for the tank.
		m_maxHealth = m_health;
		
		// Brake audio, fuel audio and HP bar are parented to the car so they follow it.
		if( null != m_brakeAudioPrefab )
		{
			GameObject brakeAudioObj = ( GameObject )Instantiate( m_brakeAudioPrefab );
			brakeAudioObj.transform.position = transform.position;
			brakeAudioObj.transform.parent = transform;
			m_brakeAudio = brakeAudioObj.transform.audio;
		}
		if( null != m_fuelAudioPrefab )
		{
			GameObject fuelAudioObj = ( GameObject )Instantiate( m_fuelAudioPrefab );
			fuelAudioObj.transform.position = transform.position;
			fuelAudioObj.transform.parent = transform;
			m_fuelAudio = fuelAudioObj.transform.audio;			
		}
		if( null != m_hpBarPrefab )
		{
			GameObject hpBarObj = ( GameObject )Instantiate( m_hpBarPrefab );
			hpBarObj.transform.position = transform.position + Vector3.up * m_hpBarOffset;
			hpBarObj.transform.parent = transform;
			// The HP bar prefab needs a child named "hpbar"; GetInputFromAI scales its x by the
			// health ratio.
			m_hpBar = hpBarObj.transform.Find( "hpbar" );
		}
	}

	// Use this for initialization
	void Start () 
	{
		// On a mismatch all setup is skipped, so the car gets no model and m_dimensions stays
		// zero.
		if( m_carPrefabDim.Length != m_carPrefabs.Length )
		{
			Debug.Log( "Vehicle.cs: carPrefab and m_carPrefabDim ARRAYS ARE INCONSISTENT" );
			Debug.Break();
			return;
		}

		int prefabId = 0;
		// With a single prefab the id stays 0. AI cars and obstacles pick one at random; the
		// player uses the saved "activeCar" choice.
		if( 1 < m_carPrefabs.Length )
		{
			if( eVehicleType.ai == m_carType )
			{
				prefabId = Random.Range( 0, m_carPrefabs.Length );
			}
			else if( eVehicleType.obstacle == m_carType )
			{
				prefabId = Random.Range( 0, m_carPrefabs.Length );
			}
			else if( eVehicleType.player == m_carType )
			{
				int activeCar = PlayerPrefs.GetInt( "activeCar", 0 );
				
				// for editor playing
				if( Application.loadedLevel == 17 )
				{
					activeCar = 2;
				}
				else if( Application.loadedLevel == 20 )
				{
					activeCar = 3;
				}
				
				// tank
				if( activeCar == 2 && m_carPrefabs.Length > 2 )
				{
					prefabId = 2;
					m_iAmATank = true;
					m_createsSkidmarks = false;
					audio.clip = m_tankMotorSound;
					audio.volume = 0.91f;
					audio.Stop();
					audio.Play();
					m_acceleration *= 0.66f;
					m_deacceleration *= 0.7f;
					m_maxSpeed -= 3.0f;
					m_health *= 4;
					m_maxHealth = m_health;
				}
				else if( activeCar == 1 && m_carPrefabs.Length > 1 )
				{
					prefabId = 1;
					m_acceleration *= 1.8f;
					m_deacceleration *= 1.2f;
					m_maxSpeed += 3.0f;
				}
				else if(activeCar == 3 && m_carPrefabs.Length > 3 )
				{
					prefabId = 3;
					m_iAmALaserTank = true;
					m_createsSkidmarks = false;
					audio.clip = m_alienMotorSound;
					audio.volume = 0.066f;
					audio.Stop();
					audio.Play();
					m_acceleration *= 1.8f;
					m_deacceleration *= 1.2f;
					m_maxSpeed += 3.0f;
				}
				
			}
		}
		
		if( 0 < m_carPrefabs.Length && m_carPrefabs.Length > prefabId )
		{
			InstantiateCar( prefabId );
			
		}
		else
		{
			Debug.Log( "COULDNT INSTANTIATE CAR: m_carPrefabs.Length: " + m_carPrefabs.Length + " prefabId: " + prefabId );
		}
		
		// The blinker stays hidden until an AI lane change shows it.
		if( null != m_blinkerPrefab )
		{
			m_blinker = ( ( GameObject )Instantiate( m_blinkerPrefab ) ).transform;
			m_blinker.transform.position = transform.position;
			m_blinker.parent = transform;
			m_blinker.renderer.enabled = false;
		}
		
		// skidmarks
		if( m_createsSkidmarks )
		{
			// The skid mark is not parented, so it stays where braking started while
			// CreateSkidmarksOnBrake stretches it along z; a z scale of zero hides it.
			m_skidmark = 
			( ( GameObject )Instantiate( m_skidMarkPrefab,
			                           new Vector3( 0, 0.05f, 0 ),
			                            Quaternion.Euler( 0, 180, 0 ) ) ).transform;
			m_skidmark.localScale = new Vector3( 1, 1, 0 );
		}
		
		// shadow decal
		if( m_shadowPrefab && !m_iAmATank && !m_iAmALaserTank)
		{
			Transform shadowObj = ( ( GameObject )Instantiate( m_shadowPrefab ) ).transform;
			shadowObj.transform.position = transform.position + Vector3.up * 0.025f;
			shadowObj.parent = transform;
			shadowObj.localScale = new Vector3( 19, 1, GetLength() * 10 );
		}
		
		// A random first lane-change time within one pause spreads out the first lane changes of
		// AI cars that spawn together.
		m_aiNextLaneChangeTime = Random.Range( Time.time, Time.time + m_aiLaneChangePause );
	}
	
	// Update is called once per frame
	void Update () 
	{
		float deltaTime = Time.deltaTime;
		
		// Mission control is fetched on the first Update; once the mission is over, the engine
		// sound is muted.
		if( null == m_missionControl )
		{
			m_missionControl = m_trafficManager.GetTrackManager().GetMissionControl();
		}
		else if( m_missionControl.IsMissionOver() && null != audio )
		{
			audio.volume = 0;
		}

		// A time scale near zero counts as paused and nothing moves. The 0.5 slow motion after the
		// player's death still runs.
		if( 0.1f > Time.timeScale )
		{
			return;
		}
		
		// Obstacles stand still, and no car moves before the intro is over.
		if( eVehicleType.obstacle == m_carType || !m_intro.IsIntroOver() )
		{
			return;
		}
		
		
		HandleCollisions();
		
		float input = c_carVelocityDrag;
		// Dead cars, and every car once the mission is over, only coast. Inputs are read only when
		// no animation is running, so cars keep the drag value during lane changes.
		if( 0 >= GetHealth() || m_missionControl.IsMissionOver() )
		{
			input = c_carVelocityDrag;
		}
		else if( eVehicleAnimation.none == m_curAnimation )
		{
			if( eVehicleType.player == m_carType )
			{
				input = GetInputFromPlayer();
			}
			else if( eVehicleType.ai == m_carType )
			{
				input = GetInputFromAI();
			}
			else if( eVehicleType.aiPolice == m_carType )
			{
				input = GetInputFromPolice();
			}
		}
		
		// "a" is the greek sinus curve idle ambition
		// gas pedal function
		float accel = 0 > input ? m_deacceleration : m_acceleration;		
		// Acceleration tapers with speed: the factor 0.3 + 0.7·sin(1 − v/vmax) is about 0.89 at
		// rest and 0.3 at top speed. Any negative input, coasting drag included, uses
		// m_deacceleration. Example: m_acceleration 5 at full throttle from rest gives 0.89·5 ≈
		// 4.45 per second; coasting at top speed with m_deacceleration 20 gives 0.3·20·−0.1 =
		// −0.6.
		float a = Mathf.Sin( 1 - ( m_curSpeed / m_maxSpeed ) );		
		float accelComponent = ( 0.3f + a * 0.7f ) * accel * input;
		
		// Saved before the update so AnimateSombrero sees this frame's change.
		m_lastSpeed = m_curSpeed;
		m_curSpeed += accelComponent * deltaTime;
		// The lower bound rules out reversing and also undoes any negative speed set by
		// HandleCollisions.
		m_curSpeed = Mathf.Clamp( m_curSpeed, 0, m_maxSpeed );
		
		if( 0 < m_deacceleration )
		{
			CreateSkidmarksOnBrake( input, m_curSpeed * deltaTime );
		}
		
		// move car based on speed and input
		transform.position = transform.position + transform.forward * m_curSpeed * deltaTime;	
		
		
		ProcessAnimation( deltaTime );
		
		
		if( null != m_laughAudioPrefab )
		{
			// destroy ongoing laugh sound if new mission just ended
			Vehicle playerCar = m_trafficManager.GetPlayerCar();
			// Player health below 1 cuts off any laugh clip still playing.
			if( 1 > playerCar.GetHealth() && null != m_curLaughPrefab )
			{
				Destroy( m_curLaughPrefab );
			}
		}
		
				
		//debug
		if( null != m_debugOut )
		{
			m_debugOut.text = "m_curSpeed [kmh] " + ( m_curSpeed * 3.6f ) + " input " + input;
		}
	}
	
	/// <summary>
	/// Keeps a single skid-mark object and starts, stretches or ends it as braking starts,
	/// continues or stops, while setting the brake sound.
	/// </summary>
	void CreateSkidmarksOnBrake( float input, float moveDelta )
	{
		// No skid marks during lane changes or in lane 4; the brake sound is muted there.
		if( null != m_skidmark && eVehicleAnimation.none == m_curAnimation && m_curLane != 4 )
		{
			if( input < m_skidMarkBrakeValue )
			{				
				if( null != m_brakeAudio )
				{				
					if( !m_brakeAudio.isPlaying )
					{
						m_brakeAudio.Play();
					}
					// Brake volume follows the speed ratio, up to 0.25 at top speed.
					m_brakeAudio.volume = ( m_curSpeed / m_maxSpeed ) * 0.25f;
				}
				
				// Each new braking phase moves the one skid mark to 1.5 ahead of the car's pivot
				// and resets its length. SetLane clears the flag, so a lane change starts a fresh
				// mark.
				if( !m_isCreatingSkidmarks )
				{
					m_isCreatingSkidmarks = true;
					m_skidmark.position = transform.position + Vector3.forward * 1.5f;
					m_skidmark.localScale = new Vector3( 1, 1, 0 );
				}
				// Grows the z scale by the distance driven this frame.
				m_skidmark.localScale += Vector3.forward * moveDelta;
			}
			else if( m_isCreatingSkidmarks )
			{
				m_isCreatingSkidmarks = false;
				if( null != m_brakeAudio )
				{
					m_brakeAudio.Stop();
				}
			}
		}
		else if( null != m_brakeAudio )
		{
			m_brakeAudio.volume = 0;
		}
	}
	
	
	void InstantiateCar( int prefabId )
	{
		// m_dimensions must be set before the GetHalfLength call below.
		m_dimensions = m_carPrefabDim[ prefabId ];
		m_carModel = ( ( GameObject )Instantiate( 
		                    m_carPrefabs[ prefabId ], 
		                    transform.position, 
		                    m_carPrefabs[ prefabId ].transform.rotation ) ).transform;
		
		m_carModel.parent = transform;
		
		if( null != m_carModel.renderer )
		{			
			m_material = m_carModel.renderer.material;
			
			// Shifts the model along z so its renderer bounds centre lines up with the vehicle
			// pivot, from which the length-based collision windows are measured.
			m_carModel.localPosition = 
				Vector3.forward * 
				( transform.position.z - m_carModel.renderer.bounds.center.z );
		}
		
		// The vehicle takes the model's layer; layers 11 to 14 also force x to 0.
		gameObject.layer = m_carModel.gameObject.layer;
		// fool proof to execute in every case: place cars in exactly the lane beginning at x = 0 for players in "civilian" gameplay mode
		if( gameObject.layer > 10 && gameObject.layer < 15 )
		{
			Vector3 pos = transform.position;
			pos.x = 0;
			transform.position = pos;
		}
		
		// Makes the look-ahead count from roughly the front bumper rather than the centre.
		m_aiCheckDistance += GetHalfLength();
		
		// just for players
		if( eVehicleType.player == m_carType )
		{
			// Player models may have a "sombrero" child, and tanks a "reloadPlane" child; if one
			// is missing the field stays null and that feature is off.
			m_sombrero = m_carModel.Find( "sombrero" );
			
			if( m_iAmATank || m_iAmALaserTank )
			{
				m_reloadIndicator = m_carModel.Find( "reloadPlane" );
			}
		}
	}
	
	/// <summary>
	/// Returns the AI throttle and may start a lane change. It also pins x while in lane 4 and
	/// updates the HP bar.
	/// </summary>
	float GetInputFromAI()
	{
		Vector3 pos = transform.position;
		float curZ = pos.z;
		float distToEod = m_trafficManager.GetTrackManager().GetEndOfTrack() - curZ;
		
		float ret = m_curSpeed < m_aiTargetSpeed ? 1 : 0;
		
		float laneOffset = 0;
		int myDriveStatus = m_trafficManager.GetTrackManager().GetDriveStatus( this, ref laneOffset );		
		// Example: a base distance of 52 at half speed gives (0.3 + 0.35)·52 = 33.8.
		float checkDistance = ( 0.3f + 0.7f * ( m_curSpeed / m_maxSpeed ) ) * m_aiCheckDistance;
		
		bool checkForLaneChange = false;
		bool isBrakingForCar = false;
		
		float playerZ = m_trafficManager.GetPlayerCar().transform.position.z;
		float distToPlayer = curZ - playerZ;
		
		// Last-drive mode: the car brakes within 95 of the track end or on drive status 1 outside
		// lane 4, waits when more than 50 ahead of the player, and otherwise speeds up with the
		// remaining distance. For example, 400 to go gives (400 − 100)·0.002 = 0.6, clamped to the
		// range 0.4 to 1.
		if( m_aiTakesLastDrive )
		{
			if( distToEod < 95f || ( 1 == myDriveStatus && 4 > m_curLane ) )
			{
				ret = -1;
			}
			else if( distToPlayer > 50 )
			{
				ret = 0;
			}
			else
			{
				//add speed to close dist to eod
				ret = Mathf.Clamp( ( distToEod - 100 ) * 0.002f, 0.4f, 1.0f );
			}
			// True while the car is not at full throttle and still has room to move right, toward
			// lane 4.
			checkForLaneChange = ( 1 > ret && 4 > m_curLane + ( 1 == myDriveStatus ? 0 : 1 ) );
		}
		else
		{
			// mission "catch the target car" where I am the target
			if( m_missionControl.m_winCriterion == eWinCriterion.killTarget || m_missionControl.m_winCriterion == eWinCriterion.raceTarget )
			{
				// The target car waits while more than 50 ahead of the player, then drives at full
				// throttle.
				if( m_id == 1 )
				{
					ret = distToPlayer > 50 ? 0 : 1;
				}
			}
		}
		
		if( eVehicleAnimation.none == m_curAnimation )
		{
			// check for collision in next n meters
			Vehicle car = m_trafficManager.GetCollision( m_id, m_curLane, curZ, curZ + checkDistance );
					
			// React only to a car ahead that is slower, or closer than two car lengths.
			if( null != car )
			{
				// car is slower than this or closer than 2 car lengths away
				if( car.GetSpeed() < m_curSpeed || GetLength() * 2 > car.transform.position.z - curZ )
				{					
					// overtake if possible by checking left lane collision
					if( !checkForLaneChange && 4 != m_curLane )
					{						
						// brake down
						
						float dist = ( car.transform.position.z - curZ ) / checkDistance;
						float speed = Mathf.Clamp( car.GetSpeed() / ( m_curSpeed + 0.01f ), 0.0f, 1.0f );
						// Brakes harder the closer and slower the car ahead is. Example: at half
						// the check distance with equal speed, 0.5·1·1.4 − 1 = −0.3; right behind
						// it, −1.
						ret = dist * speed * 1.4f - 1;
						
						// Overtakes on the left, or on the right from lane 0.
						int newLane = 0 > m_curLane - 1 ? m_curLane + 1 : m_curLane - 1;
					
						// lane change
						if( checkForLaneChange )
						{
							newLane = Mathf.Clamp( m_curLane + 1, 0, 5 );
						}
					
						// A lane change needs the pause to be over and the target lane clear from
						// two lengths behind to the check distance ahead; braking continues either
						// way.
						if( m_aiNextLaneChangeTime < Time.time 
						&& null == m_trafficManager.GetCollision( m_id, 
						                                         newLane, 
						                                         curZ - GetLength() * 2, 
						                                         curZ + checkDistance ) )
						{
							SetLane( newLane );
							m_aiNextLaneChangeTime = Time.time + m_aiLaneChangePause;
						}	
						isBrakingForCar = true;
					}
				}
			}
					
			// right lane drive, try to change lane if no lane change happened previously
			if( !isBrakingForCar && m_aiNextLaneChangeTime < Time.time
			&& null == m_trafficManager.GetCollision( m_id,
			                                         m_curLane + 1,
			                                         curZ - GetLength() * 2,
			                                         curZ + ( !checkForLaneChange ? checkDistance : GetLength() * 2 ) ) )
			{
				// Parsed as (keeps right and lane below 3) or checkForLaneChange, so last-drive
				// cars may also move into lane 4.
				if( m_aiKeepsRight && 3 > m_curLane || checkForLaneChange )
				{
					SetLane( m_curLane + 1 );
					m_aiNextLaneChangeTime = Time.time + m_aiLaneChangePause;
				}
			}
		}
		
		// In lane 4 with drive status above 1, x follows the track's lane offset, clamped to 0–3
		// beyond lane 4.
		if( 1 < myDriveStatus && 4 == m_curLane )
		{
			Vector3 newPos = transform.position;
			newPos.x = Util.GetLaneX( 4 ) + Mathf.Clamp( laneOffset, 0, 3 );
			transform.position = newPos;
		}
		
		if( null != m_hpBar )
		{
			Vector3 scale = m_hpBar.localScale;
			// The HP bar's x scale is the health ratio, clamped to 0–1.
			scale.x = Mathf.Clamp( ( m_health / m_maxHealth ), 0, 1 );
			m_hpBar.localScale = scale;
		}
		
		return ret;
	}
	
	float GetInputFromPolice()
	{
		float carLength = GetLength();
		
		float ret = 0;
		
		float checkDistance = ( 0.3f + 0.7f * ( m_curSpeed / m_maxSpeed ) ) * m_aiCheckDistance;
		
		// Positive when the chased car is ahead; 0 when there is none.
		float zDelta = null != m_aiCarToChase ? m_aiCarToChase.transform.position.z - transform.position.z : 0;
		
		int driveToLane = 0;
		// Direction toward the chased car's lane: −1, 0 or +1.
		if( null != m_aiCarToChase && m_aiCarToChase.m_curLane < m_curLane )
		{
			driveToLane--;
		}
		else if( null != m_aiCarToChase && m_aiCarToChase.m_curLane > m_curLane )
		{
			driveToLane++;
		}
		
		if( null != m_aiCarToChase && eVehicleType.aiPolice == m_carType )
		{
			// car is right below
			if( zDelta < 0 && m_aiCarToChase.m_curLane == m_curLane )
			{
				// Chased car behind in the same lane: full brake.
				ret = -1;
			}
				// car is far front on different lane - ASSAULT!
			else if( zDelta < carLength * -2 )
			{
				// Chased car more than two lengths behind: mild braking, e.g. a zDelta of −20
				// gives −0.2, capped at −0.3.
				ret = Mathf.Clamp( zDelta / 100, -0.3f, 0 );
			}
				// car is beside us
			else
			{
				// Chased car ahead or close behind: full throttle.
				ret = 1;
			}
		}
		else
		{
			// No target: cruises like an AI car.
			ret = m_curSpeed < m_aiTargetSpeed ? 1 : 0 ;
		}
		
		if( eVehicleAnimation.none == m_curAnimation )
		{
			// check for collision in next n meters
			Vehicle car = m_trafficManager.GetCollision( m_id, m_curLane, transform.position.z, transform.position.z + checkDistance );
			
			// overtake or brake if necessary
			if( ( null != car &&
			     ( car.GetSpeed() < m_curSpeed && car != m_aiCarToChase ) ) || ( zDelta < -carLength && driveToLane != 0 ) )
			{				
				// With no direction it defaults to the left and is mirrored to +1 in lane 0. The
				// newLane < 4 check keeps police out of lane 4, and the target lane must be clear
				// within one length either side.
				if( 0 == driveToLane )
				{
					driveToLane = -1;
				}
				// lane change
				int newLane = 0 > m_curLane + driveToLane ? m_curLane - driveToLane : m_curLane + driveToLane;
				if( m_aiNextLaneChangeTime < Time.time && newLane < 4 )
				{
					if( null == m_trafficManager.GetCollision( m_id, 
					                                          newLane, 
					                                          transform.position.z - carLength, 
					                                          transform.position.z + carLength ) )
					{
						
						SetLane( newLane );
						m_aiNextLaneChangeTime = Time.time + m_aiLaneChangePause;
					}
				}
			}
		}
		
		return ret;
	}
	
	float GetInputFromPlayer()
	{
		float deltaTime = Time.deltaTime;
		
		float ret = 0;
		float laneOffset = 0;
		int driveStatus = m_trafficManager.GetTrackManager().GetDriveStatus( this, ref laneOffset );
		
		float curSpeedFactor = m_curSpeed / m_maxSpeed;
		
		
		// calc gas!
		float gasConsumption = curSpeedFactor * 0.5f + 0.55f;		
		
		// Decreases even during animations, so reloading continues mid lane change.
		m_reloadTimeLeft -= deltaTime;
		
		if( eVehicleAnimation.none == m_curAnimation )
		{
			int newLane = m_curLane;
			// Left is blocked only when in lane 4 with drive status 2 or more; right into lane 4
			// needs status below 2. The result is then clamped to 0–3, or 0–4 when status is above
			// 0.
			if( m_gui.GetLeftButton() && ( 4 > m_curLane ||  2 > driveStatus ) )
			{
				newLane--;
			}
			else if( m_gui.GetRightButton() )
			{
				if( 4 > m_curLane + 1 ||  2 > driveStatus )
				{
					newLane++;
				}
			}
			
			// allow lane 4 only if on zig zag way
			newLane = Mathf.Clamp( newLane, 0, 3 + ( 0 < driveStatus ? 1 : 0 ) );

			// Changes lane only if the target lane is clear within half a car length either side.
			if( newLane != m_curLane && null == m_trafficManager.GetCollision( m_id, newLane, transform.position.z - GetHalfLength(), transform.position.z + GetHalfLength() ) )
			{
				SetLane( newLane );
			}
			
			if( m_iAmATank || m_iAmALaserTank )
			{
				if( m_gui.GetShootButton() && m_reloadTimeLeft < 0 )
				{
					Vehicle  car = m_trafficManager.GetCollision( m_id, m_curLane, transform.position.z, transform.position.z + 1000 );
					
					if( null != car )
					{
						// ChangeHealthBy returns true only on the killing hit; killing an AI car
						// scores 20.
						if( car.ChangeHealthBy( -c_tankDamage ) )
						{
							if( car.m_carType == eVehicleType.ai )
							{
								m_gui.ChangeScoreBy( 20, car.transform.position + Vector3.up * 1 );
							}
							
							ProgressExplosionAchievements();
						}
					}
					
					// Ten seconds of scaled game time, whether or not the shot hit.
					m_reloadTimeLeft = c_tankReloadTime;
					
					// The shot effect appears only when both effect prefabs are assigned.
					if( null != m_tankShootPrefab && null != m_laserShootPrefab )
					{
						GameObject shootObj = ( GameObject )Instantiate( m_iAmATank ? m_tankShootPrefab : m_laserShootPrefab );
						
						if( m_iAmATank )
						{
							shootObj.transform.position = transform.position + Vector3.up * 2.0f + Vector3.forward * 2.8f;
							shootObj.particleEmitter.worldVelocity = Vector3.forward * ( m_curSpeed + 3 );
						}
						else
						{
							shootObj.transform.position = transform.position + Vector3.up * 0.5f;
							shootObj.transform.parent = transform;
						}
					}
				}
			}
			
			if( null != m_reloadIndicator )
			{
				m_reloadIndicator.renderer.enabled = m_reloadTimeLeft < 0;
			}
		}
		
		// Without the brake button the player always gives full throttle.
		float accelStatus = m_gui.GetBrakeButton() ? -1 : 1;
		
		if( 1 < driveStatus && 4 == m_curLane )
		{
			// fill gas and repair if on gas station
			if( 2 == driveStatus && 0.1f > m_curSpeed && m_gui.GetScore() > 0 && ( m_fuel < 95 || m_health < m_maxHealth ) && laneOffset > 4 )
			{
				// Refuelling needs a near stop at the station (status 2, lane offset above 4) and
				// a positive score. Fuel and health both rise by 40 per second.
				float fuelDelta = deltaTime * 40;
				// Used only for billing: 40 per second while both fuel and health are low,
				// otherwise 20.
				float restoreHealthDelta = m_fuel < 95 && m_health < m_maxHealth ? deltaTime * 40 : deltaTime * 20;
				
				m_fuel = Mathf.Clamp( m_fuel + fuelDelta, 0, 100 );
				m_gui.SetFuel( m_fuel );
				
				ChangeHealthBy( fuelDelta );
				
				// charge player for repair
				// increase cost slowly so player sees his $ run away
				m_moneyBuffer += restoreHealthDelta;
				// Whole units are charged and the fraction is kept. Example: 0.35 per frame
				// charges 1 on the third frame and keeps 0.05.
				if( m_moneyBuffer > 1.0f )
				{
					int val = ( int )m_moneyBuffer;
					m_gui.ChangeScoreBy( -val, Vector3.zero );
					m_moneyBuffer -= val;
				}
				
				if( null != m_fuelAudio && !m_fuelAudio.isPlaying )
				{
					m_fuelAudio.Play();
				}
			}
			else if( null != m_fuelAudio && m_fuelAudio.isPlaying )
			{
				m_fuelAudio.Stop();
			}
			
			// leave zigzag
			Vector3 newPos = transform.position;
			// Pins x beside lane 4 by the clamped lane offset, as for AI cars.
			newPos.x = Util.GetLaneX( 4 ) + Mathf.Clamp( laneOffset, 0, 3 );
			transform.position = newPos;
		}
		
		/// CHECK DRIVE STATUS FOR OUT OF GAS
		if( 0 < m_fuel )
		{
			// Fuel is used only while accelerating: 0.55 per second at rest up to 1.05 at top
			// speed, so a full tank lasts about 95 seconds flat out.
			m_fuel -= 0 < accelStatus ? accelStatus * gasConsumption * deltaTime : 0;
			m_gui.SetFuel( m_fuel * 0.01f );
		}
		// out of gas: car can only roll out
		else
		{
			// Out of fuel: throttle can be at most the −0.1 drag, and stopping below 0.1 fails the
			// mission.
			accelStatus = Mathf.Min( accelStatus, c_carVelocityDrag );
			
			// speed 0 -> end mission
			if( m_curSpeed < 0.1f )
			{
				m_missionControl.EndMission( false, "MISSION_FAIL_GAS" );
			}
		}
		
		// calc engine sound pitch
		audio.pitch = ( PlayerPrefs.GetInt( "activeCar", 0 ) == 1 ? 0.75f : 0.5f ) + curSpeedFactor;
		
		HandleAchievements( m_curSpeed * deltaTime );
		
		// minimum speed missions
		if( m_missionControl.m_winCriterion == eWinCriterion.speed && m_curSpeed < 8.88f )
		{
			m_missionControl.EndMission( false, "MISSION_FAIL_SLOW" );
			ChangeHealthBy( -1000 );
		}
		
		return accelStatus;
	}

	private void HandleAchievements( float a_distanceDelta )
	{
		if( Application.isEditor )
		{
			return;
		}
	}
	
	private void HandleCollisions()
	{
		// Looks for a car in the same lane within half a length ahead of the pivot.
		Vehicle car = m_trafficManager.GetCollision( m_id, m_curLane, transform.position.z, transform.position.z + GetHalfLength() );
		if( null != car && car.transform.position.z > transform.position.z )
		{			
			if( Time.time > m_lastHitTime + 0.5f )
			{
				// Example: own speed 20 hitting a car at 10 deals 10 damage. The other car is
				// pushed to 10 + 2 + 1 = 13, and this car drops to min(13, 20)·0.9 − 1 = 10.7.
				float damage = Mathf.Abs( m_curSpeed - car.m_curSpeed );
	
				DoDamage( damage, car );
			}
			
			if( eVehicleType.obstacle != car.m_carType )
			{
				// Raising the other car's speed first makes the min below use the pushed speed.
				car.m_curSpeed += m_curSpeed * 0.1f + 1;
			}
			m_curSpeed = Mathf.Min( car.m_curSpeed, m_curSpeed ) * 0.9f - 1;
		}
		
		// check hazard track edge damage
		float outside = 0;
		// Drive status 0 in lane 4 means off the track: damage equal to the speed, then a full
		// stop.
		if( 4 == m_curLane && 0 == m_trafficManager.GetTrackManager().GetDriveStatus( this, ref outside ) )
		{
			DoDamage( m_curSpeed );
			
			m_curSpeed = 0;
		}
	}
	
	private void DoDamage( float damage, Vehicle opponentCar = null )
	{
		// Above 8 damage counts as a hard hit for the consolation score.
		bool hardHit = damage > 8;
		
		// Crash effect only for living cars and damage above 3.
		if( null != m_crashEffectPrefab && 0 < m_health && damage > 3 )
		{
			Instantiate( m_crashEffectPrefab, transform.position, Quaternion.identity );
		}
		
		ChangeHealthBy( -damage );
		
		// Both cars take the same damage. A kill, other than of a police car, made by the player
		// scores 50, counts toward the explosion tally and starts the laugh.
		if( null != opponentCar && opponentCar.ChangeHealthBy( -damage ) && opponentCar.m_carType != eVehicleType.aiPolice )
		{
			if( eVehicleType.player == m_carType )
			{
				m_gui.ChangeScoreBy( 50, opponentCar.transform.position + Vector3.up * 1 );
				
				ProgressExplosionAchievements();
				
				// start laughing
				if( null != m_laughAudioPrefab )
				{
					m_curLaughPrefab = ( GameObject )Instantiate( m_laughAudioPrefab, transform.position, Quaternion.identity );
				}
			}
		}
		// execute hard damage score for player
		else if( hardHit && eVehicleType.player == m_carType && 
		        ( null != opponentCar && 0 < opponentCar.GetHealth() && eVehicleType.obstacle != opponentCar.m_carType ) )
		{
			// A hard hit by the player on a living car that is not an obstacle scores 10.
			m_gui.ChangeScoreBy( 10, opponentCar.transform.position + Vector3.up * 1 );
		}
		
		// Updated on every call, including the track-edge damage that has no opponent.
		m_lastHitTime = Time.time;
	}
	
	private void ProgressExplosionAchievements()
	{
		// Persistent explosion counter in PlayerPrefs.
		int cntExplosions = PlayerPrefs.GetInt( "explo" ) + 1;
		PlayerPrefs.SetInt( "explo", cntExplosions );
		
		if( Application.isEditor )
		{
			return;
		}
	}
	
	private void ProcessAnimation( float deltaTime )
	{
		// The sombrero is animated every frame, even without a running animation.
		AnimateSombrero( deltaTime );
		
		if( eVehicleAnimation.none == m_curAnimation )
		{
			return;
		}
		
		float animDelta = deltaTime;
		
		bool isAnimStart = 0 == m_animationProgress;
		// End is predicted from the unscaled deltaTime, before the lane-change speed factor is
		// applied.
		bool isAnimEnd = ( m_animationProgress + animDelta > 1 );
		
		switch( m_curAnimation )
		{
		case eVehicleAnimation.laneChange:
			if( eVehicleType.player != m_carType && m_aiIsBlinking )
			{
				// Blinking AI changes run at half speed (about 2 seconds); the player and
				// non-blinking AI run at 4× speed (about 0.25 seconds).
				animDelta = animDelta * AiLaneChangeAnim( isAnimStart );
			}
			else
			{
				animDelta = animDelta * PlayerLaneChangeAnim();
			}
			break;
		case eVehicleAnimation.explode:
			break;
		}
		
		if( isAnimEnd )
		{
			StopAnimation();
			
			if( null != m_blinker )
			{
				m_blinker.renderer.enabled = false;
			}
		}
		else
		{
			m_animationProgress += animDelta;
		}
	}
	
	/// <summary>
	/// For the first 80% the car only blinks its indicator, lit where (int)(progress·10) % 3 is 0.
	/// In the last 20% it checks the target lane, rolls and slides across, and commits the lane
	/// halfway through that phase. Returns the speed factor 0.5.
	/// </summary>
	private float AiLaneChangeAnim( bool isAniStart )
	{
		if( isAniStart )
		{
			float blinkerWidth = 0.8f; // hack for default player car
			if( 0 != m_dimensions.x )
			{
				blinkerWidth = m_dimensions.x;
			}
			float blinkerHeight = 1.0f; // hack for default player car
			if( 0 != m_dimensions.y )
			{
				blinkerHeight = m_dimensions.y;
			}
			// On the first frame the blinker goes to the side of the target lane at the car's
			// rear; zero dimensions fall back to a width of 0.8 and a height of 1.
			m_blinker.localPosition = new Vector3( ( m_postAnimLane - m_curLane ) * blinkerWidth, blinkerHeight, -GetHalfLength() );
		}
		
		// blink
		m_blinker.renderer.enabled = ( ( int )( m_animationProgress * 10 ) % 3 ) == 0;
		
		// anim is 80% finished
		if( m_animationProgress > 0.8f )
		{
			m_blinker.renderer.enabled = false;
			
			// safety check for lane clearance on anim end
			if( Util.GetLaneX( m_curLane ) == transform.position.x )
			{
				if( null != m_trafficManager.GetCollision( m_id, 
				                                           m_postAnimLane,
				                                          transform.position.z - GetLength() * 2,
				                                          transform.position.z + m_aiCheckDistance * 0.5f ) )
				{
					StopAnimation();
					return 0.5f;
				}
			}
			
			// start lowering the 20% pos
			float animLaneProgress = ( m_animationProgress - 0.8f ) / 0.2f;
			
			// The gap is recomputed every frame, so each step covers a growing share of the
			// remaining distance.
			float laneWidth = Util.GetLaneX( m_postAnimLane ) - transform.position.x;
			
			// slightly turn into direction of lane change
			// and turn back into full driving position on complete
			float laneChangeRot = Mathf.Sin( animLaneProgress * Mathf.PI ) * m_aiLaneChangeRot * ( 0 < laneWidth ? 1 : -1 );
			// The roll peaks at mid-slide; e.g. progress 0.9 gives a lane progress of 0.5,
			// sin(π/2) = 1, so the full m_aiLaneChangeRot degrees.
			transform.rotation = Quaternion.Euler( 0, 0, laneChangeRot );

			transform.position += Vector3.right * ( laneWidth * animLaneProgress );
			
			// finish lane switch: new lane != current lane will cause collisions in trafficManager
			if( animLaneProgress > 0.5f && m_postAnimLane != m_curLane )
			{
				// Committing with noAnim sets m_curLane and snaps x to the lane centre.
				SetLane( m_postAnimLane, true );
			}
		}
		
		return 0.5f;
	}
	
	private float PlayerLaneChangeAnim()
	{
		// Same sliding and roll as the AI version, but across the whole animation, with no blink
		// or clearance check.
		float laneWidth = Util.GetLaneX( m_postAnimLane ) - transform.position.x;
		
		transform.position += Vector3.right * ( laneWidth * m_animationProgress );
		
		float laneChangeRot = Mathf.Sin( m_animationProgress * Mathf.PI ) * m_laneChangeRot * ( 0 < laneWidth ? 1 : -1 );
		
		transform.rotation = Quaternion.Euler( 0, 0, laneChangeRot );
		
		if( m_animationProgress > 0.5f )
		{
			SetLane( m_postAnimLane, true );
		}
		
		// Speed factor: a player lane change runs four times faster than real-time progress.
		return 4;
	}
	
	
	private void AnimateSombrero( float deltaTime )
	{
		if( null != m_sombrero )
		{
			float speedDiff = m_lastSpeed - m_curSpeed;
			// This always reduces to speedDiff, the speed drop this frame.
			m_sombreroRot = m_sombreroRot + ( speedDiff - m_sombreroRot );
			
			// Dividing by deltaTime turns the drop into a deceleration rate, clamped to −10..20
			// degrees, so braking tips the hat forward.
			float sombreroRot = Mathf.Clamp( m_sombreroRot * ( 1 / deltaTime ) , -10, 20 );
			// Averages with last frame to smooth out jitter; e.g. a rate of 5 after a previous 1
			// gives 3.
			sombreroRot = ( sombreroRot + m_lastSombreroRot ) * 0.5f;
			m_lastSombreroRot = sombreroRot;
			
			m_sombrero.localRotation = Quaternion.Euler( sombreroRot, 0, 0 );
		}
	}
	
	private void StopAnimation()
	{
		// car has to have right rotation after animation
		transform.rotation = Quaternion.identity;
		// Resetting to 0 lets the next animation detect its first frame.
		m_animationProgress = 0;
		m_curAnimation = eVehicleAnimation.none;
	}
	
	private void FailMissionDead()
	{
		// Undoes the 0.5 slow motion set when the player died.
		Time.timeScale = 1;
		
		m_missionControl.EndMission( false, "MISSION_FAIL_DEAD" );
	}
	
	// public functions
	public void SetLane( int lane, bool noAnim = false )
	{
		// An instant move sets the lane and snaps x to its centre; otherwise only the target is
		// stored, and the animation commits it later.
		if( noAnim )
		{
			m_curLane = lane;
			
			float xPos = Util.GetLaneX( lane );
			transform.position = new Vector3( xPos, transform.position.y, transform.position.z );
		}
		else
		{
			m_postAnimLane = lane;
			// A new lane change restarts from progress 0, replacing any running one.
			StopAnimation();
			m_curAnimation = eVehicleAnimation.laneChange;
		}

		// Ends the current skid mark so the next braking starts a new one.
		m_isCreatingSkidmarks = false;
	}
	
	public int GetLane()
	{
		return m_curLane;
	}
	
	public bool ChangeHealthBy( float delta )
	{		
		// Obstacles never take damage, and further damage to a dead car returns false, so death
		// effects fire only once.
		if( eVehicleType.obstacle == m_carType || ( 0 == m_health && delta <= 0 ) )
		{
			return false;
		}
		
		// reactevate car if health has been charged or repaired
		if( 0 == m_health )
		{
			if( 0 >= delta )
			{
				return true;
			}
			
			// Any positive change revives a dead car and restores its original material.
			if( null != m_carModel.renderer )
			{
				m_carModel.renderer.material = m_material;
			}
		}
		
		// Health stays within 0 and the maximum; the call returns true only when it brings health
		// to exactly 0.
		m_health = Mathf.Clamp( m_health + delta, 0, m_maxHealth );
		
		// car destroyed
		bool deadNow = 0 == m_health;
		
		
		if( eVehicleType.player == m_carType )
		{
			m_gui.SetHealth( m_health / m_maxHealth );
		}
		
		if( deadNow )
		{
			// The explosion spawns 2.5 units toward the main camera, and a crate is left on the
			// road.
			Object.Instantiate( m_explosionPrefab, transform.position + Vector3.up + ( Camera.main.transform.position - transform.position ).normalized * 2.5f, Quaternion.identity );
			Object.Instantiate( m_cratePrefab, transform.position + Vector3.up * 0.1f, Quaternion.identity );
			
			m_curSpeed = 0;
			if( eVehicleType.player == m_carType && null != m_brokenMat )
			{
				if( null != m_carModel.renderer )
				{
					m_carModel.renderer.material = m_brokenMat;
				}
				else
				{
					Renderer[] rs = m_carModel.GetComponentsInChildren<Renderer>();
					foreach( Renderer r in rs )
					{
						if( "Shadow" != r.transform.name )
						{
							r.material = m_brokenMat;
						}
					}
				}
			}
			
			if( null != m_blinker )
			{
				m_blinker.renderer.enabled = false;
			}
			
			if( eVehicleType.player == m_carType )
			{
				// Player death runs at half speed; since Invoke uses scaled time, the mission
				// fails after about 2 real seconds.
				Time.timeScale = 0.5f;
				Invoke( "FailMissionDead", 1 );
			}
			else if( eVehicleType.aiPolice == m_carType )
			{
				// player nearby? bonus points
				float playerZ = m_trafficManager.GetPlayerCar().transform.position.z;
				// Positive when the police car is behind the player; any police car behind by less
				// than 15, or ahead of the player, scores 100.
				float distToPlayer = playerZ - transform.position.z;
				
				if( distToPlayer < 15.0f )
				{
					m_gui.ChangeScoreBy( 100, transform.position + Vector3.up * 1 );
					
					// start laughing
					if( null != m_laughAudioPrefab )
					{
						m_curLaughPrefab = ( GameObject )Instantiate( m_laughAudioPrefab, transform.position, Quaternion.identity );
					}
				}
			}
			else if( this == m_trafficManager.GetTargetCar() )
			{
				// Destroying the target car wins in kill-target missions and fails any other
				// mission.
				if( m_missionControl.m_winCriterion == eWinCriterion.killTarget )
				{				
					m_missionControl.EndMission( true, string.Empty );
				}
				else
				{
					m_missionControl.EndMission( false, "MISSION_FAIL_TARGET" );
				}
			}
		}
		
		return deadNow;
	}
	
	
	public float GetHealth()
	{
		return m_health;
	}
	
	public float GetMaxHealth()
	{
		return m_maxHealth;
	}
	
	public float GetSpeed()
	{
		return m_curSpeed;
	}
	
	public void SetSpeed( float s )
	{
		m_curSpeed = s;
	}
	
	public float GetLength()
	{
		// Zero until InstantiateCar sets m_dimensions.
		return m_dimensions.z;
	}
	
	public float GetHalfLength()
	{
		return m_dimensions.z / 2;
	}
}
