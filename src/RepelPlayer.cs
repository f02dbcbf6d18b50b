/*
 * Entering the trigger knocks the player away from this object's centre with a full impulse, and a
 * weaker push continues while they stay. Each push sets camera shake trauma to full. The player is
 * marked ungrounded on entry and grounded again on exit.
 */
using UnityEngine;

public class RepelPlayer : MonoBehaviour
{
    [SerializeField] float repelPower = 20;
    /// <summary>
    /// The multiplier shrinks by 10% each stay callback and resets to 1 on exit, so the push fades:
    /// after 10 stays it is about 0.35.
    /// </summary>
    private float multiplier =1;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            MasterpieceSingletons.main.playerManager.playerMovement.grounded = false;
            MasterpieceSingletons.main.playerManager.camShake.Trauma = 1;
            other.GetComponent<Rigidbody>().AddForce((other.transform.position - this.transform.position).normalized * repelPower*multiplier, ForceMode.Impulse);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            multiplier *= 0.9f;
            MasterpieceSingletons.main.playerManager.camShake.Trauma = 1;
            // In a physics callback Time.deltaTime gives the fixed step; with 0.02, repelPower 20
            // and multiplier 0.9, the first stay impulse is 0.36.
            other.GetComponent<Rigidbody>().AddForce((other.transform.position - this.transform.position).normalized * repelPower*Time.deltaTime * multiplier, ForceMode.Impulse);


        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            multiplier = 1;
            MasterpieceSingletons.main.playerManager.playerMovement.grounded = true;
        }
    }
}
