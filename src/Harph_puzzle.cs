/*
 * A quick-time melody puzzle. Interact freezes player movement and look, turns the camera toward
 * poppy and shows one of nine key prompts. Each correct key plays the next melody note, and 15 in
 * a row cure the phoenix. Update times everything through cooldown, and NewQuickTime picks the
 * source, note and key. Letting a prompt time out ends the run and resets the count, and Pause or
 * Jump also leave the mode.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using Random = UnityEngine.Random;

public class Harph_puzzle : MonoBehaviour, IInteractable
{
 [SerializeField] private Transform poppy;
 [SerializeField] private Transform bird;
 
 private Phoenix phoenix;

 private PlayerMovementAdvanced player_movement;
 private PlayerLook player_move_cam;
 private GameObject camHolder;

 [SerializeField] private AudioSource[] asss;
 [SerializeField] private AudioSource ass;
 [SerializeField] private AudioClip[] melodySounds;
 [SerializeField] private AudioClip[] failSounds;
 [SerializeField] private AudioSource bottomAss;

 private bool lookBird;
 
 private bool qtePerforming;
 private bool done;
 private bool soundPlayed;

 private PlayerControlls c;
 private float cooldown;
 private int keyIndex;
 private int pickedKey;

 private int qtes;
 
 GameObject[] qteIcons;

 #region Initial

 private void Awake()
 {
  c = new PlayerControlls();
  SetControlls();
  
  Sequence(false);
 }

 private void Start()
 {
  phoenix = bird.GetComponentInChildren<Phoenix>();
  qteIcons = MasterpieceSingletons.main.uIElements.QTEIcons;
 }

 private void Update()
 {
  if (lookBird)
  {
   Quaternion rot;

   rot = Quaternion.LookRotation(poppy.position - camHolder.transform.position);

   camHolder.transform.rotation = Quaternion.RotateTowards(
    camHolder.transform.rotation,
    rot,
    35f * Time.deltaTime);
  }

  if (qtePerforming)
  {
   cooldown -= Time.deltaTime;

   // pickedKey is from 1 to 9 and keyIndex is reset to 0 in NewQuickTime, so this only matches
   // after the right key is pressed; done keeps it through the pause whatever key comes next.
   if (pickedKey == keyIndex || done)
   {
    if (!done && qtes != 15)
    {
     ass.Play();
     qtes++;
     
     foreach (var icon in qteIcons)
     {
      icon.SetActive(false);
     }
     cooldown = 0.5f;
     done = true;
    }

    if (done)
    {
     if (cooldown <= 0f)
     {
      NewQuickTime();
     }
    }
   }

   // The run fails only once cooldown drops past -0.15, which is 0.15 seconds after the prompt's
   // time runs out; a wrong key only overwrites keyIndex and does not fail.
   if (cooldown <= -0.15f)
   {
    foreach (var icon in qteIcons)
    {
     icon.SetActive(false);
    }
    
    
    // After the 15th note, NewQuickTime sets a 20-second cooldown with no new prompt, so this path
    // then closes the mode without a fail sound.
    if (qtes != 15 && !soundPlayed)
    {
     bottomAss.clip = failSounds[Random.Range(0, 2)];
     bottomAss.Play();
     soundPlayed = true;
    }
    
    qtes = 0;
    
    
    Sequence(false);
   }
  }
 }

 #endregion

 public void Interact()
 {
  Sequence(true);
 }

 public bool Interactable()
 {
  return true;
 }

 void Sequence(bool isOn)
 {
  // Fetched on every call because Awake already calls Sequence before Start has run.
  player_movement = MasterpieceSingletons.main.playerManager.player.GetComponent<PlayerMovementAdvanced>();
  player_move_cam = MasterpieceSingletons.main.playerManager.player.GetComponent<PlayerLook>();
  camHolder = MasterpieceSingletons.main.playerManager.cameraHolder;

  player_move_cam.enabled = !isOn;
  player_movement.enabled = !isOn;
  lookBird = isOn;
  qtePerforming = isOn;
  soundPlayed = !isOn;

  if (isOn)
  {
   player_movement.StopActions();
   c.Enable();
   NewQuickTime();
  }
  else
  {
   c.Disable();
  }
 }
 
 void NewQuickTime()
 {
  bool play = false;

  // Takes the first source that is not playing, so a note can overlap the one before it; if every
  // source is busy, ass keeps the source it had.
  for (int i = 0; i < asss.Length; i++)
  {
   if (!asss[i].isPlaying && !play)
   {
    ass = asss[i];
    play = true;
   }
  }
  
  // The first prompt allows 4 seconds and later ones 1 second, each starting after the 0.5-second
  // pause that follows a hit.
  if (qtes == 0)
  {
   cooldown = 4f;
  }
  else if(qtes == 15)
  {
   cooldown = 20f;
  }
  else
  {
   cooldown = 1f;
  }

  Debug.Log(qtes);

  if (qtes >= 15)
  {
   phoenix.Cure();
  }
  else
  {
   // melodySounds needs at least 15 clips and qteIcons 9 entries, since pickedKey runs from 1 to 9
   // and icon pickedKey - 1 is shown.
   ass.clip = melodySounds[qtes];

   pickedKey = Random.Range(1, 10);

   keyIndex = 0;
   
   for (int i = 0; i < qteIcons.Length; i++)
   {
    qteIcons[i].SetActive(i == pickedKey - 1);
   }
  }
  done = false;
 }


 void SetControlls()
 {
  c.UI.Pause.started += _ => Sequence(false);

  c.Player.Jump.started += _ => Sequence(false);

  // W, A, S, D, Q, E, Z, X and C set key numbers 1 to 9 in that order, matching pickedKey.
  c.Player.W.started += _ => keyIndex = 1;
  
  c.Player.A.started += _ => keyIndex = 2;
  
  c.Player.S.started += _ => keyIndex = 3;
  
  c.Player.D.started += _ => keyIndex = 4;
  
  c.Player.Q.started += _ => keyIndex = 5;
  
  c.Player.E.started += _ => keyIndex = 6;
  
  c.Player.Z.started += _ => keyIndex = 7;
  
  c.Player.X.started += _ => keyIndex = 8;
  
  c.Player.C.started += _ => keyIndex = 9;
 }
}
