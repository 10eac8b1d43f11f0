using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Black full-screen fade. Lives on the main object, which it keeps across scene loads.
/// </summary>
public class pDim : MonoBehaviour
{
	public static pDim DIM = null;

	public Image dim;

	private Action callback;
	private bool isUnDim;
	private float speed;
	private int dir = 0;

	private void Awake()
	{
		// First instance wins
		if (DIM)
		{
			return;
		}
		DIM = this;

		DontDestroyOnLoad(gameObject);
	}

	// Dim in, call back, then dim out when isUnDim
	public void startDim(Action callback_, bool isFast, bool isUnDim_)
	{
		callback = callback_;
		isUnDim = isUnDim_;
		speed = isFast ? 4f : 1f;
		dir = 1;
	}

	// Dim out
	public void unDim(bool isFast)
	{
		callback = null;
		speed = isFast ? 4f : 1f;
		dir = -1;
	}

	private void Update()
	{
		if (dir == 0)
		{
			return;
		}

		Color c = dim.color;
		c.a = Mathf.Clamp01(c.a + dir * speed * Time.deltaTime);
		dim.color = c;

		if (dir > 0 && c.a >= 1f)
		{
			dir = isUnDim ? -1 : 0;
			if (callback != null)
			{
				callback();
			}
		}
		else if (dir < 0 && c.a <= 0f)
		{
			dir = 0;
		}
	}
}
