/*
 * An object lit by a trigger tagged Lighter or by a direct LightUp call. Lighting shows a light
 * object, hides the unlit part and spawns a flash particle. With turnsOff it goes dark again after
 * time seconds; otherwise it stays lit. Start applies defaultOn, so a default-on object flashes
 * when the scene starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lightable : MonoBehaviour, ILightable
{
    [SerializeField] private GameObject lightAblePart;
    [SerializeField] private bool lightUp_inAnim;
    [SerializeField] private GameObject _light;

    [SerializeField] private bool turnsOff = true;
    [SerializeField] private bool defaultOn = true;

    [SerializeField] private float time;
    private bool lit;

    private void Start()
    {
        SetLight(defaultOn);
    }
    public void LightUp()
    {
        if (turnsOff)//turns back off
        {
            StartCoroutine(TimedLight());
        }
        else//stays lit, like flower
        {
            SetLight(true);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // The lit check keeps a timed light from restarting while it is still on.
        if (other.CompareTag("Lighter") && !lit)
        {
            LightUp();
        }
    }

    IEnumerator TimedLight()
    {
        SetLight(true);
        yield return new WaitForSeconds(time);
        SetLight(false);
    }

    public virtual void SetLight(bool on)
    {
        if (!lightUp_inAnim)
        {
            // With lightUp_inAnim set, the light object is not toggled here.
            _light.SetActive(on);
        }

        lightAblePart.SetActive(!on);
        if (on)
        {
            MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle("lightup_flash", lightAblePart.transform.position, new RaycastHit(), false);
        }
        lit = on;
    }
}
