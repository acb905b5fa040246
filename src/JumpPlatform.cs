using UnityEngine;
using DG.Tweening;

/// <summary>
/// The spring of a jump pad. Jump plays its bounce: it springs up 0.3 and back; a new bounce only
/// starts once the last one has ended.
/// </summary>
public class JumpPlatform : MonoBehaviour
{
    Tweener myAnim;

    public void Jump()
    {
        if (myAnim == null || !myAnim.IsPlaying())
            myAnim = transform.DOMoveY(transform.position.y + 0.3f, 0.1f).SetLoops(2, LoopType.Yoyo).SetAutoKill().Play();
    }
}
