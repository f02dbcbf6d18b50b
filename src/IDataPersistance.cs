using UnityEngine;
using System;

[Serializable]
public class KeyInputActionMap {
    public string bindKey;
    public KeyCode mainKey;
    public KeyCode holdKey;
}

/// <summary>
/// A scene object with a part of the save: DataPersistanceManager pushes the loaded GameData into
/// every one of them and gathers a fresh GameData from them on each save.
/// </summary>
public interface IDataPersistance
{
    void LoadData(GameData data);
    void SaveData(GameData data);
}
