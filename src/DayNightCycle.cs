/*
 * Each frame this advances an hour value (timeOfDay), wraps it at 24, and drives the sun's
 * rotation, the ambient, sun and fog colours, and the game manager's day and night switches from
 * it. A coroutine started in Start keeps a separate minute counter from 0 to 1440 and writes it as
 * an HH:MM clock into the UI text field playerAmmo. Update also writes the raw hour value to that
 * same field every frame. OnValidate reapplies the rotation and lighting whenever inspector values
 * change, so edits show without playing.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;

public class DayNightCycle : MonoBehaviour
{
    [SerializeField] private Light sun;
    /// <summary>
    /// Hour of day, limited to 0 to 24 in the inspector.
    /// </summary>
    [SerializeField, Range(0, 24)] private float timeOfDay;
    /// <summary>
    /// Hours advanced per second of real time; the clock coroutine scales the same rate by 60 to
    /// get minutes.
    /// </summary>
    [SerializeField] private float sunRotationSpeed;


    [Header("LishtingPreset")]
    [SerializeField] private Gradient skyColor;
    [SerializeField] private Gradient equatorColor;
    [SerializeField] private Gradient sunColor;
    [SerializeField] private Gradient fogColor;

    [Header("Time passing")]
    private float currentTime;
    /// <summary>
    /// Minutes added once to the clock counter at start.
    /// </summary>
    public float timeAdjuster;
    // The sun's placed angles: y and z stay while x follows the time.
    private Vector3 sunAngles;
    public TextMeshProUGUI clockText;

    void Start()
    {
        sunAngles = sun.transform.eulerAngles;
        // StartCoroutine runs Timer up to its first yield right away, so the first clock text is
        // built before timeAdjuster is added on the next line; the offset shows from the second
        // frame.
        StartCoroutine(Timer());
        currentTime += timeAdjuster;
    }
    void Update()
    {

        timeOfDay += Time.deltaTime*sunRotationSpeed;
        // Wrapping resets to 0 instead of subtracting 24, so any overshoot is dropped: 24.03
        // becomes 0, not 0.03.
        if (timeOfDay>24)
        {
            timeOfDay = 0;
        }


        // Day runs from 6:00 to 19:00 and night the rest. The isNight checks make each switch fire
        // once per change.
        if (timeOfDay>=6f && timeOfDay<19f && MasterpieceSingletons.main.gameManager.isNight)
        {
            MasterpieceSingletons.main.gameManager.SetDaySequence(false);
        }
        if (timeOfDay >= 19f && !MasterpieceSingletons.main.gameManager.isNight)
        {
            MasterpieceSingletons.main.gameManager.SetDaySequence(true);
        }
        // Writes the unformatted float, for example "13.25", into the same text the clock
        // coroutine formats.
        MasterpieceSingletons.main.uIElements.playerAmmo.text = timeOfDay.ToString();

        UpdateSunRotation();
        UpdateLighting();
    }

    private void OnValidate()
    {
        UpdateSunRotation();
        UpdateLighting();
    }

    private void UpdateSunRotation()
    {
        // Because timeOfDay stays at or below 24, the lerp factor never exceeds 24/54, so x runs
        // from -90 to 270, 15 degrees per hour: 6:00 gives 0 (horizon), 12:00 gives 90 (light
        // pointing straight down), 18:00 gives 180.
        float rot = Mathf.Lerp(-90, 720, timeOfDay / 54);
        sun.transform.rotation = Quaternion.Euler(rot, sunAngles.y, sunAngles.z);
    }

    private void UpdateLighting()
    {
        // Maps the hour onto 0 to 1 for the gradients; 18:00 samples them at 0.75.
        float timeFraction = timeOfDay / 24;
        RenderSettings.ambientEquatorColor = equatorColor.Evaluate(timeFraction);
        RenderSettings.ambientSkyColor = skyColor.Evaluate(timeFraction);
        sun.color = sunColor.Evaluate(timeFraction);

        RenderSettings.fogColor = fogColor.Evaluate(timeFraction);
    }

    private IEnumerator Timer()
    {
        bool dayMessageSent = false;
        bool nightMessageSent = false;

        while (true)
        {
            // Minutes advance at 60 times the hour rate, so the clock and timeOfDay move at the
            // same speed.
            currentTime += Time.deltaTime*sunRotationSpeed*60;
            // At a full day of 1440 minutes the counter restarts and both log flags clear, so each
            // message logs once per day.
            if (currentTime >= 1440)
            {
                currentTime = 0;
                dayMessageSent = false;  
                nightMessageSent = false;
            }

            // 361 minutes shows as 06:01 and 1110 as 18:30 on this clock.
            if (!dayMessageSent && currentTime >= 361)
            {
                Debug.Log("It's Day Time");
                dayMessageSent = true;
            }

            if (!nightMessageSent && currentTime >= 1110)
            {
                Debug.Log("It's Night Time");
                nightMessageSent = true;
            }
            // For example, 754.8 minutes gives hours 12 and minutes 34, shown as "12:34".
            int hours = (int)(currentTime / 60);
            int minutes = (int)(currentTime % 60);
            MasterpieceSingletons.main.uIElements.playerAmmo.text = string.Format("{0:D2}:{1:D2}", hours, minutes);

            // Yielding null runs one loop pass per frame.
            yield return null;
        }
    }
}
