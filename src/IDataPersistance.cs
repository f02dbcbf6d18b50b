using UnityEngine;
using System;

[Serializable]
public class KeyInputActionMap {
    public string bindKey;
    public KeyCode mainKey;
    public KeyCode holdKey;
}




/// <summary>
/// Written to TempProcess.txt before a scene load and read back once afterwards, telling the new
/// scene which profile is selected and what to do on arrival.
/// </summary>
[Serializable]
public class TemporaryData {
    public bool restartMap;
    public bool mapChange;
    public string selected_map;
    public string currently_selected_gd;
    public bool setMainMenu;

    public string unsaveTrigger = "";
}

[Serializable]
public class SettingsData {

    public string graphicsQuality;
    public int resolutionIndex;
    public bool fullScreen;

    public float difficulty;
    public bool n_Fx;
    public bool titleScreenVideo;

    public float masterVolume;
    public float sfxVolume;
    public float musicVolume;

    public float mouseSpeed;
    public float padSpeed;
    public float aimAssistSensitivity;
    

    public int bufferFps;
}
