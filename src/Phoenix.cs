/*
 * Once cured, the bird flies to randomly chosen destination transforms. Cure runs a timed
 * sequence: after 4 seconds, flying animation and audio start and moveAnim gets its trigger; 10
 * seconds later they stop; 25 seconds after that, MoveBird begins roaming. MoveBird arms a flight.
 * Update then picks a destination, steers, moves moveObj forward, and ends the flight within one
 * unit of the target, turning off the flying animation and audio on the following frame. The cured
 * state is saved to and loaded from GameData.birdCured. Start applies the current value and starts
 * a flight at once if it is true.
 */
using Den.Tools;
using System.Collections;
using UnityEngine;

public class Phoenix : MonoBehaviour,IDataPersistance
{
    [SerializeField] private BirdSounds birdSound;
    [SerializeField] private Animator anim;
    [SerializeField] private Animator moveAnim;

    [SerializeField] bool cured;
    [SerializeField] Transform[] destinations;
    /// <summary>
    /// The last picked destination; it is the zero vector before any pick.
    /// </summary>
    private Vector3 dest;
    [SerializeField] private GameObject moveObj;

    private bool moving;
    private bool destSet;
    private bool onPoint;
    /// <summary>
    /// Seconds left before arrival checks begin.
    /// </summary>
    private float cooldown;
    // Start is called before the first frame update
    void Start()
    {
        anim.SetBool("Cured", cured);
        if (cured)
        {
            MoveBird();
        }
        birdSound.Sing(cured);
    }

    // Update is called once per frame
    void Update()
    {
        if (cured)
        {
            if (moving)
            {
                if (!destSet)
                {
                    // One destination per flight; MoveBird clears destSet so the next flight picks
                    // again.
                    dest = PickDestination();
                    destSet = true;
                }
                Vector3 direction = (dest - moveObj.transform.position).normalized;
                // The vertical part is dropped, so the heading only turns around the y axis.
                Quaternion LookAt = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z));

                // Interpolation starts from moveObj's rotation but the result goes to this
                // object's rotation, while Translate moves moveObj along its own forward at 15
                // units per second; at 60 frames per second the factor is about 0.17.
                transform.rotation = Quaternion.Slerp(moveObj.transform.rotation, LookAt, 10 * Time.deltaTime);
                moveObj.transform.Translate(Vector3.forward * Time.deltaTime * 15f, Space.Self);


                if (cooldown > 0)
                {
                    cooldown -= Time.deltaTime;
                }
                // Arrival is checked on every frame once the one-second cooldown has run out, and
                // counts within a unit of the target.
                else if (Vector3.Distance(moveObj.transform.position, dest) < 1)
                {
                    // After arrival, Update starts no new flight; in this class only Start and
                    // CureSequence call MoveBird.
                    moving = false;
                    onPoint = true;
                }

            }
            else
            {
                // The onPoint flag makes the landing updates run only on the first frame after
                // arrival.
                if (onPoint)
                {
                    anim.SetBool("Flying", false);
                    birdSound.FlyAudio(false);
                    onPoint = false;
                }
            }

        }
    }

    public void Cure()
    {
        cured = true;
        birdSound.Sing(cured);
        StartCoroutine("CureSequence");
    }

    private void MoveBird()
    {
        destSet = false;
        moving = true;
        // Vector3 equality is approximate. moving is already true here, so the next Update still
        // picks a destination and moves; this branch only sets the flying animation and audio off.
        if (dest==moveObj.transform.position)
        {
            anim.SetBool("Flying", false);
            birdSound.FlyAudio(false);
            destSet = false;
            return;
        }
        cooldown = 1;
        anim.SetBool("Flying", true);
        birdSound.FlyAudio(true);
    }

    private IEnumerator CureSequence()
    {
        anim.SetBool("Cured", cured);

        yield return new WaitForSeconds(4f);
        anim.SetBool("Flying", true);
        birdSound.FlyAudio(true);
        moveAnim.SetTrigger("cure_move");
        yield return new WaitForSeconds(10f);
        anim.SetBool("Flying", false);
        birdSound.FlyAudio(false);
        yield return new WaitForSeconds(25f);
        MoveBird();
    }

    private Vector3 PickDestination()
    {
        // Integer Random.Range excludes its upper bound, so every index from 0 to Length-1 can be
        // chosen.
        return destinations[Random.Range(0, destinations.Length)].position;
    }

    public void LoadData(GameData data)
    {
        this.cured = data.birdCured;
    }

    public void SaveData(GameData data)
    {
        data.birdCured = this.cured;
    }
}
