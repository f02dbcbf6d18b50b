/*
 * A bottle that pours while tipped and refills in water. While its forward axis is within 90
 * degrees of straight down and amount is positive, it starts the pour particles and sound once. It
 * then drains one unit per second and moves the water mesh. Otherwise both effects stop. Entering
 * a trigger on layer 4 fills it to maxAmount.
 */
using UnityEngine;

public class WaterBottle : MonoBehaviour
{
    [SerializeField] private float amount;
    [SerializeField] float maxAmount = 2;
    [SerializeField] private ParticleSystem flow_part;
    [SerializeField] private AudioSource ass;

    [SerializeField] private GameObject waterObj;
    [SerializeField] private Transform bottomPos, topPos;

    private bool played;
    // Start is called before the first frame update
    void Start()
    {
        HasWater();
    }

    // Update is called once per frame
    void Update()
    {
        if(Vector3.Angle(Vector3.down,transform.forward) <= 90f && amount > 0)
        {
            // played keeps Play from restarting the effects every frame of a pour.
            if(!played)
            {
               flow_part.Play();
               ass.Play();
               played = true;
            }
            // With maxAmount 2, a full bottle empties after about 2 seconds of tipping.
            amount -= Time.deltaTime;
            HasWater();
        }
        else
        {
           flow_part.Stop();
           ass.Stop();
           played = false;

        }
    }
    
    private void OnTriggerEnter(Collider other) {
        if(other.gameObject.layer == 4)
        {
            // The refill sound plays only when the bottle is not already full, but amount is reset
            // and the mesh refreshed every time.
            if(amount < maxAmount)
            MasterpieceSingletons.main.audioManager.Play3D("water_take",this.transform.position);
            amount = maxAmount;
            FillUp();
        }
    }
    private void HasWater()
    {
        if(amount <= 0)
        waterObj.SetActive(false);
        else
        FillUp();
    }
    private void FillUp()
    {
        waterObj.SetActive(true);
        waterObj.transform.localPosition = new Vector3(waterObj.transform.localPosition.x,waterObj.transform.localPosition.y,WaterPos());
    }
    private float WaterPos()
    {
        // Example: amount 1.5 of 2 gives 0.75. The water z becomes 75% of the topPos-to-bottomPos
        // z difference, and its scale becomes 0.8 because 0.75 lies between 0.65 and 0.9.
        float normalized_percentage = amount / maxAmount;

        float water_height = (topPos.localPosition.z - bottomPos.localPosition.z) * normalized_percentage;

        if( normalized_percentage < 0.9 && normalized_percentage > 0.65)
        {
            waterObj.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
            return water_height;
        }
        else
        waterObj.transform.localScale = Vector3.one;
        
        return water_height;
    }
}
