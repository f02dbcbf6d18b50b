/*
 * Touching a trigger tagged ReturnClipped or Water moves this object back to a reset position and
 * rotation.
 */
using UnityEngine;

public class ReturnAfterClipped : MonoBehaviour
{
    
    private Transform obj_transform;
    /// <summary>
    /// Optional; when it is unset, Start falls back to this object's own transform.
    /// </summary>
    [SerializeField] Transform setPos;

    private void Start()
    {
        if (setPos == null)
        {
            obj_transform = this.transform;
        }   
        else
        {
            obj_transform = setPos;
        }
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("ReturnClipped") || other.CompareTag("Water"))
        { 

            this.transform.position = obj_transform.position;
            this.transform.rotation = obj_transform.rotation;
        }

  

    }
}
