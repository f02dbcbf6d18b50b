/*
 * A door that opens only when open requests minus close requests equal desired_inputs. A negative
 * count is reset to zero before each change.
 */
using UnityEngine;
using NaughtyAttributes;


public class Door_multi_input : Door, IInteractable
{
    [SerializeField] private int desired_inputs;
    public int inputs;

    public override void Door_Use(bool open)
    {
        if (inputs < 0)
        {
            inputs = 0;
        }
        if (open)
        {
            inputs++;
        }
        else
        {
            inputs--;
        }

        if (inputs == desired_inputs)
        {
            base.Door_Use(true);
        }
    }
}
