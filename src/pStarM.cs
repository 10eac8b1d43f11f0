using UnityEngine;

public class pStarM : pStarL {

    GameObject obj;

    /// <summary>
    /// After the delay the star fills with a sound; obj is shown then.
    /// </summary>
    public void show(float delay, GameObject obj_) {
        obj = obj_;
        Invoke("fill", delay);
    }

    void fill() {
        setFull(true);
        pMedia.media().playSound(gameObject, "mStar01");
        if (obj) obj.SetActive(true);
    }
}
