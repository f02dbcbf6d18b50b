/*
 * Gives the object a random size between minSize and maxSize, with its height multiplied by
 * yMulti, then moves it along its local x axis at speed units per second.
 */
using MapMagic;
using UnityEngine;
using UnityEngine.UI;

public class CloudSIze : MonoBehaviour
{
    public float minSize;
    public float maxSize;
    public float yMulti;
    public float speed;

    void Start()
    {
        float size = Random.Range(minSize, maxSize);
        this.transform.localScale = new Vector3(size, size * yMulti, size);
    }

    void Update()
    {
        transform.Translate(Vector3.right * speed * Time.deltaTime);
    }
}
