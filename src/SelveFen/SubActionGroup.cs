namespace SelveFen
{
    /// <summary>
    /// The categories a sub action is listed under.
    /// </summary>
    public enum SubActionGroup
    {
        Actions, Animation, Audio, Characters, Conditionals, Database, Dialogue, Effects, Hidden, Movement, Other, Scene, Timeline
    }
}
