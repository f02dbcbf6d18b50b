using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Stores one GameData per profile in its own folder, Saves/<profileId>/, beside the slot's
/// screenshot. With encryption the stored text is XOR-ed with a key word, which also decodes it.
/// </summary>
public class FileDataHandler
{
    private readonly string dataDirPath;
    private readonly string dataFileName;
    private readonly bool useEncryption;
    private readonly string encryptionCodeWord = "persephone";

    public FileDataHandler(string dataDirPath, string dataFileName, bool useEncryption)
    {
        this.dataDirPath = dataDirPath;
        this.dataFileName = dataFileName;
        this.useEncryption = useEncryption;
    }

    private string ProfilePath(string profileId)
    {
        return Path.Combine(dataDirPath, "Saves", profileId);
    }

    /// <summary>
    /// Returns null when the profile has no stored data.
    /// </summary>
    public GameData Load(string profileId)
    {
        if (string.IsNullOrEmpty(profileId))
            return null;

        string fullPath = Path.Combine(ProfilePath(profileId), dataFileName);
        if (!File.Exists(fullPath))
            return null;

        string dataToLoad = File.ReadAllText(fullPath);
        if (useEncryption)
            dataToLoad = EncryptDecrypt(dataToLoad);

        return JsonUtility.FromJson<GameData>(dataToLoad);
    }

    public void Save(GameData data, string profileId)
    {
        string fullPath = Path.Combine(ProfilePath(profileId), dataFileName);
        Directory.CreateDirectory(Path.GetDirectoryName(fullPath));

        string dataToStore = JsonUtility.ToJson(data, true);
        if (useEncryption)
            dataToStore = EncryptDecrypt(dataToStore);

        File.WriteAllText(fullPath, dataToStore);
    }

    /// <summary>
    /// Removes the profile's whole folder, its screenshot included.
    /// </summary>
    public void Delete(string profileId)
    {
        if (string.IsNullOrEmpty(profileId))
            return;

        if (Directory.Exists(ProfilePath(profileId)))
            Directory.Delete(ProfilePath(profileId), true);
    }

    /// <summary>
    /// Every profile folder that holds data, keyed by profile id.
    /// </summary>
    public Dictionary<string, GameData> LoadAllProfiles()
    {
        var profiles = new Dictionary<string, GameData>();
        string savesPath = Path.Combine(dataDirPath, "Saves");
        if (!Directory.Exists(savesPath))
            return profiles;

        foreach (string dir in Directory.GetDirectories(savesPath))
        {
            string profileId = Path.GetFileName(dir);
            GameData data = Load(profileId);
            if (data != null)
                profiles.Add(profileId, data);
        }
        return profiles;
    }

    /// <summary>
    /// The profile saved last, by GameData.lastUpdated; null when there is none.
    /// </summary>
    public string GetMostRecentlyUpdatedProfileId()
    {
        string mostRecentProfileId = null;
        DateTime mostRecent = DateTime.MinValue;
        foreach (KeyValuePair<string, GameData> pair in LoadAllProfiles())
        {
            DateTime updated = DateTime.FromBinary(pair.Value.lastUpdated);
            if (mostRecentProfileId == null || updated > mostRecent)
            {
                mostRecentProfileId = pair.Key;
                mostRecent = updated;
            }
        }
        return mostRecentProfileId;
    }

    public string GetLoadableSceneFromProfileId(string profileId)
    {
        return Load(profileId)?.scene_name;
    }

    private string EncryptDecrypt(string data)
    {
        char[] result = new char[data.Length];
        for (int i = 0; i < data.Length; i++)
            result[i] = (char)(data[i] ^ encryptionCodeWord[i % encryptionCodeWord.Length]);
        return new string(result);
    }
}
