/*
 * Debug buttons for saving and loading, shown only while the V key is held down.
 */
using UnityEngine;

public class SaveTestGUI : MonoBehaviour
{
    void OnGUI()
    {
        if (Input.GetKey(KeyCode.V))
        {
            if (GUILayout.Button("Save"))
            {
                SaveTest.Instance.Save();
            }

            if (GUILayout.Button("Load"))
            {
                SaveTest.Instance.LoadFromSave();
            }
        }
    }
}
