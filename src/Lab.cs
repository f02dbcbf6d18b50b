/*
 * Counts ingredients dropped into the basin, tinting the water per count and destroying each
 * ingredient; from the third on it shows a notification, and a potion entering afterwards is
 * filled.
 */
using UnityEngine;

public class Lab : MonoBehaviour
{
    private int ingredients;

    [SerializeField] private MeshRenderer water;
    [SerializeField] private Material[] waterMat;
    [SerializeField] private ParticleSystem part;

    private void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Ingredient")) {
            part.Play();
            // The count has no upper bound; past the last entry of waterMat the last one stays.
            ingredients++;

            if (ingredients >= 3){
                Notification notif = new Notification();
                notif.text = "Mixture seems to be done, what will I carry it in?";

                MasterpieceSingletons.main.gameManager.Notification(notif);
                MasterpieceSingletons.main.gameManager.StartNotSequence(false, true);
            }
            // The index is clamped: with four materials, the fifth ingredient gives Min(5, 3) = 3,
            // the last one.
            water.material = waterMat[Mathf.Min(ingredients, waterMat.Length - 1)];
            
            Destroy(other.gameObject);
        }
        // The potion check runs on every entry once three ingredients are in, so one mixture fills
        // any number of potions.
        if (other.CompareTag("Potion") && ingredients >= 3) {
            SpecialItem special = other.GetComponent<SpecialItem>();
            GameObject liquid = other.transform.Find("Liquid").gameObject;

            if (special != null)
            {
                special.notInventoryItem = false;
            }
            if(liquid != null)
            {
                liquid.SetActive(true); 
            }

            MasterpieceSingletons.main.audioManager.Play3D("water_take", transform.position);
        }
    }
}
