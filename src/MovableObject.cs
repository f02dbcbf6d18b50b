/*
 * Saves and restores one scene object's transform in GameData under its id, so that moved objects
 * come back where they were left.
 */
using System.Collections.Generic;
using UnityEngine;

public class MovableObject : MonoBehaviour, IDataPersistance {

    [SerializeField] private Vector3 defaultRotation = Vector3.zero;
    public string id;


    [ContextMenu("Generate GUID for id")]
    private void GenerateGUID() {
        this.id = System.Guid.NewGuid().ToString();
    }
    private void Awake() {
        // An empty id gets a new GUID; the context menu can set one in the editor.
        if(string.IsNullOrEmpty(id)) {
            GenerateGUID();
        }
    }
    public Vector3 GetDefault_Rotation() {
        return defaultRotation;
    }

    public void LoadData(GameData data){

        if(data.movableObjects.TryGetValue(id, out SerializableTransform trans)){
            trans = data.movableObjects[id];
            trans.ConvertFromSave(this.transform);
        }
    }

    public void SaveData(GameData data){

        // Any older entry is removed first so that Add never meets a duplicate key.
        if(data.movableObjects.ContainsKey(id)){
            data.movableObjects.Remove(id);

        }
        SerializableTransform trans = new SerializableTransform().ConvertToSave(this.transform);
        data.movableObjects.Add(id, trans);



    }



}
