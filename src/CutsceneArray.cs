/*
 * A project asset holding an inspector-editable list of cutscene references.
 */
using UnityEngine;

[CreateAssetMenu]
public class CutsceneArray : ScriptableObject 
{
    public CutsceneReference[] values;
}
