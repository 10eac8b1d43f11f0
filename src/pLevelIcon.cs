/*
 * Shows one level's number and star rating on a level-select icon, using progress saved through
 * pSaver. initNumber passes the number to the parent's pGroundM, then compares it with the saved
 * "levelsCompleted": later levels are locked with the button disabled, the next level is shown
 * plainly, and earlier levels are dimmed or given stars from saved turn counts. openLevel sends
 * the stored number to pLocation.LOCATION.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class pLevelIcon : MonoBehaviour
{
	public Button button;

	public Text tLevelNum;

	public pStarL star1;
	public pStarL star2;
	public pStarL star3;
	public int stars;

	public GameObject lockObj;

	private int levelNum;
	
	// Init
	private void Start()
	{
		// When the parent has any local rotation, its world rotation is cleared and this icon is
		// turned -90 degrees about Y.
		if (transform.parent.transform.localEulerAngles.magnitude > 0)
		{
			transform.parent.transform.eulerAngles = Vector3.zero;
			transform.eulerAngles = new Vector3(0, -90, 0);
		}
	}
	
	// Init number
	public void initNumber(int levelNum_)
	{
		this.levelNum = levelNum_;
		
		tLevelNum.text = this.levelNum.ToString();

		pGroundM groundM = transform.parent.GetComponent<pGroundM>();
		groundM.initNumber(this.levelNum);

		int completed = pSaver.saver().loadInt("levelCompleted" + this.levelNum);
		int levelsCompleted = pSaver.saver().loadInt("levelsCompleted");
		// With levelsCompleted = 3, level 5 is locked, level 4 is the next playable one, and
		// levels 1 to 3 take the else branch.
		if (this.levelNum > (levelsCompleted + 1))
		{
			tLevelNum.gameObject.SetActive(false);
			star1.gameObject.SetActive(false);
			star2.gameObject.SetActive(false);
			star3.gameObject.SetActive(false);
			
			lockObj.SetActive(true);
		}
		else if (this.levelNum == (levelsCompleted  + 1))
		{
			this.levelNum = levelsCompleted + 1;
		}
		else
		{
			// A past level with no saved completion draws its stars and number at quarter alpha.
			if (completed == 0)
			{
				Color c = Color.white;
				c.a = 0.25f;
				
				star1.starBase.GetComponent<SpriteRenderer>().color = c;
				star2.starBase.GetComponent<SpriteRenderer>().color = c;
				star3.starBase.GetComponent<SpriteRenderer>().color = c;
				
				tLevelNum.color = c;
			}
			else
			{
				// Each later test overwrites stars. For example, turns 12, turns2 15 and turns3 10
				// fill the second star only, leaving stars = 2.
				star1.setFull(true);
				stars = 1;

				int turns = pSaver.saver().loadInt("turns#" + this.levelNum);
				int turns2 = pSaver.saver().loadInt("turns2#" + this.levelNum);
				int turns3 = pSaver.saver().loadInt("turns3#" + this.levelNum);

				if (turns <= turns2)
				{
					star2.setFull(true);
					stars = 2;
				}

				if (turns <= turns3)
				{
					star3.setFull(true);
					stars = 3;
				}
			}
		}
		
		// This uses the same test as the lock branch, so only locked icons lose their button.
		if (this.levelNum > (levelsCompleted  + 1))
		{
			button.enabled = false;
		}
	}
	
	// Open
	public void openLevel()
	{
		pLocation.LOCATION.openLevel(this.levelNum);
	}
}
