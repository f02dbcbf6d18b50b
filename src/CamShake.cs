using UnityEngine;

/// <summary>
/// Camera shake that fades: Trauma from 0 to 1 tilts the camera at random by up to maxAngle times
/// its square, and drains by decay per second.
/// </summary>
public class CamShake : MonoBehaviour
{
    [SerializeField] private float maxAngle = 5f;
    [SerializeField] private float decay = 1.5f;

    private float trauma;

    public float Trauma
    {
        get { return trauma; }
        set { trauma = Mathf.Clamp01(value); }
    }

    void Update()
    {
        float shake = trauma * trauma * maxAngle;
        transform.localRotation = Quaternion.Euler(Random.Range(-shake, shake), Random.Range(-shake, shake), Random.Range(-shake, shake));
        trauma = Mathf.Max(0, trauma - decay * Time.deltaTime);
    }
}
