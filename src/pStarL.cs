/*
 * Star widget that shows either its empty base or its full version, and starts empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class pStarL : MonoBehaviour {

    public GameObject starBase;
    public GameObject starFull;

    public virtual void setFull(bool isFull) {
        starBase.SetActive(!isFull);
        starFull.SetActive(isFull);
    }

    void Awake () {
        starFull.SetActive(false);
    }

}
