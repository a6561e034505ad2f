using UnityEngine;

/// <summary>
/// The frogger minigame's pawn: hit is set when it touches an obstacle bar, and the window clears
/// it after sending the pawn back.
/// </summary>
public class FroggerPawn : MonoBehaviour
{
    public bool hit;

    void OnTriggerEnter2D(Collider2D other)
    {
        hit = true;
    }
}
