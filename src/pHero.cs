using UnityEngine;

/// <summary>
/// The player's minion. A tap returns the camera while the hero waits or the camera observes,
/// otherwise it turns the hero.
/// </summary>
public class pHero : pMinion {

    public static pHero HERO;
    public bool isWin = false;

    void Awake() {
        HERO = this;
    }

    void Update() {
        if (Input.touchCount == 0 || Input.GetTouch(0).phase != TouchPhase.Began) return;
        // A manual look is left only through returnCam.
        if (pCam.CAM.isObserveManual) return;
        if (!isStart || pCam.CAM.isObserve) {
            pCam.CAM.returnCam();
        } else {
            tryChangeDir();
        }
    }
}
