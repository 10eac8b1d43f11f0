using UnityEngine;

/// <summary>
/// Leaderboard of the stars earned over the completed levels.
/// </summary>
public class pGameCenter : MonoBehaviour
{
	public static pGameCenter GC = null;

	private string leaderboard = "totalStars";

	private void Awake()
	{
		if (GC)
		{
			return;
		}
		GC = this;
	}

	public void showLeadreboards()
	{
		Social.ShowLeaderboardUI();
	}

	// Stars counted as the level map counts them from the saved turns and thresholds.
	public void sendTotalScore()
	{
		int total = 0;
		int levelsCompleted = pSaver.saver().loadInt("levelsCompleted");
		for (int i = 1; i <= levelsCompleted; i++)
		{
			if (pSaver.saver().loadInt("levelCompleted" + i) == 0)
				continue;

			int turns = pSaver.saver().loadInt("turns#" + i);
			int stars = 1;
			if (turns <= pSaver.saver().loadInt("turns2#" + i))
				stars = 2;
			if (turns <= pSaver.saver().loadInt("turns3#" + i))
				stars = 3;
			total += stars;
		}

		Social.ReportScore(total, leaderboard, (bool success) => { });
	}
}
