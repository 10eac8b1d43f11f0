using UnityEngine;

/// <summary>
/// A bridge segment. A new one slides out from the one before it into its place, faster than the
/// minion walks.
/// </summary>
public class pBridge : pBlock {

    public float xSpeedExtend = 3f;
    Vector3 posTarget;
    float speed = 0;

    public void startExtend(Vector3 dir, pMinion minion) {
        posTarget = transform.position;
        transform.position = posTarget - dir * 8;
        speed = minion.moveSpeed * xSpeedExtend;
        // The first step is taken at once, so the minion finds the new segment ahead on its next step.
        FixedUpdate();
    }

    void FixedUpdate() {
        if (speed == 0) return;
        transform.position = Vector3.MoveTowards(transform.position, posTarget, speed * Time.deltaTime);
        if (transform.position == posTarget) speed = 0;
    }
}
