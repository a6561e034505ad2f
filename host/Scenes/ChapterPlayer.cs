// The chapter's player character on its ground collider.
using UnityEngine;

static class ChapterPlayer
{
    public static void Build()
    {
    }
}
