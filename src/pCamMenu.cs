/*
 * Widens the menu camera's field of view by the square root of the screen's height-to-width ratio
 * over 1.775.
 */
using UnityEngine;

public class pCamMenu : MonoBehaviour
{
    void Awake()
    {
        float k = (float)Screen.height / Screen.width;
        float k0 = 1.775f;
        float d = Mathf.Pow(k / k0, 0.5f);
        GetComponent<Camera>().fieldOfView *= d;
    }
}
