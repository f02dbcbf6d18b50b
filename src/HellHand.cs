/*
 * Runs the hand's state machine: Start enters HH_Idle, and Update and trigger entry go to the
 * current state. Interact starts HH_Rps when the hand plays rock-paper-scissors and no round is
 * running. If the player leaves the trigger during a round, the hand returns to idle.
 */
using UnityEngine;

public class HellHand : MonoBehaviour, IInteractable
{
 public bool rps;
 
 [SerializeField] private Animator anim;
 [SerializeField] private bool play_rock_paper_scissors;

 public HH_Idle idle = new HH_Idle();
 public HH_Rps rps_state = new HH_Rps();
 
 HH_State currentState;

 public bool Interactable()
 {
  return rps;
 }

 private void Start()
 {
  SwitchState(idle);
 }

 private void Update()
 {
  currentState.UpdateState(this, anim);
 }

 private void OnTriggerEnter(Collider other)
 {
  currentState.OnTriggerEnter(other, anim);
 }

 private void OnTriggerExit(Collider other)
 {
  if (other.CompareTag("Player") && rps)
  {
   SwitchState(idle);
   TogglePlayerRockPaperScissors_Minigame(false);
  }
 }

 public void SwitchState(HH_State state)
 {
  currentState = state;
  currentState.EnterState(this, anim);
 }

 public void Interact()
 {
  if (play_rock_paper_scissors && !rps)
  {
   SwitchState(rps_state);
  }
 }

 /// <summary>
 /// Swaps the player's hands for the minigame component and sets rps, which Interactable reports.
 /// </summary>
 public void TogglePlayerRockPaperScissors_Minigame(bool on)
 {
  MasterpieceSingletons.main.playerManager.player_RockPaperScissors.enabled = on;
  MasterpieceSingletons.main.playerManager.hands.enabled = !on;
  rps = on;
 }
}
