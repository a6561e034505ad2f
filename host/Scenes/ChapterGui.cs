// The chapter's in-game GUI.
using UnityEngine;

static class ChapterGui
{
    public static void Build(GameObject managers)
    {
    }
}
