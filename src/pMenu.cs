/// <summary>
/// Animated panel that can deactivate its own GameObject through close.
/// </summary>
public class pMenu : pAnim
{
    public void close()
    {
        gameObject.SetActive(false);
    }
}
