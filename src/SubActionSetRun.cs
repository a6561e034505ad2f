/*
 * Forces a character to walk, or lets it run, by setting alwaysWalk to the opposite of isRun. The
 * value goes to the character's PlayerControls and NPCControls, each one updated if present, and
 * the step ends at once.
 */
using UnityEngine;

[SelveFen.SubActionGroup(SelveFen.SubActionGroup.Movement)]
[SelveFen.SubActionNoWait]
public class SubActionSetRun : SelveFen.SubAction
{
    public SelveFen.InteractiveObjectCharacter character;

    /// <summary>
    /// With the default of true, alwaysWalk is cleared; with false, it is set.
    /// </summary>
    public bool isRun = true;

    public override string GetName()
    {
        return (isRun == false ? "Disable run" : "Enable run") + " for " + (character != null ? character.l_name : "NULL");
    }

    protected override void OnStart()
    {
        PlayerControls player = character.transform.GetComponent<PlayerControls>();

        if (player != null)
        {
            player.alwaysWalk = !isRun;
        }

        NPCControls npc = character.transform.GetComponent<NPCControls>();

        if (npc != null)
        {
            npc.alwaysWalk = !isRun;
        }

        isEnded = true;
    }

    protected override void OnUpdate()
    {

    }
}
