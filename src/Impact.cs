/*
 * When this object collides while its rigidbody speed is above 1, one of five wood-drop sounds,
 * numbered 1 to 5, plays at its position.
 */
using UnityEngine;

public class Impact : MonoBehaviour
{
    private Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (rb.velocity.magnitude>1)
        {
            MasterpieceSingletons.main.audioManager.Play3D("wood_drop"+Random.Range(1,6),this.transform.position);
        }
    }
}
