/*
 * A Lightable that also fires a Shines animator trigger and a pitched shroom sound each time it is
 * lit, including when Start lights it.
 */
using UnityEngine;

public class Shroom : Lightable
{
    [SerializeField] private Animator anim;
    public override void SetLight(bool on)
    {
        base.SetLight(on);
        if (on)
        {
            anim.SetTrigger("Shines");
            MasterpieceSingletons.main.audioManager.Play3DVariants("shroom_shine", transform.position, Random.Range(0.8f, 1.2f));
        }
    }
}
