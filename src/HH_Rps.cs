/*
 * The hand's rock-paper-scissors round. EnterState throws a random pick and turns on the player's
 * minigame, and UpdateState judges the player's pick 3 seconds later. Two seconds after that it
 * resets the animator and returns HellHand to idle. The hand's picks are 0, 1 and 2, and a player
 * pickedNum of 4 is handled as a timeout.
 */
using UnityEngine;

public class HH_Rps : HH_State
{
 private float cooldown;
 private int currentPick;
 
 private bool leaving;
 private float timer;
 /// <summary>
 /// Starting true keeps UpdateState from judging a round before Throw sets it false.
 /// </summary>
 private bool done = true;

 public override void EnterState(HellHand hh, Animator anim)
 {
  anim.SetInteger("win", 2);
  Throw(anim);
  anim.SetBool("rps", true);
  hh.TogglePlayerRockPaperScissors_Minigame(true);
  leaving = false;
 }

 public override void UpdateState(HellHand hh, Animator anim)
 {
  if (cooldown >= 0f)
  {
   cooldown -= Time.deltaTime;

   if (!done && cooldown <= 0f)
   {
    if (MasterpieceSingletons.main.playerManager.player_RockPaperScissors.pickedNum == 4)
    {
     Debug.Log("TIMED OUT");
     anim.SetInteger("rockpaperscissors", 3);
     anim.SetInteger("win", RandomWin());
     Leave(hh, anim);
     done = true;
    }
    else if (!CompareWin())
    {
     anim.SetInteger("rockpaperscissors", 3);
     anim.SetInteger("win", RandomWin());
     Leave(hh, anim);
     done = true;
     Debug.Log("Wrong");
    }
    else
    {
     anim.SetInteger("rockpaperscissors", 3);
     anim.SetInteger("win", 1);
     Leave(hh, anim);
     Debug.Log("WIN");
     done = true;
    }
   }
  }
  

  if (leaving && timer >= 0f)
  {
   timer -= Time.deltaTime;

   if (timer <= 0f)
   {
    anim.SetInteger("win", 2);
    anim.SetBool("rps", false);
    anim.SetInteger("rockpaperscissors", 3);
    hh.TogglePlayerRockPaperScissors_Minigame(false);
    hh.SwitchState(hh.idle);
    leaving = false;
   }
  }
 }

 public override void OnTriggerEnter(Collider other, Animator anim)
 {
  
 }
 
 int RandomWin()
 {
  // Range(0, 4) gives 0 to 3, so win is 0 for a 2 or 3 and -1 for a 0 or 1, an even split.
  if (Random.Range(0, 4) > 1)
  {
   return 0;
  }
  else
  {
   return -1;
  }
 }

 void RpsContinue(Animator anim)
 {
  MasterpieceSingletons.main.playerManager.player_RockPaperScissors.Continue_rps();
  anim.SetInteger("rockpaperscissors", 4);
  anim.SetTrigger("rpsContinue");
 }

 void Throw(Animator anim)
 {
  currentPick = Random.Range(0, 3);
  anim.SetInteger("rockpaperscissors", currentPick);
  cooldown = 3f;
  done = false;
 }

 bool CompareWin()
 {
  // && binds tighter than ||, so the player wins only with these pairs: hand 0 against player 1,
  // hand 1 against player 2, and hand 2 against player 0.
  if (currentPick == 0 && 
      MasterpieceSingletons.main.playerManager.player_RockPaperScissors.pickedNum == 1 || 
      currentPick == 1 && 
      MasterpieceSingletons.main.playerManager.player_RockPaperScissors.pickedNum == 2 || 
      currentPick == 2 && 
      MasterpieceSingletons.main.playerManager.player_RockPaperScissors.pickedNum == 0)
  {
   return true;
  }

  else
  {
   return false;
  }
 }

 void Leave(HellHand hh, Animator anim)
 {
  // RpsContinue sets rockpaperscissors to 4 and fires rpsContinue at once; timer then delays the
  // final reset by 2 seconds.
  RpsContinue(anim);
  leaving = true;
  timer = 2f;
 }
}
