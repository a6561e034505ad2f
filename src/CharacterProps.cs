/*
 * Holds inspector-set references to a character's hand and mouth bones, hand objects and prop
 * prefabs; it has no behaviour of its own.
 */
using UnityEngine;

public class CharacterProps : MonoBehaviour
{
    public Transform leftHandBone;
    public GameObject leftHand;

    public Transform rightHandBone;
    public GameObject rightHand;

    public Transform leftHandPrefab;
    public Transform rightHandPrefab;
    public Transform mouthPrefab;

    public Transform mouthBone;
}
