/*
 * Drives the car selection screen. Start restores the saved "activeCar" choice from PlayerPrefs
 * and sizes the background. Each frame, LookForUnlockedProducts checks the store for new
 * purchases. While this object sits near x = 0, a tap on an unlocked car selects that car and
 * saves the choice. A tap on a locked car starts a purchase and records it, so the car is selected
 * once the purchase completes. The play button initialises the TrafficManager and destroys this
 * screen.
 */
using UnityEngine;

public class CarSelectGUI : MonoBehaviour 
{
	//prefabs
	public GameObject m_loadingPrefab;
	
	
	//button stuff
	public GameObject m_playBtn,m_playTxt;
	
	public GUITexture m_bg;
	public GUITexture m_car0,m_car0_unselected;
	public GUITexture m_car1,m_car1_unselected,m_car1_locked;
	public GUITexture m_car2,m_car2_unselected,m_car2_locked;
	public GUITexture m_car3,m_car3_unselected,m_car3_locked;
	
	public GUIText m_selectCarText,m_cabrioName,m_ottoSubTitle,m_tankSubTitle;
	public GUIText m_flotterOttoName,m_tankName;
	public GUIText m_alienName,m_alienSubTitle;
	
	private InAppPurchases m_storeKit;
	
	// Use this for initialization
	void Start () 
	{	
		// Update hit-tests against this layer, so it must be set here before any input is handled.
		m_guiLayer = Camera.main.GetComponent<GUILayer>();
		
		m_storeKit = FindObjectOfType(typeof(InAppPurchases)) as InAppPurchases;
		
		// Any stored value other than 1, 2 or 3, including the default 0, falls back to car 0.
		if(PlayerPrefs.GetInt("activeCar",0) == 1)
		{
			SelectCar(1);
		}
		else if(PlayerPrefs.GetInt("activeCar",0) == 2)
		{
			SelectCar(2);
		}
		else if(PlayerPrefs.GetInt("activeCar",0) == 3)
		{
			SelectCar(3);
		}
		else
		{
			SelectCar(0);
		}
		
		// The margin is 4% of the width and 2% of the height on each side; on a 1000x500 screen,
		// x=40 and y=10, which gives an inset of 920x480.
		float x = Screen.width*0.04f;
		float y = Screen.height*0.02f;
		m_bg.pixelInset = new Rect(x,y,Screen.width-x*2,Screen.height-y*2);
		
		
		
		
	}

	// Update is called once per frame
	void Update () 
	{	
		// Taps are ignored for the first second, so a touch carried over from the previous screen
		// does not select a car.
		m_timeSinceStart += Time.deltaTime;
		LookForUnlockedProducts();
		
		//look if any objects or stuff are hit if the object is on screen.
		if(transform.position.x > -0.5f)
		{
			if(transform.position.x < 0.5f)
			{
	            Vector3 l_v3Pos = Util.GetInput();
	
	            // Hits are matched by GameObject name, so every texture needs a distinct name; the
	            // selected and unselected textures of a car both select that car.
	            GUIElement hit = m_guiLayer.HitTest(l_v3Pos);
	            if (null != hit && m_timeSinceStart > 1)
	            {
					if(hit.gameObject.name == m_car0.gameObject.name || hit.gameObject.name == m_car0_unselected.gameObject.name)
					{
						SelectCar(0);
						PlayerPrefs.SetInt("activeCar",0);
					}
					else if(hit.gameObject.name == m_car1.gameObject.name || hit.gameObject.name == m_car1_unselected.gameObject.name)
					{
						SelectCar(1);
						PlayerPrefs.SetInt("activeCar",1);
					}
					else if(hit.gameObject.name == m_car2.gameObject.name || hit.gameObject.name == m_car2_unselected.gameObject.name)
					{
						SelectCar(2);
						PlayerPrefs.SetInt("activeCar",2);
					}
					else if(hit.gameObject.name == m_car3.gameObject.name || hit.gameObject.name == m_car3_unselected.gameObject.name)
					{
						SelectCar(3);
						PlayerPrefs.SetInt("activeCar",3);
					}
					else if(hit.gameObject.name == m_car1_locked.gameObject.name)
					{
						//buy the product
						m_storeKit.TryBuyProduct(InAppPurchases.eProduct.car1);
						// The flag lets LookForUnlockedProducts select this car when the purchase
						// arrives, instead of restoring the saved car.
						m_selectCar1 = true;
					}
					else if(hit.gameObject.name == m_car2_locked.gameObject.name)
					{
						m_storeKit.TryBuyProduct(InAppPurchases.eProduct.car2);
						m_selectCar2 = true;
					}
					else if(hit.gameObject.name == m_car3_locked.gameObject.name)
					{
						m_storeKit.TryBuyProduct(InAppPurchases.eProduct.car3);
						m_selectCar3 = true;
					}
					else if(hit.transform.position == m_playBtn.transform.position)
					{
						TrafficManager mgr = FindObjectOfType(typeof(TrafficManager)) as TrafficManager;
						if(null != mgr)
						{
							mgr.Init();
						}
					
						// Once this object is destroyed, its Update no longer runs, which ends
						// input handling for this screen.
						Destroy(gameObject);
	            	}
	            }
	            m_selectCarText.text = LNG.Get("SELECTCAR");
				m_cabrioName.text = LNG.Get("STANDARDCARNAME");
			}
		}
	}
	
	void SelectCar(int index)
	{
		m_car0.enabled = (0 == index);
		m_car0_unselected.enabled = (0 != index);
		
		// While a car's locked texture is enabled, its normal textures are left as they are, so a
		// saved but locked car is not shown as selected until it unlocks.
		if(false == m_car1_locked.enabled)
		{
			m_car1.enabled = (1 == index);
			m_car1_unselected.enabled = (1 != index);
		}
		
		if(false == m_car2_locked.enabled)
		{
			m_car2.enabled = (2 == index);
			m_car2_unselected.enabled = (2 != index);
		}
		
		if(false == m_car3_locked.enabled)
		{
			m_car3.enabled = (3 == index);
			m_car3_unselected.enabled = (3 != index);
		}
		
		
		
		// The selected car's labels are drawn white and all others gray.
		m_cabrioName.material.color = (0 == index) ? Color.white : Color.gray;
		m_flotterOttoName.material.color = (1 == index) ? Color.white : Color.gray;
		m_ottoSubTitle.material.color = (1 == index) ? Color.white : Color.gray;
		m_tankName.material.color = (2 == index) ? Color.white : Color.gray;
		m_tankSubTitle.material.color = (2 == index) ? Color.white : Color.gray;
		m_alienName.material.color = (3 == index) ? Color.white : Color.gray;
		m_alienSubTitle.material.color = (3 == index) ? Color.white : Color.gray;
	}
	
	//add new purchased cars.
	bool m_addedCar1 = false;
	bool m_addedCar2 = false;
	bool m_addedCar3 = false;
	/// <summary>
	/// Each car is processed once, guarded by its m_addedCar flag. For example, if car 2 is bought
	/// after a tap on its locked texture, m_selectCar2 is true, so activeCar is set to 2, selected
	/// and saved.
	/// </summary>
	void LookForUnlockedProducts()
	{
		//only do this once
		if(m_storeKit.HasProduct(InAppPurchases.eProduct.car1) && false == m_addedCar1)
		{
			m_addedCar1 = true;
			m_car1_locked.enabled = false;
			int activeCar = (false == m_selectCar1) ? PlayerPrefs.GetInt("activeCar",0) : 1;
			SelectCar(activeCar);
			PlayerPrefs.SetInt("activeCar",activeCar);
		}
		
		if(m_storeKit.HasProduct(InAppPurchases.eProduct.car2) && false == m_addedCar2)
		{
			m_addedCar2 = true;
			m_car2_locked.enabled = false;
			int activeCar = (false == m_selectCar2) ? PlayerPrefs.GetInt("activeCar",0) : 2;
			SelectCar(activeCar);
			PlayerPrefs.SetInt("activeCar",activeCar);
		}
		
		if(m_storeKit.HasProduct(InAppPurchases.eProduct.car3) && false == m_addedCar3)
		{
			m_addedCar3 = true;
			m_car3_locked.enabled = false;
			int activeCar = (false == m_selectCar3) ? PlayerPrefs.GetInt("activeCar",0) : 3;
			SelectCar(activeCar);
			PlayerPrefs.SetInt("activeCar",activeCar);
		}
	}
	
	//for selecting cars.
	
	
	//GUI layer.
	private GUILayer m_guiLayer;
	private bool m_selectCar1 = false;
	private bool m_selectCar2 = false;
	private bool m_selectCar3 = false;
	
	/// <summary>
	/// Counts seconds since this screen started and gates input in Update.
	/// </summary>
	private float m_timeSinceStart = 0;
}
