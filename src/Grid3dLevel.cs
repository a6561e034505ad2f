/*
 * Declares an empty MonoBehaviour component type with no fields or methods.
 */
using UnityEngine;
using SimpleJSON;


public class Grid3dLevel : MonoBehaviour
{
}
