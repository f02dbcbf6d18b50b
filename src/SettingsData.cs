/*
 * Serializable container for the look, audio and video settings that the settings panels read and
 * write through the settings manager. Header attributes group the fields in the Inspector. The
 * parameterless constructor sets every default, so a new instance already holds a complete, usable
 * setting set.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using TMPro;

[Serializable]

public class SettingsData
{
    [Header("Look")]

    public bool matchSens;
    public bool invertX;
    public bool invertY;
    public float mouseSensX;
    public float mouseSensY;

    [Header("Audio")]

    public float masterV;
    public float sfxV;
    public float musicV;

    [Header("Video")]

    public int qualityIn;
    public int shadowIn;
    public int displayM;
    public int resolutionI;
    public int vsyncI;
    public int pixelationAmounTW;
    public int pixelationAmounTH;
    public int pixelAspectIndex;
    public int colorPrecisioN;
    public int patternIndex;
    public int vertexReS;

    public bool shadowS;
    public bool softShadowS;
    public bool blooM;
    public bool blurMotioN;
    public bool pixelatioN;
    public bool ditherinG;
    public bool jitterinG;

    public float shadowD;
    public float brightnesS;
    public float huE;
    public float contrasT;
    public float saturatioN;
    public float colorFilterRed;
    public float colorFilterGreen;
    public float colorFilterBlue;
    public float ditherThreshold;

    /// <summary>
    /// Defaults are assigned field by field, e.g. 170 sensitivity on both axes with matching on,
    /// all three volumes at 1, and shadows on with soft shadows off.
    /// </summary>
    public SettingsData()
    {
        matchSens = true;
        invertX = false;
        invertY = false;
        mouseSensX = 170;
        mouseSensY = 170;

        masterV = 1;
        sfxV = 1;
        musicV = 1;

        qualityIn = 0;
        shadowIn = 1;
        displayM = 0;
        vsyncI = 0;
        resolutionI = 0;

        // Height is 512 and width 768; VideoSettings shows height on sliders[8] and width on
        // sliders[12].
        pixelationAmounTH = 512;
        pixelationAmounTW = 768;
        pixelAspectIndex = 0;
        // Colour precision 24, dither pattern 1 with threshold 5, and vertex resolution 32 are the
        // video effect defaults.
        colorPrecisioN = 24;
        patternIndex = 1;       
        vertexReS = 32;

        shadowD = 120;
        brightnesS = 0;
        huE = 0f;
        contrasT = 20;
        saturatioN = 7f;
        // A filter value of 1 on every channel means an untinted image.
        colorFilterRed = 1f;
        colorFilterGreen = 1f;
        colorFilterBlue = 1f;
        ditherThreshold = 5f;

        shadowS = true;
        softShadowS = false;
        blooM = true;
        blurMotioN = false;
        pixelatioN = true;
        ditherinG = true;
        jitterinG = true;

    }

}
