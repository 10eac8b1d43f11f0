using UnityEngine;

/// <summary>
/// Entering a magic block makes the block the minion came from vanish.
/// </summary>
public class pMagic : pBlock {

    public void magic(pBlock prev) {
        if (prev) prev.destroy();
    }
}
