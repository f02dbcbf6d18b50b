using UnityEngine;

public class Billboard : MonoBehaviour
{
    private Transform playerCamera;

    // Start is called before the first frame update
    void Start()
    {
        // The camera holder is cached once; each frame turns this object to face its position.
        playerCamera = MasterpieceSingletons.main.playerManager.cameraHolder.transform;
    }

    // Update is called once per frame
    void Update()
    {
        transform.LookAt(playerCamera);
    }
}
