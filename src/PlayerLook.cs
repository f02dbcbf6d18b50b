/*
 * Turns look input into camera pitch and yaw. cam gets both angles and orientation gets yaw only.
 * MyInput adds to the angles every frame, even while paused, but they are applied only when
 * unpaused. The angles are also saved to and restored from GameData.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerLook : MonoBehaviour, IInputBinds, IDataPersistance
{
    [SerializeField] public float sensX,sensY;
    [SerializeField] private Transform cam, orientation;
    float mouseX;
    float mouseY;
    /// <summary>
    /// Replaced every frame by the settings manager's control-scheme value before MyInput uses it.
    /// </summary>
    float multiplier = 0.001f;
    float yRotation;
    float xRotation;
    [SerializeField] public bool enableHeadBob = true;

    private PlayerControlls controlls;
    Vector2 inputLook;
    
    

    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    void Update()
    {
        multiplier =  MasterpieceSingletons.main.settingsManager.CheckControllScheme(0.016f, 0.001f, 0.001f);
        MyInput();

        if(!MasterpieceSingletons.main.gameManager.gamePaused)
        MoveCam();
    }
    void MoveCam()
    {
        cam.transform.localRotation = Quaternion.Euler(xRotation, yRotation, 0);
        orientation.transform.rotation = Quaternion.Euler(0, yRotation, 0);
    }
    void MyInput()
    {
        mouseX = inputLook.x;
        mouseY = inputLook.y;

        // Example: input x of 10 with sensX 50 and multiplier 0.001 adds 0.5 degrees of yaw. Pitch
        // is subtracted so upward input tilts the view up, and it is clamped to ±90 degrees so the
        // camera never flips over.
        yRotation += mouseX * sensX * multiplier;
        xRotation -= mouseY * sensY * multiplier;
        xRotation = Mathf.Clamp(xRotation, -90f, 90f);
    }

    /// <summary>
    /// Sets absolute angles and applies them at once, skipping the pause check and the pitch clamp
    /// that MyInput applies.
    /// </summary>
    public void RotateCamera(float x, float y)
    {
        xRotation = x;
        yRotation = y;
        MoveCam();
    }
    
    public void RefreshBinds(PlayerControlls c)
    {
        c.Player.Look.performed += x => inputLook = x.ReadValue<Vector2>();
    }

    #region SaveData
    public void LoadData(GameData data)
    {
        RotateCamera(data.xRotation, data.yRotation);          
    }

    public void SaveData(GameData data)
    {
        data.xRotation = xRotation;
        data.yRotation = yRotation;
    }
    #endregion SaveData
}
