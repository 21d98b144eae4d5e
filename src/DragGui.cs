using UnityEngine;

public class DragGui : MonoBehaviour 
{
	public InAppPurchases m_storeKit;
	
	public float m_snapSpeed = 6;
	
	public int m_missionCount;
	public int m_missionCountPack1 = 1;
	
	public GameObject m_dotPrefab;
	public float m_dotHeight = 0.08f;
	
	public GameObject m_missionScreen;
	public Transform m_missionPackScreen;
	public Transform m_adScreen;
	public Transform m_adScreen2;
	
	public Transform m_guiContainer;
	
	public int m_adCount = 2;
	
	private GUITexture[] m_dots;
	
	private float m_curMoveX;
	
	// Use this for initialization
	void Start () 
	{
		CreateDots(m_missionCount+m_adCount+1);
	
		for(int i = 0; i < m_missionCount; ++i)
		{
			GameObject o = Instantiate(m_missionScreen,
				new Vector3(1+i,0,0),
				Quaternion.identity) as GameObject;
			o.transform.parent = transform;
			o.name = "missionPlayBtn"+i;
			
			//if there are more than one mission, give them unique numbers.
			//then, when the mission is chosen, choose the right one.
		}
		
		m_missionPackScreen.localPosition = new Vector3(1+m_missionCount,0,0);
		
		//bigscreen
		SetDot(0,true);
	}
	
	void CreateDots(int count)
	{
		//destroy old dots
		if(null != m_dots)
		{
			for(int i = 0; i < m_dots.Length; ++i)
			{
				DestroyImmediate(m_dots[i].gameObject);
			}
		}
		
		m_dots = new GUITexture[count];
		
		float dotChunk = 1.0f/(count+1);
		for(int i = 0; i < count; ++i)
		{
			m_dots[i] = ((Instantiate(m_dotPrefab,new Vector3(dotChunk*(i+1),m_dotHeight,0),
				Quaternion.identity) as GameObject).guiTexture);

				m_dots[i].transform.parent = m_guiContainer;
		}
	}
	
	bool m_forceSetDot = false;
	bool m_addedMissionPack = false;
	// Update is called once per frame
	void Update () 
	{	
		LookForPurchasedItems();
		
		//only in the nicest circumstances this is allowed to occur.
		if(Time.timeSinceLevelLoad < 1)
		{
			return;
		}
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			//if on android, quit the application
			Application.Quit();	
		}
		
		float delta = Time.deltaTime;
		int count = m_dots.Length;
		
		//limit the x
		float limitedX = Mathf.Clamp(Mathf.Round(transform.position.x),-(count-1),0);
		
		if(Input.GetMouseButtonDown(0))
		{
			m_startInputX = Input.mousePosition.x;
			m_startX = transform.position.x;
			m_startTime = Time.time;
		}
		else if(Input.GetMouseButtonUp(0))
		{
			//do fast wipe (within 0.4 seconds, move the same direction as the user moved
			m_fastWipeSpeed = (m_curMoveX/Screen.width)*(0.4f-(Time.time - m_startTime)) * 1.8f;
			
			m_doFastWipe = (Time.time - m_startTime) < 0.4f;
			m_curSnapSpeed = 0;
		}
		
		if(Input.GetMouseButton(0))
		{
			//drag!
			m_curMoveX = (m_startInputX - Input.mousePosition.x);
			transform.position = transform.right*(m_startX - (m_curMoveX/Screen.width));
		}
		else if(m_doFastWipe)
		{
			//continue movement for fast wipe:
			m_fastWipeSpeed*= 1.0f-delta*3.4f;
			transform.position -= transform.right*m_fastWipeSpeed;
			if(Mathf.Abs(m_fastWipeSpeed) < 0.01f)
			{
				m_doFastWipe = false;
			}
		}
		else
		{
			//move to x index
			float dif = (transform.position.x-limitedX);
			m_curSnapSpeed = Mathf.Min(m_snapSpeed,m_curSnapSpeed + (m_snapSpeed)*delta);
			transform.position -= transform.right*dif*m_curSnapSpeed*delta;
		}
		
		SetDot((int)(-limitedX),m_forceSetDot);
		
		m_forceSetDot = false;
	}
	
	//after purchasing.
	void LookForPurchasedItems()
	{
		if(m_storeKit.HasProduct(InAppPurchases.eProduct.missionPack1) && false == m_addedMissionPack)
		{
			m_addedMissionPack = true;
			
			m_missionPackScreen.position += Vector3.up*100;
			
			//enable missioncount
			CreateDots(m_missionCount+m_missionCountPack1+m_adCount+1);
			m_forceSetDot = true;
			
			//add new missionscreens
			for(int i = 0; i < m_missionCountPack1; ++i)
			{
				Vector3 missionScreenPos = new Vector3(1+i+m_missionCount,0,0);
				GameObject o = Instantiate(m_missionScreen,
					Vector3.zero,
					Quaternion.identity) as GameObject;
				o.transform.parent = transform;
				o.transform.localPosition = missionScreenPos;
				o.name = "missionPlayBtn"+(i+m_missionCount);
			
				//if there are more than one mission, give them unique numbers.
				//then, when the mission is chosen, choose the right one.
			}
			
			m_adScreen.localPosition = new Vector3(1+m_missionCountPack1+m_missionCount,0,0);
			m_adScreen2.localPosition = new Vector3(2+m_missionCountPack1+m_missionCount,0,0);
		}
	}
	
	void SetDot(int index, bool forceSet = false)
	{
		if((int)Mathf.Round(m_startX) != index || forceSet)
		{
			for(int i = 0; i < m_dots.Length; ++i)
			{
				Color c = m_dots[i].color;
				c.a = 0.2f;
				m_dots[i].color = c;
			}
			Color cc = m_dots[index].color;
			cc.a = 1;
			m_dots[index].color = cc;
		}
	}
	
	private float m_startInputX;
	private float m_startX;
	private float m_startTime;
	private bool m_doFastWipe = false;
	private float m_fastWipeSpeed;
	private float m_curSnapSpeed = 0;
}
