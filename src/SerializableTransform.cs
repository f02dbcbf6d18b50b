using UnityEngine;

/// <summary>
/// A transform's world position and rotation and its local scale, as saved for MovableObject.
/// </summary>
[System.Serializable]
public class SerializableTransform
{
    public Vector3 position;
    public Quaternion rotation;
    public Vector3 scale;

    public SerializableTransform ConvertToSave(Transform transform)
    {
        position = transform.position;
        rotation = transform.rotation;
        scale = transform.localScale;
        return this;
    }

    public void ConvertFromSave(Transform transform)
    {
        transform.position = position;
        transform.rotation = rotation;
        transform.localScale = scale;
    }
}
