using UnityEngine;

/// <summary>
/// Glass shatters a while after a minion first touches it.
/// </summary>
public class pGlass : pBlock {

    public float timeShatter = 1f;
    pMinion minion;

    void OnCollisionStay(Collision collision) {
        if (minion) return;
        minion = collision.gameObject.GetComponent<pMinion>();
        if (minion) Invoke("shatter", timeShatter);
    }

    void shatter() {
        minion.glassShattered(this);
        destroy();
    }
}
