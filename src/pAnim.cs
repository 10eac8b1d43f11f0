using UnityEngine;

public class pAnim : MonoBehaviour
{
    /// <summary>
    /// Plays the state on this object's Animator at the given speed.
    /// </summary>
    public void playAnim(string anim, float speed = 1f)
    {
        Animator animator = GetComponent<Animator>();
        animator.speed = speed;
        animator.Play(anim);
    }
}
