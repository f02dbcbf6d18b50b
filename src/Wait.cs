/*
 * Runs an intro screen that loads the next scene after a set time, or sooner when the skip action
 * starts. A skip prompt appears after one second. The input actions are built in Awake, then
 * enabled and disabled with the component.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;


public class Wait : MonoBehaviour
{
    [SerializeField]
    VideoPlayer videoP;
    public Image loadimg;
    public TextMeshProUGUI textt;
    [SerializeField]
    float time = 35;

    PlayerControlls controll;
    InputAction skipAction;
    [SerializeField]
    PlayerInput playerInput;

    private void Awake()
    {
        loadimg.enabled = false;

        controll = new PlayerControlls();
        controll.Player.Skip.started += _ => Skip();
        skipAction = controll.Player.Skip;  
    }
    void Start()
    {
        // WaitForSeconds uses scaled time, so a time scale of zero would stall both waits.
        Time.timeScale = 1f;
        StartCoroutine(ShowSkipText());
        StartCoroutine(WaitI());
    }

    /// <summary>
    /// The result is used as a binding index for the prompt: 1 for the gamepad scheme and 0
    /// otherwise, which relies on the Skip bindings being in that order.
    /// </summary>
    private int CheckInputScheme()
    {
        if (playerInput.currentControlScheme == "Gamepad")
        {
            return 1;
        }
        else if (playerInput.currentControlScheme == "KeyboardMouse")
        {
            return 0;
        }
        return 0;
    }

    private IEnumerator ShowSkipText()
    {
        yield return new WaitForSeconds(1f);
        Debug.Log("Coroutine text completed");
        textt.text = "Press " + skipAction.GetBindingDisplayString(CheckInputScheme()) + " to skip";
    }

    private void Skip()
    {
        Debug.Log("SKIP");
        textt.text = "Arriving . . .";
        loadimg.enabled = true;
        Cursor.visible = true;
        SceneManager.LoadScene("Hades");
    }

    IEnumerator WaitI()
    {
        Cursor.visible = false;
        yield return new WaitForSeconds(time);

        Skip();


    }

    private void OnEnable()
    {
       controll.Enable();
    }

    private void OnDisable()
    {
        controll.Disable();
    }
}
