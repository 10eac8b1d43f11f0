/*
 * Twinkles a sprite in three frame-counted phases: it grows toward white and scale 70, holds, then
 * shrinks back. Each f counter is -1 while its phase is idle.
 */
using UnityEngine;

public class pStar : MonoBehaviour {

    float xMaxScale = 70;
    float f1 = -1, f2 = -1, f3 = -1;
    float fc1, fc2, fc3;
    Color color0;
    float scale0;

    private void Start() {
        color0 = GetComponent<SpriteRenderer>().color;
        scale0 = transform.localScale.x;
        // The first blink comes after 0 to 5 seconds, so stars don't pulse together.
        Invoke("startBlink", Random.value*5);
    }

    void startBlink() {
        f1 = 0;
        // Phase lengths in frames: growing takes 15 to 25, holding 10 to 15, shrinking 20 to 35.
        fc1 = 15 + Random.value * 10;
        fc2 = 10 + Random.value * 5;
        fc3 = 20 + Random.value * 15;
    }

    private void Update() {
        if (f1>=0) {
            f1++;
            Color color = Color.Lerp(color0, Color.white, f1/fc1);
            GetComponent<SpriteRenderer>().color = color;
            float scale = scale0 + (xMaxScale - scale0) * f1 / fc1;
            transform.localScale = Vector3.one * scale;
            if (f1>=fc1) {
                f1 = -1;
                f2 = 0;
            }
        }
        if (f2 >= 0) {
            f2++;
            if (f2>=fc2) {
                f2 = -1;
                f3 = 0;
            }
        }
        if (f3 >= 0) {
            f3++;
            Color color = Color.Lerp(color0, Color.white, 1 - f3 / fc3);
            GetComponent<SpriteRenderer>().color = color;
            float scale = scale0 + (xMaxScale - scale0) * (1 - f3 / fc3);
            transform.localScale = Vector3.one * scale;
            if (f3 >= fc3) {
                f3 = -1;
                // The next blink is scheduled 1 to 5 seconds later.
                Invoke("startBlink", 1 + Random.value * 4);
            }
        }
    }

}
