/*
 * When particles hit an object tagged SmokeDetector, the assigned rigidbody is released to
 * physics, a notification can show once, and a wallface detector sneezes once.
 */
using UnityEngine;

public class SmokeDetector : MonoBehaviour
{
    [SerializeField] private Door door;
    private ParticleSystem part;
    [SerializeField] private Rigidbody rb;
    [SerializeField] private bool message;
    [SerializeField] private bool wallface;
    private bool done;

    [SerializeField] private ParticleSystem sneezePart;

    [SerializeField] private Notification not;

    void Awake()
    {
        part = GetComponent<ParticleSystem>();
    }

    private void OnParticleCollision(GameObject other)
    {
        // With no rb assigned, hits do nothing at all, including the message and sneeze.
        if (other.tag == "SmokeDetector" && rb != null)
        {
            rb.isKinematic = false;
            if (message) 
            {
                MasterpieceSingletons.main.gameManager.Notification(not);
                MasterpieceSingletons.main.gameManager.StartNotSequence(false, true);
                message = false;
            }
            if (wallface && !done) 
            {
                // The upper bound is exclusive, so variant is 1 or 2.
                int variant = UnityEngine.Random.Range(1, 3);
                MasterpieceSingletons.main.audioManager.Play3D("acho" + variant.ToString(),transform.position);
                sneezePart?.Play();
                done = true;
            }
        }
    }
}
