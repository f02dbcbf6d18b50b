/*
 * An enemy that faces the player, slides its parent object toward them and fires an attack
 * animation when within 3 units, at most once every 0.5 seconds. Damage lowers health, and the
 * first hit that takes it to zero or below starts DieRoutine. DieRoutine sets dead, which Update
 * and Damage both check, lets the body fall under physics and destroys the parent after 15
 * seconds.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

public class Batman : MonoBehaviour, IDamageable
{
 [SerializeField] private float health;
 [SerializeField] private Animator anim;
 [SerializeField] private float speed;

 private Transform target;

 private float dist;
 private float cooldown;

 private bool dead;

 [SerializeField] private ParticleSystem death_part;
 [SerializeField] private Rigidbody rb;
 [SerializeField] private GameObject parentGo;
 private Vector3 dir;

 public void Damage(float damage)
 {
  health -= damage;
  Debug.Log("Batman Damaged "+damage);

  // StartCoroutine runs DieRoutine up to its first yield at once, so dead is already true when Die
  // returns and later hits cannot start it again.
  if (health <= 0f && !dead)
  {
   Die();
  }
 }

 void Die()
 {
  StartCoroutine(DieRoutine());
 }

 public bool Dead()
 {
  return dead;
 }

 public void GunshotWound(RaycastHit hit, Transform source)
 {
  MasterpieceSingletons.main.spawnObject.SpawnNoPoolParticle("blood_sprunk", hit.point, hit, true);
 }
 
 public void ImpactForce(Transform fpsCam, float force)
 {
  
 }

 public void ReleaseDecals()
 {
  
 }

 private void Start()
 {
  target = MasterpieceSingletons.main.playerManager.player.transform;

  // Range(0, 10) returns 0 to 9, so only a 9 passes, and one spawn in ten gets double size and
  // double health.
  if (UnityEngine.Random.Range(0, 10) > 8)
  {
   transform.localScale *= 2f;
   health *= 2f;
  }
 }
 

 private void Update()
 {
  dist = Vector3.Distance(transform.position, target.position);

  if (cooldown >= 0f)
  {
   cooldown -= Time.deltaTime;
  }

  // Only a living enemy attacks.
  if (!dead && dist <= 3f && cooldown <= 0f)
  {
   anim.SetTrigger("Attack");
   cooldown = 0.5f;
  }

  if (!dead)
  {
   transform.LookAt(target);
   parentGo.transform.position = Vector3.MoveTowards(parentGo.transform.position, target.position, 
    (speed * Time.deltaTime));
  }
 }

 System.Collections.IEnumerator DieRoutine()
 {
  anim.SetTrigger("Die");
  dead = true;
  death_part.Play();
  rb.isKinematic = false;
  rb.useGravity = true;
  yield return new WaitForSeconds(15f);
  Destroy(parentGo);
 }
}
