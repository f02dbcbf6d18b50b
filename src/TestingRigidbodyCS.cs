using UnityEngine;

public class TestingRigidbodyCS : MonoBehaviour
{
    private GameObject ball1;
    
    // Start is called before the first frame update
    void Start()
    {
        // Needs an object named Sphere1 in the scene.
        ball1 = GameObject.Find("Sphere1");
        
        LeanTween.rotateAround(ball1, Vector3.forward, -90f, 1f);
        // Starts after one second; -1 repeats forever.
        LeanTween.move(ball1, new Vector3(2,0,7), 1)
            .setDelay(1f)
            .setRepeat(-1);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
