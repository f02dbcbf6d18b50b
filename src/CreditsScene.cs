/*
 * Plays the credits scene: after one second it shows which binding skips, and starting the Skip
 * action loads build index 0.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CreditsScene : MonoBehaviour
{
    public RectTransform container;
    public Vector3 startV;
    public float endY;
    public float speed;
    public TextMeshProUGUI textt;
    PlayerControlls controll;

    [SerializeField] PlayerInput playerInput;

    private void Awake()
    {
        // Built in Awake because OnEnable, which enables these controls, runs before Start.
        controll = new PlayerControlls();
        controll.Player.Skip.started += x => Skip();
    }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(ShowSkipText());
        // WaitForSeconds in ShowSkipText counts scaled time, so the skip hint only appears once
        // the time scale is above zero.
        Time.timeScale = 1;
    }

    IEnumerator ShowSkipText()
    {
        yield return new WaitForSeconds(1);
        textt.text = "Press " + controll.Player.Skip.GetBindingDisplayString(CheckInputScheme()) + " to skip";
    }

    void Skip()
    {
        textt.text = "Arriving . . .";
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Returns the binding index for the hint: "Gamepad" gives 1 and every other scheme gives 0, so
    /// Skip's bindings must be ordered keyboard first and gamepad second.
    /// </summary>
    int CheckInputScheme()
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

    private void OnEnable()
    {
        controll.Enable();
    }

    private void OnDisable()
    {
        controll.Disable();
    }
}
