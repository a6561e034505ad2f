/*
 * On Awake, immediately destroys every object tagged EditorOnly, then destroys its own object.
 */
using UnityEngine;

public class DeleteEditorOnly : MonoBehaviour
{
    private void Awake()
    {
        GameObject[] editorOnly = GameObject.FindGameObjectsWithTag("EditorOnly");
        foreach (GameObject g in editorOnly) DestroyImmediate(g);
        DestroyImmediate(gameObject);
    }
}
