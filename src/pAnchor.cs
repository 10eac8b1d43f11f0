using UnityEngine;

/// <summary>
/// Marker whose position the camera uses for its flight to the exit when one exists.
/// </summary>
public class pAnchor : MonoBehaviour {

    public static pAnchor ANCHOR;

    void Awake() {
        ANCHOR = this;
    }
}
