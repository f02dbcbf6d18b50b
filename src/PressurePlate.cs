/*
 * Drives a door from a plate pressed by non-kinematic rigidbodies: pressing unlocks and opens it,
 * releasing locks and closes it, or the reverse with invert_input. With useSpecialObj set, only
 * specialObj can press it. For two seconds after Start, Update settles the scene: a plate already
 * pressed reapplies the pressed state, otherwise the released state is applied once when the time
 * runs out.
 */
using UnityEngine;

public class PressurePlate : MonoBehaviour
{
    [SerializeField] private Door door;
    [SerializeField] private Animator anim;

    [SerializeField] private GameObject specialObj;
    [SerializeField] private GameObject clueObj;
    [SerializeField] private bool useSpecialObj;

    [SerializeField] private bool invert_input;
    [SerializeField] private bool ignoreScene_setup;

    private Rigidbody rb;
    private bool pressed;
    private AudioSource ass;

    private float cooldown;
    private bool check;

    //load and save
    [SerializeField] private string id;

    [ContextMenu("Generate guid for id")]
    private void GenerateGuid()
    {
        id = System.Guid.NewGuid().ToString();
    }

    private void Start()
    {
        cooldown = 2f;
        check = false;
        ass = GetComponent<AudioSource>();
    }

    private void Update()
    {
        // Once cooldown is below zero this block is skipped for good; check lets it apply at most
        // one state.
        if (cooldown >= 0)
        {
            cooldown -= Time.deltaTime;
            if (pressed && !check) 
            {
                Pressure_Plate(true);
                check = true;
            }
            if (cooldown <= 0 && !check) 
            {
                Pressure_Plate(false);
                check = true;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        rb = other.GetComponent<Rigidbody>();

        if (rb != null && !rb.isKinematic && pressed == false)
        {
            if (!useSpecialObj)
            {
                Pressure_Plate(true);
            }
            else if (specialObj && other.gameObject == specialObj)
            {
                Pressure_Plate(true);
                if (clueObj != null)
                {
                    clueObj.SetActive(false);
                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        rb = other.GetComponent<Rigidbody>();

        // Any non-kinematic body leaving releases the plate, whether or not another still rests on
        // it.
        if (rb != null && !rb.isKinematic && pressed == true)
        {
            Pressure_Plate(false);
        }
    }

    private void Pressure_Plate(bool pressured) 
    {
        // The first call, whichever state it carries, is swallowed and the flag cleared, so the
        // door keeps its scene setup.
        if (ignoreScene_setup)
        {
            ignoreScene_setup = false;
            return;
        }

        if (invert_input)
        {
            door.locked = pressured;
            door.Door_Use(!pressured);
        }
        else
        {
            door.locked = !pressured;
            door.Door_Use(pressured);
        }

        anim.SetBool("pressured", pressured);
        if (ass == null) 
        {
            ass = GetComponent<AudioSource>();
        }
        ass.Play();
        pressed = pressured;
    }
}
