using UnityEngine;

/// <summary>
/// Bobs the weapon holder while the player walks on the ground, and eases it back to rest
/// otherwise.
/// </summary>
public class GunBob : MonoBehaviour
{
    [SerializeField] private float amount = 0.02f;
    [SerializeField] private float frequency = 10f;
    [SerializeField] private float smooth = 10f;

    private Vector3 restPosition;
    private float timer;

    void Start()
    {
        restPosition = transform.localPosition;
    }

    void Update()
    {
        PlayerMovementAdvanced movement = MasterpieceSingletons.main.playerManager.playerMovement;
        Vector3 target = restPosition;

        if (movement.grounded && movement.GetComponent<Rigidbody>().velocity.magnitude > 1)
        {
            timer += Time.deltaTime * frequency;
            target += new Vector3(Mathf.Cos(timer / 2) * amount, Mathf.Sin(timer) * amount, 0);
        }

        transform.localPosition = Vector3.Lerp(transform.localPosition, target, smooth * Time.deltaTime);
    }
}
