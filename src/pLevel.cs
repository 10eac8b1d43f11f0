using UnityEngine;

/// <summary>
/// The level's root: the blocks are its children; turns2 and turns3 are the most turns for two and
/// three stars.
/// </summary>
public class pLevel : MonoBehaviour {

    public static pLevel LEVEL;
    public GameObject parentTraces;
    public int turns2;
    public int turns3;

    void Awake() {
        LEVEL = this;
    }
}
