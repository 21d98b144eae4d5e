using UnityEngine;

public class GameCenterGUI : MonoBehaviour 
{
	//object
	public GameObject m_leaderboardButton;
	public GameObject m_achievementsButton;
	
	public GUIText m_ltext;
	public GUIText m_atext;
	public GUIText m_highscoreText;
	
	public GameCenterHandler m_gcHandler;
	
	public GameObject m_noConnectionThingy;
	
	private GUILayer m_guiLayer;
	
	// Use this for initialization
	void Start () 
	{
		m_guiLayer = Camera.main.GetComponent<GUILayer>();
		
		m_highscoreText.text = LNG.Get("YOURHIGHSCORE")+"\n"+"$"+PlayerPrefs.GetInt("score");
	}
	
	// Update is called once per frame
	void Update () 
	{
		//look if any objects or stuff are hit if the object is on screen.
		if(transform.position.x > -0.5f)
		{
			if(transform.position.x < 0.5f)
			{
	            Vector3 l_v3Pos = Util.GetInput();
	
        	    if (Vector3.zero != l_v3Pos)
	            {
	                GUIElement hit = m_guiLayer.HitTest(l_v3Pos);
	                if (null != hit)
	                {
						if(hit.name == m_leaderboardButton.name)
						{
							m_gcHandler.ShowLeaderboard();
						}
						else if(hit.name == m_achievementsButton.name)
						{
							m_gcHandler.ShowAchievements();	
						}
						
		            }
	            }
				
				m_ltext.text = LNG.Get("LEADERBOARD");
				m_atext.text = LNG.Get("ACHIEVEMENTS");
			}
		}
	}
	
}
