using UnityEngine;

/// <summary>
/// A tile of the level map.
/// </summary>
public class pGroundM : MonoBehaviour
{
	public int levelNum;

	public void initNumber(int levelNum_)
	{
		levelNum = levelNum_;
		name = "level" + levelNum_;
	}
}
