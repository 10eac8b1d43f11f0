/*
 * Each frame, dims the image 35% toward black and disables the button while no rewarded ad is
 * available, and restores both otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class pRewAvailable : MonoBehaviour {

    Color color0, color1;

    void Start() {
        color0 = GetComponent<Image>().color;
        color1 = Color.Lerp(color0, Color.black, 0.35f);
    }

    void Update() {
        bool isOn = pAds.ADS.hasRewarded();
        GetComponent<Image>().color = isOn ? color0 : color1;
        GetComponent<Button>().interactable = isOn;
    }
}
