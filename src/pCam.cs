/*
 * Drives the level camera, which is parented to the hero. In normal play it eases its local
 * rotation toward a fixed angle and fades blocks between hero and camera each frame. In observe
 * mode it flies along a half-circle between a spot near the hero and a spot facing the exit,
 * pauses, and flies back, again and again. observe schedules startObserve, LateUpdate advances the
 * progress counter through stepObserve, and both spots come from raycasts onto a sphere built
 * around the farthest pair of level blocks. returnCam flies the camera home and camReturned hands
 * control back to pGame; a zero delay selects manual mode, which rises first and then follows
 * swipes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class pCam : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; other classes reach the camera through this.
	/// </summary>
	public static pCam CAM;
	public bool isObservable = true;
	public bool isAutoFieldOfView;
	public bool isCamDirToCenter;
	public bool isCamReflect = true;
	public bool isObserve;
	public bool isObserveManual;
	public float xCamHeight = 1f;

	/// <summary>
	/// Base height factor. It is captured only in automatic mode, so each manual init sets
	/// xCamHeight from it by xCamRise instead of compounding.
	/// </summary>
	float xCamHeight0 = 1f;
	float xCamRise = 1.1f;
	float stabRotSpeed = 0.015f;
	float transparencyWide = 3.5f;
	List<pBlock> lTransparent = new List<pBlock>();

	float camTargetHeight;
	float R1 = 1f;
	float R2 = 1f;
	float R = 1f;
	float RR = 1f;

	int dirObserve = 1;
	/// <summary>
	/// Progress along the current leg, from 0 to fcObserve; -1 marks a pause. Legs last fcObserve0
	/// units in automatic mode and fcObserve1 in manual mode.
	/// </summary>
	float fObserve = -1f;
	float fcObserve = -1f;
	float fcObserve0 = +200;
	float fcObserve1 = +20;
	float observeDumping = +0.15f;
	bool isRise = true;

	GameObject cam;
	GameObject target;

	Vector3 posHero;
	Vector3 posTarget;

	Vector3 posCamHero;
	Vector3 posCamTarget;
	Vector3 posCam;

	Vector3 posLookHero;
	Vector3 posLookTarget;
	Vector3 posLook;

	Vector3 posCamHero0;
	Vector3 posLookHero0;

	Vector3 posCenter;
	Vector3 posCenterH;

	pBlock block1;
	pBlock block2;

	Vector3 vNorm;

	bool isInitFieldOfView;

	Vector2 vSwipe;
	public bool isReturn;
	int dirReturn = -1;
	float xSpeedReturn = 4.25f;

	void Awake()
	{
		CAM = this;
	}

	void Start()
	{
		transform.SetParent(pHero.HERO.transform);

		if (isObservable)
			observe(4f);
		else
			initObserve();

		pDim.DIM.unDim(true);
	}

	public void observe(float delay)
	{
		// Any pending startObserve or changeDir is cancelled below before rescheduling.
		if (delay == 0f)
			isObserveManual = true;
		else
			isObserveManual = false;

		initObserve();

		CancelInvoke();
		Invoke("startObserve", delay);
	}

	void LateUpdate()
	{
		// Restores last frame's faded blocks first, so only blocks hit this frame stay
		// transparent; during observe none are faded again.
		resetVisible();

		if (isObserve)
			stepObserve();
		else
		{
			stabRot();
			updateVisible();
		}
	}

	void stabRot()
	{
		if (pGame.GAME.isPaused || !pHero.HERO.isActive)
			return;

		Vector3 rot = transform.localEulerAngles;
		float y0 = 45f;
		float x0 = 40f;
		if (rot.y == y0 && rot.x == x0)
			return;

		if (rot.y != y0)
		{
			// Each angle moves 0.015 degrees per frame and snaps once it passes the goal: y =
			// 44.99 becomes 45.005, then 45.
			int dir = y0 > rot.y ? +1 : -1;
			rot.y += stabRotSpeed * dir;
			if (dir > 0 && rot.y > y0 || dir < 0 && rot.y < y0)
				rot.y = y0;
		}

		if (rot.x != x0)
		{
			int dir = x0 > rot.x ? +1 : -1;
			rot.x += stabRotSpeed * dir;
			if (dir > 0 && rot.x > x0 || dir < 0 && rot.x < x0)
				rot.x = x0;
		}

		transform.localEulerAngles = rot;
	}

	void resetVisible()
	{
		foreach (pBlock w in lTransparent)
			delTransparent(w);
		lTransparent.Clear();
	}

	void updateVisible()
	{
		Transform tH = pHero.HERO.transform;
		// Rays start from four points 3.5 units around the hero, along its local forward, back,
		// right and left.
		Vector3 pos = tH.position + tH.rotation * Vector3.forward * transparencyWide;
		rayCast(pos);
		pos = tH.position + tH.rotation * Vector3.back * transparencyWide;
		rayCast(pos);
		pos = tH.position + tH.rotation * Vector3.right * transparencyWide;
		rayCast(pos);
		pos = tH.position + tH.rotation * Vector3.left * transparencyWide;
		rayCast(pos);
	}

	void rayCast(Vector3 pos)
	{
		RaycastHit[] hits = Physics.RaycastAll
		(pos, transform.position - pos);

		foreach (RaycastHit h in hits)
		{
			// Hits farther from the camera than the hero is are skipped.
			if ((h.point - transform.position).magnitude >
			(pHero.HERO.transform.position - transform.position).magnitude)
				continue;
			GameObject obj = h.collider.gameObject;
			pBlock w = obj.GetComponent<pBlock>();
			if (w)
				addTransparent(w);
		}
	}

	void addTransparent(pBlock block)
	{
		// The four rays can hit the same block, so duplicates are ignored.
		if (lTransparent.IndexOf(block) >= 0) return;
		block.setTransparent();
		lTransparent.Add(block);
	}

	void delTransparent(pBlock walkable)
	{
		walkable.setBase();
	}

	void startObserve()
	{
		isObserve = true;
		isRise = true;
		dirObserve = +1;
		fObserve = 0;

		vSwipe = Vector2.zero;

		if (isObserveManual)
			fcObserve = fcObserve1;
		else
			fcObserve = fcObserve0;

		pGame.GAME.startObserve();
	}

	void initObserve()
	{		
		// Automatic mode records the base factor; manual mode raises the height to base × 1.1.
		if (!isObserveManual)
			xCamHeight0 = xCamHeight;
		else
			xCamHeight = xCamHeight0 * xCamRise;

		cam = gameObject;
		target = pExit.EXIT.gameObject;

		posHero = pHero.HERO.transform.position;

		posCamHero = cam.transform.position;
		if (!isObserveManual)
			posCamHero0 = posCamHero;

		posTarget = target.transform.position;

		// Order matters: initSphere reads posCamHero, initFieldOfView needs block1 and block2 from
		// initSphere, and initLook runs after updateSphere.
		initSphere();
		initNorm();
		initFieldOfView();
		updateSphere();
		initLook();
	}

	void initLook()
	{
		// The look point lies along the camera's forward axis, 2.5 units farther than the hero.
		float d = (posHero - posCamHero).magnitude + 2.5f;
		posLookHero = cam.transform.position +
		cam.transform.rotation * Vector3.forward * d;

		if (!isObserveManual)
			posLookHero0 = posLookHero;

		posLook = posLookHero;

		if (isObserveManual)
			posLookTarget = posCenter;
		else
			posLookTarget = target.transform.position;
	}

	void initSphere()
	{
		float d = 0;
		pBlock[] blocks = pLevel.LEVEL.GetComponentsInChildren<pBlock>();

		if (blocks.Length == 0)
		{
			posCenter = Vector3.zero;
			return;
		}

		if (blocks.Length == 1)
			block1 = block2 = blocks[0];
		else
		{
			// Checks every pair, leaving block1 and block2 as the farthest pair and d as their
			// distance; one block gives d = 0.
			for (int i = 0; i < blocks.Length - 1; i++)
			{
				pBlock b1 = blocks[i];
				for (int j = i + 1; j < blocks.Length; j++)
				{
					pBlock b2 = blocks[j];
					float di = (b1.transform.position -
					b2.transform.position).magnitude;
					if (di > d)
					{
						d = di;
						block1 = b1;
						block2 = b2;
					}
				}
			}
		}

		posCenter = (block1.transform.position +
		block2.transform.position) / 2;

		R1 = (posCamHero - posCenter).magnitude;

		Vector3 h = block2.transform.position -
		block1.transform.position;
		// With d = 16: (12 + 4) × xCamHeight, so R2 = 8 + 16 = 24 when xCamHeight is 1.
		camTargetHeight = 12f + Mathf.Pow(h.magnitude, 0.5f);
		camTargetHeight *= xCamHeight;

		R2 = d / 2 + camTargetHeight;

		R = R1;
	}

	void initNorm()
	{
		vNorm = pHero.HERO.transform.rotation * Vector3.up;
	}

	void initFieldOfView()
	{
		// Runs once, so repeated observe calls do not stack the field-of-view scaling.
		if (isInitFieldOfView)
			return;

		isInitFieldOfView = true;

		if (isAutoFieldOfView)
		{
			Vector3 v = block2.transform.position -
			block1.transform.position;
			GetComponent<Camera>().fieldOfView = 80 +
			Mathf.Pow(v.magnitude, 0.6f);
		}

		float k = (float)Screen.height / Screen.width;
		float k0 = 1.775f;

		// Widens only on screens taller than 1.775:1; at 2400×1080, k ≈ 2.22, so the field of view
		// grows by about 1.18.
		if (k > k0)
		{
			float d = Mathf.Pow(k / k0, 0.75f);
			GetComponent<Camera>().fieldOfView *= d;
		}
	}

	void stepObserve()
	{
		if (fObserve < 0)
		{
			// While paused, only manual mode responds, to swipes.
			if (isObserveManual)
				checkSwipeCam();
			return;
		}

		float f = fObserve / fcObserve * Mathf.PI;
		// Progress eases in and out: with fcObserve 200 it adds 0.15 at the start and 1.15 at the
		// midpoint.
		float k = observeDumping + Mathf.Abs(Mathf.Sin(f));
		fObserve += k;

		if (fObserve > fcObserve)
			fObserve = fcObserve;

		stepSphere();

		if (isObserveManual)
		{
			// In manual mode, the first leg only moves the camera onto the growing sphere; the arc
			// is used later, when returning.
			if (isRise)
			{
				stepRise();
				stepLook();
				stepRot();
				checkStopRise();
			}
			else
			{
				stepPos();
				stepLook();
				stepRot();
				checkStopObserve();
			}
		}
		else
		{
			stepPos();
			stepLook();
			stepRot();
			checkStopObserve();
		}
	}

	void stepRise()
	{
		cam.transform.position = posCam;
	}

	void checkStopRise()
	{
		if (fObserve >= fcObserve)
		{
			isRise = false;
			fObserve = -1f;
			// Rising ends in a pause where swipes take over.
			pGame.GAME.swipeToObserve.SetActive(true);
		}
	}

	void checkSwipeCam()
	{
		if (!isObserveManual)
			return;

		if (!pGame.GAME.isPausedMenu && Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				Vector2 v = Input.GetTouch(0).deltaPosition;
				if (v.magnitude != 0)
					vSwipe = v * 0.12f;
			}
		}

		if (vSwipe.magnitude > 0.001f)
		{
			if (Mathf.Abs(vSwipe.x) > 0.001f)
				swipeCam_x();

			vSwipe *= 0.96f;
		}
	}

	void swipeCam_x()
	{
		Quaternion q = pHero.HERO.transform.rotation;
		Vector3 vUp = q * Vector3.up;

		Vector3 v = vUp * vSwipe.x;

		// Mirrors the camera through the center while keeping its height along vUp, so posCenterH
		// lies on the up axis through the center at camera height.
		Vector3 h = Vector3.Reflect(posCenter - posCam, vUp);

		posCamTarget = posCenter + h;
		posCenterH = (posCam + posCamTarget) / 2;

		Vector3 r = posCam - posCenterH;

		// Turns the camera around that axis by the Euler angles vUp × swipe x.
		Vector3 rr = Quaternion.Euler(v) * r;

		posCam = posCenterH + rr;
		cam.transform.position = posCam;

		cam.transform.LookAt(posCenter);
		stepRot();

		GameObject ball = transform.GetChild(0).gameObject;
		ball.transform.position = posCenter;

		updateCams();
	}

	void stepSphere()
	{
		// The sphere radius moves linearly between R1 and R2 as progress runs.
		if (dirObserve > 0)
			R = R1 + (R2 - R1) * fObserve / fcObserve;
		else
			R = R2 + (R1 - R2) * fObserve / fcObserve;
		updateSphere();

		posCenterH = (posCamHero + posCamTarget) / 2;
		RR = (posCamTarget - posCamHero).magnitude / 2;
	}

	void updateSphere()
	{
		GameObject ball = transform.GetChild(0).gameObject;
		ball.transform.position = posCenter;
		ball.transform.localScale = Vector3.one * R * 2f;

		// Casts from 2R outside the hero back toward it, so the first surface hit along the
		// hero-to-camera line gives the new camera spot.
		Vector3 v1 = posCamHero - posHero;
		v1.Normalize();
		v1 *= R * 2f;

		RaycastHit hit;
		Physics.Raycast(posHero + v1, v1 * -1f, out hit);

		if (!isObserveManual || isReturn)
			posCamHero = hit.point;
		else
			posCam = hit.point;

		Vector3 targetPos = posTarget;

		Vector3 v2;
		// The direction from the target to its camera spot is chosen in order of priority: manual
		// mode, then anchor, then center, then reflection, then target rotation.
		if (isObserveManual)
			v2 = targetPos - posCenter;
		else if (pAnchor.ANCHOR)
			v2 = pAnchor.ANCHOR.transform.position - targetPos;

		else if (isCamDirToCenter)
		{
			v2 = targetPos - posCenter;
		}
		else if (isCamReflect)
		{
			// Reflecting over the up normal flips the vertical part of the starting camera-to-look
			// vector.
			v2 = Vector3.Reflect(posLookHero0 -
			posCamHero0, Vector3.up);
		}
		else
			v2 = target.transform.rotation * (posCamHero0 - posLookHero0);
		v2.Normalize();
		v2 *= R * 2f;

		Physics.Raycast(targetPos + v2, v2 * -1f, out hit);

		posCamTarget = hit.point;
		updateCams();
	}

	void updateCams()
	{
		transform.GetChild(1).gameObject.transform.position = posCamHero;
		transform.GetChild(2).gameObject.transform.position = posCamTarget;

		transform.GetChild(4).gameObject.transform.position = posLookHero;
		transform.GetChild(5).gameObject.transform.position = posLookTarget;
		transform.GetChild(6).gameObject.transform.position = posLook;
		transform.GetChild(7).gameObject.transform.position = posCenterH;
	}

	void stepPos()
	{
		// Moves the camera on a half-circle of radius RR around the midpoint of the two spots,
		// bulging toward v.
		Vector3 h1 = posCamHero - posCenterH;
		Vector3 h2 = posCamTarget - posCenterH;
		float k = Mathf.PI;

		float f = fObserve / fcObserve;
		int dir = dirObserve;
		// The first half turns away from the starting spot, and the second half turns back from
		// the ending spot. For example, f = 0.75 folds to 0.25, an angle of π/4 measured from the
		// far spot.
		if (f > 0.5f)
		{
			f = 1 - f;
			dir *= -1;
		}
		f *= k;

		Vector3 hh;

		Vector3 av = posCamTarget - posCamHero;
		av.Normalize();
		// v is perpendicular to both the hero's up axis and the line between the spots; its sign
		// picks the side of the arc.
		Vector3 v = Vector3.Cross(vNorm, av);
		if (isReturn)
		{
			if (dirReturn < 0)
				v *= -1;
		}
		else
			if (dirObserve < 0) v *= -1;

		if (dir > 0)
			hh = Vector3.RotateTowards(h1, v, f, 0);
		else
			hh = Vector3.RotateTowards(h2, v, f, 0);

		hh.Normalize();
		hh *= RR;

		posCam = posCenterH + hh;
		cam.transform.position = posCam;
	}

	void stepLook()
	{
		if (dirObserve > 0)
			posLook = posLookHero +
			(posLookTarget - posLookHero) *
			fObserve / fcObserve;
		else
			posLook = posLookTarget +
			(posLookHero - posLookTarget) *
			fObserve / fcObserve;
		cam.transform.LookAt(posLook);
	}

	void stepRot()
	{
		Vector3 r = cam.transform.localEulerAngles;
		// Removes roll so the horizon stays level.
		r.z = 0;
		cam.transform.localEulerAngles = r;
	}

	void checkStopObserve()
	{
		if (fObserve >= fcObserve)
		{
			fObserve = -1f;

			if (isReturn)
			{
				camReturned();
				return;
			}

			// Each completed leg pauses for 3 seconds, then changeDir reverses the direction and
			// restarts progress.
			Invoke("changeDir", 3f);	// задержка смены направления
		}
	}

	void changeDir()
	{
		dirObserve *= -1;
		fObserve = 0;
	}

	public void returnCam()
	{
		CancelInvoke();

		// Finishes at once when not observing or when the camera is already at its hero spot.
		if (!isObserve || posCam == posCamHero)
		{
			camReturned();
			return;
		}

		if (isReturn)
			return;

		isReturn = true;

		dirReturn = -1;
		if (dirObserve > 0)
		{
			if (fObserve > 0)
			{
				// Mirrors progress on a forward leg so the return starts where the camera is: 150
				// of 200 becomes 50.
				fObserve = fcObserve - fObserve;
				dirReturn = +1;
			}
			else
				fObserve = 0f;
		}

		dirObserve = -1;

		if (!isObserveManual)
		{
			// Shortens the return by a factor of 4.25 while keeping the same fraction: 200 becomes
			// about 47.06.
			fObserve /= xSpeedReturn;
			fcObserve /= xSpeedReturn;	// скорость
		}
		else
		{
			isRise = false;

			if (!pHero.HERO.isStart)
			{
				// If the hero has not started, the recorded starting spot and look point are
				// restored.
				posCamHero = posCamHero0;
				posLookHero = posLookHero0;
				R1 = (posCamHero0 - posCenter).magnitude;
			}

			// The return arc starts from the current camera position.
			posTarget = posCam;
			posCamTarget = posCam;
			posLookTarget = posCenter;
			Vector3 v = pHero.HERO.transform.rotation * Vector3.up;
			float k = Vector3.SignedAngle
			(posCamHero - posCenterH, posCamTarget - posCenterH, v);
			// The sign of the angle around the hero's up axis decides which way the return arc
			// bends.
			if (k < 0)
				dirReturn *= -1;

			pGame.GAME.swipeToObserve.SetActive(false);
		}
	}

	void camReturned()
	{
		isObserve = false;
		isObserveManual = false;
		isReturn = false;
		pGame.GAME.camReturned();
	}
}
