/*
 * Runs a rock-paper-scissors pick while enabled: enabling resets the pick, subscribes the Fire,
 * Flash and ThrowObject actions to picks 0, 1 and 2 and sets the animator's rps flag, and
 * disabling clears the flag and unsubscribes. Each pick is stored in pickedNum and mirrored to the
 * animator's pick integer.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class Player_RockPaperScissors : MonoBehaviour, IInputBinds
{
    [SerializeField]
    Animator anim;

    public int pickedNum;

    PlayerControlls c;

    private void OnEnable()
    {
        DoAPick(4);

        c = MasterpieceSingletons.main.settingsManager.controlls;
        RefreshBinds(c);

        anim.SetBool("rps", true);
    }
    private void OnDisable()
    {
        anim.SetBool("rps", false);

        c.Player.Fire.started -= PickRock;
        c.Player.Flash.started -= PickPaper;
        c.Player.ThrowObject.started -= PickScissors;
    }

    void PickRock(InputAction.CallbackContext x) => DoAPick(0);
    void PickPaper(InputAction.CallbackContext x) => DoAPick(1);
    void PickScissors(InputAction.CallbackContext x) => DoAPick(2);

    void DoAPick(int pick)
    {
        pickedNum = pick;
        anim.SetInteger("pick", pick);
    }

    public void Continue_rps()
    {
        // Puts the pick back to 4, as on enable, before triggering the next round.
        DoAPick(4);
        anim.SetTrigger("rps_continue");
    }

    public void RefreshBinds(PlayerControlls controlls)
    {
        controlls.Player.Fire.started += PickRock;
        controlls.Player.Flash.started += PickPaper;
        controlls.Player.ThrowObject.started += PickScissors;
    }
}
