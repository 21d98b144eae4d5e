/*
 * Runs the store screen for one product. Taps found by hit-testing the main camera's GUI layer
 * either start a purchase or restore products through the store object. Either tap locks both
 * buttons for m_busyDuration seconds. Every frame it also refreshes the buy label, the subtitle
 * and the price text.
 */
using UnityEngine;

public class PurchaseProductGui : MonoBehaviour
{
	public InAppPurchases m_storeKit;
	public InAppPurchases.eProduct m_product;
	public GameObject m_buyBtn;
	public string m_title_lng_key;
	public GUIText m_title;
	public GUIText m_subtitle;
	public GUIText m_pricetag;
	public GUIText m_btnRestoreProducts;
	public GUITexture m_unlockedTex;
	public GameObject m_loadingPrefab;
	
	private GUILayer m_guiLayer;
	
	void Start ()
	{
		m_guiLayer = Camera.main.GetComponent<GUILayer>();
		m_btnRestoreProducts.text = LNG.Get("RESTORE");
	}

	private float m_busyTime = 0.0f;
	public float m_busyDuration = 6.0f;

    void Update()
    {
        Vector3 inputPosition = Util.GetInput();
		// Busy while the time is before the lock's end; a tap at 10s locks input until 16s with
		// the default duration.
		bool isBusy = (Time.time < m_busyTime);

        if (Vector3.zero != inputPosition)
        {
            GUIElement element = m_guiLayer.HitTest(inputPosition);
            if(null != element && (!isBusy))
            {
                if(element.transform.name == m_buyBtn.transform.name)
                {
					m_busyTime = Time.time + m_busyDuration;
					if(!m_storeKit.TryBuyProduct(m_product))
					{
                    
					}
                }
                else if(element.transform.name == m_btnRestoreProducts.transform.name)
				{
					m_busyTime = Time.time + m_busyDuration;
					m_storeKit.RestoreProducts();
					m_btnRestoreProducts.text = LNG.Get("LOADING");
				}
            }
        }
		
		// The busy label stays until the lock expires, whatever the store replies.
		m_buyBtn.guiText.text = (!isBusy) ? LNG.Get("MENU_BUY") : LNG.Get("MENU_BUSY");
		m_subtitle.text = LNG.Get("MISSIONPACK_SUBTITLE");
		m_pricetag.text = m_storeKit.GetProductPrice(m_product);
    }	
}
