using UnityEngine;

/// <summary>
/// Has no behaviour; only the component type is present.
/// </summary>
public class RotationDirrection : MonoBehaviour {

    // Use this for initialization
    void Start () {
	}
}
