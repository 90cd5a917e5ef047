using UnityEngine;

/// <summary>
/// Menu behaviour whose Start and Update currently do nothing.
/// </summary>
public class MenuUIControl : MonoBehaviour {
    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }
}
