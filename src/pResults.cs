/*
 * Results panel for a finished level. showResults activates and animates it. updateResults fills
 * the texts and stores the best turn count and the star thresholds. shown, called afterward,
 * reveals stars by the hero's turns.
 */
using UnityEngine;
using UnityEngine.UI;

public class pResults : pMenu {

    public Canvas resultsCanvas;
    public Text tLevel;
    public Text tTurns;
    public Text tTurns2;
    public Text tTurns3;
    public pStarM star1;
    public pStarM star2;
    public pStarM star3;

    public void showResults(string animName) {
        gameObject.SetActive(true);
        resultsCanvas.worldCamera = Camera.main;
        playAnim(animName, 1f);
        updateResults();
    }

    public void updateResults() {
        tLevel.text = "Level " + pGame.GAME.levelNum;
        int turns = pHero.HERO.turns;
        tTurns.text = turns.ToString();
        int turns0 = pSaver.saver().loadInt("turns#" + pGame.GAME.levelNum);
        // A stored 0 means no record yet, so a first result is always saved; after that only a
        // lower turn count replaces it.
        if (turns0 == 0 || turns < turns0) {
            turns0 = turns;
            pSaver.saver().saveInt("turns#" + pGame.GAME.levelNum, turns0);
        }
        tTurns2.text = pLevel.LEVEL.turns2.ToString();
        tTurns3.text = pLevel.LEVEL.turns3.ToString();
        pSaver.saver().saveInt("turns2#" + pGame.GAME.levelNum, pLevel.LEVEL.turns2);
        pSaver.saver().saveInt("turns3#" + pGame.GAME.levelNum, pLevel.LEVEL.turns3);

        if (star1) {
            star1.setFull(false);
            star2.setFull(false);
            star3.setFull(false);
            pGameCenter.GC.sendTotalScore();
        }
    }

    public void shown() {
        int turns = pHero.HERO.turns;
        // At most turns3 turns gives three stars, appearing at 0, 0.6 and 1.2; at most turns2
        // gives two; otherwise one. The last star shown is passed the turns text.
        if (turns<=pLevel.LEVEL.turns3) {
            star3.show(1.2f, tTurns.gameObject);
            star2.show(0.6f, null);
            star1.show(0f, null);
        } else if (turns<=pLevel.LEVEL.turns2) {
            star2.show(0.6f, tTurns.gameObject);
            star1.show(0f, null);
        } else {
            star1.show(0, tTurns.gameObject);
        }
        GetComponent<Animator>().Play("aResultsBlink");
    }
}
