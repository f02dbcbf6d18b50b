/*
 * A flower pad that a spell opens or closes through an animator bool, with a random bloom or
 * wither sound. A small hint particle runs only while the flower is closed. Each change starts a
 * cooldown that blocks further spells: closeTime when autoClose is set, after which Update closes
 * the flower, otherwise 2 seconds.
 */
using UnityEngine;
using NaughtyAttributes;

public class Jumppad : MonoBehaviour, IMagical
{
    [SerializeField] private Animator anim;
    private float cooldown;

    [SerializeField] private float closeTime;
    [SerializeField] private bool autoClose;
    [SerializeField] private bool closed;
    [SerializeField] private ParticleSystem hintPart;
    [SerializeField] private ParticleSystem hintPart_small;

    private void Start()
    {
        // A flower set open in the scene calls Bloom(false), which plays the bloom and starts the
        // cooldown.
        if (!closed)
        {
            Bloom(closed);
        }
    }

    private void Update()
    {
        if (cooldown >= 0)
        {
            cooldown -= Time.deltaTime;

            if(autoClose && cooldown <= 0)
            {
                // Closing by timer plays no sound and does not restart hintPart_small.
                anim.SetBool("open", false);//close
                closed = true;
            }
        }
    }

    public void Witching()
    {
        Bloom(!closed);
    }

    /// <summary>
    /// The open parameter is the current state: true means the flower is open and will now close.
    /// </summary>
    void Bloom(bool open)
    {
        if (cooldown <= 0)
        {
            // The integer Range(1, 5) picks sound variants 1 to 4.
            int value = Random.Range(1, 5);
            if (!open)
            {
                MasterpieceSingletons.main.audioManager.Play3D("flower_bloom" + value, transform.position);
                hintPart_small.Stop();
            }
            else
            {
                MasterpieceSingletons.main.audioManager.Play3D("flower_wither" + value, transform.position);
                hintPart_small.Play();
            }

            anim.SetBool("open", !open);

            if (autoClose)
            {
                cooldown = closeTime;
            }
            else
            {
                cooldown = 2;
            }

            // closed takes the old state: an open flower, passed as true, ends up closed.
            closed = open;
        }
    }

    public void MagicHint()
    {
        if (!hintPart.isEmitting)
        {
            hintPart.Play();
        }
    }
}
