using UnityEngine;

/// <summary>
/// One weapon placed on the grid, as the save keeps it.
/// </summary>
[System.Serializable]
public class ObjectType
{
    public int type;
    public int placementType;
    public Vector3 pos;
    public Vector3 scale;
    public Quaternion rotation;
    public float rotationSpeed;
}
