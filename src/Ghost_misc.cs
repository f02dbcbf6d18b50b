/*
 * Randomizes a background figure on Awake: the man or woman model, one hair object, hair[0] from
 * the bearded roll for the man only, and an animation number.
 */
using UnityEngine;

public class Ghost_misc : MonoBehaviour
{
 private int characterIndex;
 private int hairIndex;
 private int bearded;

 [SerializeField] private GameObject man_model;
 [SerializeField] private GameObject woman_model;
 [SerializeField] private GameObject[] hair;

 [SerializeField] private Animator anim;
 [SerializeField] private bool randomAnim = true;

 [SerializeField] private int animIndex;

 private void Awake()
 {
  characterIndex = Random.Range(0, 2);
  bearded = Random.Range(0, 2);
  // The int overload excludes the top value, so hairIndex runs from -1 to hair.Length - 1; at -1
  // the hair loop is skipped and the hair objects keep their scene state.
  hairIndex = Random.Range(-1, hair.Length);

  CharacterSetUp();
 }

 void CharacterSetUp()
 {
  man_model.SetActive(characterIndex == 1);
  
  woman_model.SetActive(characterIndex == 0);

  if (hairIndex > -1)
  {
   for (int i = 0; i < hair.Length - characterIndex; i++)
   {
    hair[i].SetActive(i == hairIndex);
   }
  }
  
  hair[0].SetActive(bearded == 1 && characterIndex != 0);

  if (randomAnim)
  {
   anim.SetInteger("anim", (int)Random.Range(0f, 13f));
  }
  else
  {
   anim.SetInteger("anim", animIndex);
  }
 }
}
