/*
 * Sets speed multipliers on a character's PlayerCharacter component. Zero means "leave unchanged"
 * for each multiplier, so only non-zero values are written. The step ends at once, and with no
 * character nothing changes.
 */
using SelveFen;
using UnityEngine;

[SubActionGroup(SubActionGroup.Movement)]
[SubActionNoWait]
public class SubActionEditSpeedCharacter : SubAction
{
    public InteractiveObjectCharacter character;
    public float moveSpeedMultiplier;
    public float animationSpeedMultiplier;

    public override string GetName()
    {
        // For example, a move multiplier of 1.5 and an animation multiplier of 0 give "<name>
        // MSpeed: 1.5 AND ASpeed: NULL".
        return (character != null ? character.l_name : "NULL ") + " MSpeed: " + (moveSpeedMultiplier != 0f ? moveSpeedMultiplier.ToString() : " NULL") + " AND ASpeed:" + (animationSpeedMultiplier != 0f ? animationSpeedMultiplier.ToString() : " NULL");
    }

    protected override void OnStart()
    {
        if (character != null)
        {
            // A non-zero multiplier needs a PlayerCharacter on the character's transform.
            PlayerCharacter characterPlayer = character.transform.GetComponent<PlayerCharacter>();

            if (moveSpeedMultiplier != 0f)
            {
                characterPlayer.moveSpeedMultiplier = moveSpeedMultiplier;
            }
            if (animationSpeedMultiplier != 0f)
            {
                characterPlayer.animationSpeedMultiplier = animationSpeedMultiplier;
            }
        }
        isEnded = true;
    }

    protected override void OnUpdate()
    {

    }
}
