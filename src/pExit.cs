using UnityEngine;

public class pExit : pBlock {

    public static pExit EXIT;

    void Awake() {
        EXIT = this;
    }

    void OnCollisionStay(Collision collision) {
        if (collision.gameObject.GetComponent<pHero>()) {
            pGame.GAME.win();
        }
    }
}
