/// <summary>
/// An enemy minion; a ghost keeps moving while the game is paused.
/// </summary>
public class pEvil : pMinion {

    public bool isGhost = false;
}
