/*
 * Runs a mission's countdown and its single ending. Once the intro is over, Update advances
 * mission time and shows the time left as m:ss. When the time runs out, the mission ends as a win
 * under the speed criterion and as a failure otherwise. EndMission runs only once: it stops all
 * audio, reports achievements and a time bonus on success, plays the result sound, saves the level
 * best, shows the end menu and updates the saved total of bests.
 */
using UnityEngine;

public class MissionControl : MonoBehaviour
{
    public  int             m_timeLimitSec = 120;
              
    public  GameGui         m_gameGui;
    public  TrafficManager  m_trafficManager;
    public  IntroOutro      m_introOutro;
    public  AudioClip       m_failClip;
    public  eWinCriterion   m_winCriterion;

    private float           m_missionTime;
    private bool            m_missionIsOver;
    private GameCenterHandler m_gameCenter;

    void Start()
    {
        this.m_gameCenter = (GameCenterHandler)FindObjectOfType(typeof(GameCenterHandler));
    }

    /// <summary>
    /// This guard turns later calls into no-ops, so a timeout and any other ending cannot both run.
    /// </summary>
    public void EndMission(bool success, string failMsg = "")
    {
        if (!this.m_missionIsOver)
        {
            this.m_missionIsOver = true;

            foreach (var audioSource in FindObjectsOfType(typeof(AudioSource)) as AudioSource[])
            {
                audioSource.Stop();
            }

            // The level ident is the scene index minus one, so the per-level keys are "h0", "h1"
            // and so on.
            int     lLevelIdent = Application.loadedLevel - 1;
            Vehicle lPlayerCar = this.m_trafficManager.GetPlayerCar();

            if (success)
            {
                if (null != this.m_gameCenter)
                {
                    // A win reports at most one achievement: levels 6 and 12 report their
                    // mission-set wins, and only other levels can report the full-health one.
                    if (lLevelIdent == 6)
                        this.m_gameCenter.ReportProgress("winmissions1", 100);
                    else if (lLevelIdent == 12)
                        this.m_gameCenter.ReportProgress("winmissions2", 100);
                    else if (lPlayerCar.GetHealth() == lPlayerCar.GetMaxHealth())
                        this.m_gameCenter.ReportProgress("invincible", 100);
                }

                // The bonus is the whole seconds left, doubled: with a 120 s limit and 45.7 s
                // elapsed, 75 remain, so 150 is added.
                int score       = this.m_timeLimitSec - (int)this.m_missionTime;
                Vector3 scorePos = lPlayerCar.transform.position + (Vector3.up * 2.4f);
                scorePos.x      = Mathf.Clamp(scorePos.x, -4.5f, 4.5f);

                this.m_gameGui.ChangeScoreBy(score * 2, scorePos, true);
            }
            else
            {
                this.audio.pitch = 1.5f;
                this.audio.clip = this.m_failClip;
            }

            this.audio.Play();

            int missionScore = this.m_gameGui.GetScore();
            // The score is raised to at least 1, so any finished mission beats a best that was
            // never saved and reads as 0.
            if (missionScore < 1)
                missionScore = 1;

            // The record flag is computed for failures as well, but the best is only written on
            // success.
            bool recordBreaking = PlayerPrefs.GetInt("h" + lLevelIdent) < missionScore;
            this.m_introOutro.ShowMovieBars(true);

            if (success)
            {
                if (recordBreaking)
                {
                    PlayerPrefs.SetInt("h" + (Application.loadedLevel - 1), missionScore);
                }
            }

            this.m_gameGui.ShowEndMenu(success, failMsg, recordBreaking, missionScore);

            int totalScore = 0;
            // Adds up the bests of all level keys; the saved total and the reported score only
            // ever go up.
            for (int i = 0; i < Application.levelCount - 1; ++i)
                totalScore += PlayerPrefs.GetInt("h" + i);

            if (totalScore > 0 && totalScore > PlayerPrefs.GetInt("score"))
            {
                PlayerPrefs.SetInt("score", totalScore);
                if (null != this.m_gameCenter)
                    this.m_gameCenter.ReportScore("earnedmoney", totalScore);
            }
            
        }
    }

    public bool IsMissionOver()
    {
        return this.m_missionIsOver;
    }

    void Update()
    {
        if (this.m_introOutro.IsIntroOver())
        {
            this.m_missionTime += Time.deltaTime * Time.timeScale;
            int timeLeft = this.m_timeLimitSec - (int)this.m_missionTime;

            // The cast truncates, so the time hits zero only one full second after 0:00 first
            // shows: at 120.4 s, 120 - 120 = 0.
            if (timeLeft < 0)
            {
                if (this.m_winCriterion == eWinCriterion.speed)
                {
                    this.EndMission(true);
                }
                else
                {
                    this.EndMission(false, "MISSION_FAIL_TIME");
                }
            }
            else
            {
                string seconds = (timeLeft % 60).ToString();
                if (seconds.Length < 2)
                    seconds = "0" + seconds;

                // 75 seconds left shows as 1:15, and 5 seconds as 0:05.
                this.m_gameGui.SetTimeText((int)(timeLeft / 60f) + ":" + seconds);
            }
        }
    }
}
