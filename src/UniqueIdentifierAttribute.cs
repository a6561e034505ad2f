using UnityEngine;

/// <summary>
/// Marks a string field that holds an identifier unique among its objects.
/// </summary>
public class UniqueIdentifierAttribute : PropertyAttribute
{
}
