/*
 * Singleton wrapper over PlayerPrefs; the first instance to wake is the one returned by saver().
 */
using UnityEngine;

public class pSaver : pObj {

    static pSaver SAVER;

    void Awake() {
        // Later instances return here without replacing it.
        if (SAVER) return;
        SAVER = this;
    }

    public static pSaver saver() {
        return SAVER;
    }

    public void clearAll() {
        // Only clearAll forces a write with PlayerPrefs.Save.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    public void clearKey(string key) {
        PlayerPrefs.DeleteKey(key);
    }

    public void saveFloat(string key, float val) {
        PlayerPrefs.SetFloat(key, val);
    }

    public float loadFloat(string key) {
        // A missing key reads as 0, so a stored 0 and no entry look the same to callers.
        if (PlayerPrefs.HasKey(key)) {
            return PlayerPrefs.GetFloat(key);
        } else {
            return 0;
        }
    }

    public void saveInt(string key, int val) {
        PlayerPrefs.SetInt(key, val);
    }

    public int loadInt(string key) {
        // A missing key reads as 0, matching loadFloat.
        if (PlayerPrefs.HasKey(key)) {
            return PlayerPrefs.GetInt(key);
        } else {
            return 0;
        }
    }
}
