// Stand-in for SmartConsole, the in-game developer console: it is never shown.
// Written from its callers in src/ (GUIManager).
using UnityEngine;

public class SmartConsole : MonoBehaviour
{
    public static bool IsShown()
    {
        return false;
    }
}
