using UnityEngine;

/// <summary>
/// Level state: pause, the finger hint, the observe hint and the win.
/// </summary>
public class pGame : MonoBehaviour {

    public static pGame GAME;

    public int levelNum = 1;
    public int levelsCompleted = 0;
    public bool isPaused = false;
    public bool isPausedMenu = false;
    public bool isFinger = false;
    public GameObject finger;
    public GameObject swipeToObserve;
    public pResults results;

    void Awake() {
        GAME = this;
        swipeToObserve.SetActive(false);
        finger.SetActive(false);
    }

    void Start() {
        levelsCompleted = pSaver.saver().loadInt("levelsCompleted");
        // The map scrolls to the last level played.
        pSaver.saver().saveInt("lastLevel", levelNum);
    }

    public void startObserve() {
        isPaused = true;
    }

    public void camReturned() {
        isPaused = false;
        if (pHero.HERO.isStart) return;
        pHero.HERO.startMinion();
        if (levelsCompleted == 0) showFinger();
    }

    void showFinger() {
        isFinger = true;
        finger.SetActive(true);
    }

    public void hideFingerAnim() {
        isFinger = false;
        finger.SetActive(false);
    }

    public void win() {
        if (pHero.HERO.isWin) return;
        pHero.HERO.isWin = true;
        pSaver.saver().saveInt("levelCompleted" + levelNum, 1);
        if (levelNum > levelsCompleted) {
            levelsCompleted = levelNum;
            pSaver.saver().saveInt("levelsCompleted", levelsCompleted);
        }
        results.showResults("aResultsShow");
    }
}
