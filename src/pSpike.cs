/*
 * Makes a spike's first child bob up and down endlessly each frame, stretching its height while
 * width and depth follow.
 */
using UnityEngine;

public class pSpike : pObj {

    GameObject animObj;
    private float sx0 = 1, sz0 = 1;
    private int dirAnim = 1;
    private float animSpeed = 1.005f;
    private float maxScale = 1.25f;
    private float minScale = 0.9f;

    void Awake () {
        animObj = transform.GetChild(0).gameObject;
        Vector3 scale = animObj.transform.localScale;
        sx0 = scale.x;
        sz0 = scale.z;
        // Each spike gets a speed between 1.004 and 1.008 per frame, so spikes drift out of step
        // with each other.
        animSpeed = 1.004f + Random.value * 0.004f;
    }
	
	void Update () {
        stepAnim();
    }

    void stepAnim() {

        Vector3 scale = animObj.transform.localScale;
        float scaleZ = scale.y;
        if (dirAnim > 0) {
            scaleZ *= animSpeed;
        } else {
            scaleZ /= animSpeed;
        }
        if (scaleZ > maxScale) {
            dirAnim *= (-1);
            scaleZ = maxScale;
        } else if (scaleZ < minScale) {
            dirAnim *= (-1);
            scaleZ = minScale;
        }
        scale.y = scaleZ;
        // Width and depth follow the square root of height times their initial values; at y=1.25
        // they grow by about 1.118.
        float scale2 = Mathf.Pow(scaleZ, 0.5f);
        scale.x = sx0 * scale2;
        scale.z = sz0 * scale2;
        animObj.transform.localScale = scale;
        Vector3 pos = animObj.transform.localPosition;
        // Raises the child by half its added height.
        pos.y = (scaleZ - 1) / 2;
        animObj.transform.localPosition = pos;
    }
}
