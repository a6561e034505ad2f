using UnityEngine;

/// <summary>
/// Carries the chapter choice from the menu through level_loader into the chapter. The object is
/// named "SelectChapter" and survives scene loads; the menu's own copy replaces an older one.
/// </summary>
public class SelectChapter : MonoBehaviour
{
    public bool selectChapter;
    public int whichChapter;

    void Awake()
    {
        foreach (SelectChapter other in FindObjectsOfType<SelectChapter>())
        {
            if (other != this)
            {
                Destroy(other.gameObject);
            }
        }
        DontDestroyOnLoad(gameObject);
    }
}
