using UnityEngine;

/// <summary>
/// A block of the level. The camera makes it see-through while it hides the hero.
/// </summary>
public class pBlock : pObj {

    private float alphaTransparent = 0.3f;
    private Color color0;
    private bool isTransparent = false;

    public void setTransparent() {
        if (isTransparent) return;
        isTransparent = true;
        Renderer rend = GetComponent<Renderer>();
        color0 = rend.material.color;
        Color color = color0;
        color.a = alphaTransparent;
        rend.material.color = color;
    }

    public void setBase() {
        if (!isTransparent) return;
        isTransparent = false;
        GetComponent<Renderer>().material.color = color0;
    }
}
