using UnityEngine;

/// <summary>
/// Has no behavior; Start and Update are empty.
/// </summary>
public class GUIPanel : MonoBehaviour
{
    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
        
    }
}
