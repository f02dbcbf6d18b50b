/*
 * A character that walks to the player and, on reaching them, starts a timed ending that leads to
 * the Credits scene. FindPlayer sends the NavMeshAgent and turns toward the player for 3 seconds,
 * and StopRotate also loads Credits 33 seconds after FindPlayer. OnTriggerEnter sets an 8-second
 * countdown once, and Update drives the camera, plant and scene steps from it.
 */
using UnityEngine;
using UnityEngine.AI;

public class Demeter : MonoBehaviour
{
 [SerializeField] private Animator anim;
 [SerializeField] private Transform player;
 [SerializeField] private NavMeshAgent ai;
 [SerializeField] private float speed;

 private bool rotateToPlayer;
 private bool done;
 private bool upped;

 private float cooldown;

 private Animator camAnim;

 [SerializeField] private Plants[] trees;

 private void Start()
 {
  player = MasterpieceSingletons.main.playerManager.player.transform;
  camAnim = MasterpieceSingletons.main.playerManager.mainCamera.GetComponent<Animator>();
  ai.speed = speed;
 }

 private void Update()
 {
  if (rotateToPlayer)
  {
   Quaternion rot;

   rot = Quaternion.LookRotation(player.transform.position - transform.position);

   transform.rotation = Quaternion.RotateTowards(transform.rotation, rot, 70f * Time.deltaTime);
  }

  if (cooldown > 0f)
  {
   ai.destination = player.position;
   
   cooldown -= Time.deltaTime;
   
   // Counting down from 8, the camera trigger fires after 1.5 seconds, plants grow from 4 seconds
   // on and Credits loads from 7 seconds on; the last two checks repeat on every frame their
   // condition holds.
   if (cooldown < 6.5f && !upped)
   {
    camAnim.SetTrigger("Upp");
    upped = true;
   }

   if (cooldown < 4f)
   {
    GrowPlants();
   }

   if (cooldown < 1f)
   {
    MasterpieceSingletons.main.gameManager.LoadScene("Credits", true);
   }
  }
 }

 public void FindPlayer()
 {
  ai.destination = player.position;
  anim.SetTrigger("Walk");
  rotateToPlayer = true;
  StartCoroutine("StopRotate");
  MasterpieceSingletons.main.gameManager.QuestNextStep("Escape the Underworld", 17, true);
 }

 private void OnTriggerEnter(Collider other)
 {
  if (other.CompareTag("Player") && !done)
  {
   ai.isStopped = true;
   anim.SetTrigger("Hug");
   cooldown = 8f;
   done = true;
  }
 }

 void GrowPlants()
 {
  foreach (var plant in trees)
  {
   plant.dried = true;
   plant.Witching();
  }
 }

 System.Collections.IEnumerator StopRotate()
 {
  yield return new WaitForSeconds(3f);
  rotateToPlayer = false;
  yield return new WaitForSeconds(30f);
  MasterpieceSingletons.main.gameManager.LoadScene("Credits", true);
 }
}
