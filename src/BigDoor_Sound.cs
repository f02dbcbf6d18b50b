/*
 * Plays the clip at the given index on one audio source, then ignores further calls for about 8
 * seconds while Update counts the cooldown down.
 */
using UnityEngine;

public class BigDoor_Sound : MonoBehaviour
{
    [SerializeField] private AudioClip[] clips;
    [SerializeField] private AudioSource ass;

    private float cooldownSound;
    public void BigDoorSound(int index)
    {
        if (cooldownSound > 0)
        {
            return;
        }

        ass.clip = clips[index];

        ass.Play();

        cooldownSound = 8;
    }

    private void Update()
    {
        if (cooldownSound >= 0)
        {
            cooldownSound -= Time.deltaTime;
        }
    }
}
