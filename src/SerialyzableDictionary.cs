using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A dictionary that survives JsonUtility: its entries are copied into two lists before saving and
/// back after loading.
/// </summary>
[System.Serializable]
public class SerialyzableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
{
    [SerializeField] private List<TKey> keys = new List<TKey>();
    [SerializeField] private List<TValue> values = new List<TValue>();

    public void OnBeforeSerialize()
    {
        keys.Clear();
        values.Clear();
        foreach (KeyValuePair<TKey, TValue> pair in this)
        {
            keys.Add(pair.Key);
            values.Add(pair.Value);
        }
    }

    public void OnAfterDeserialize()
    {
        Clear();
        for (int i = 0; i < keys.Count; i++)
            this[keys[i]] = values[i];
    }
}
