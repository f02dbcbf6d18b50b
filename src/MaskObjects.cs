/*
 * At start, sets the render queue of each listed object's mesh material to 3002.
 */
using UnityEngine;

public class MaskObjects : MonoBehaviour
{
    public GameObject[] maskObjects;

    private void Start()
    {
        for (int i = 0; i < maskObjects.Length; i++)
        {
            maskObjects[i].GetComponent<MeshRenderer>().material.renderQueue = 3002;
        }
    }
}
