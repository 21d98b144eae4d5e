/*
 * Stand-in for the leaderboard and achievements service (not the service): prints each call and
 * keeps the best score per board and the progress per achievement.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameCenterHandler : MonoBehaviour
{
	private static Dictionary<string, int> m_bestScores = new Dictionary<string, int>();
	private static Dictionary<string, float> m_progress = new Dictionary<string, float>();

	public void ShowLeaderboard()
	{
		Debug.Log( "GameCenter: leaderboard shown" );
	}

	public void ShowAchievements()
	{
		Debug.Log( "GameCenter: achievements shown" );
	}

	public void ReportProgress( string achievementId, float percent )
	{
		m_progress.TryGetValue( achievementId, out float old );
		m_progress[achievementId] = Mathf.Clamp( percent, old, 100 );
		Debug.Log( "GameCenter: progress " + achievementId + " " + m_progress[achievementId] + "%" );
	}

	public void ReportScore( string leaderboardId, int score )
	{
		if( !m_bestScores.TryGetValue( leaderboardId, out int best ) || score > best )
		{
			m_bestScores[leaderboardId] = score;
		}
		Debug.Log( "GameCenter: score " + leaderboardId + " " + score + " (best " + m_bestScores[leaderboardId] + ")" );
	}
}
