using UnityEngine;

/// <summary>
/// Mark left under a moving minion: it takes the minion's colour and fades out.
/// </summary>
public class pTrace : pObj {

    public float fadeSpeed = 1f;
    Renderer rend;
    Color color;

    public void init(pMinion minion) {
        rend = GetComponent<Renderer>();
        color = minion.transform.GetChild(0).GetComponent<Renderer>().material.color;
        rend.material.color = color;
    }

    void Update() {
        color.a -= fadeSpeed * Time.deltaTime;
        rend.material.color = color;
        if (color.a <= 0) destroy();
    }
}
