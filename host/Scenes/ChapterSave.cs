// The chapter's save and load buttons (SaveTestGUI, shown while V is held); SaveTest itself is a
// singleton made on first use.
using UnityEngine;

static class ChapterSave
{
    public static void Build()
    {
        new GameObject("SaveTestGUI").AddComponent<SaveTestGUI>();
    }
}
