/*
 * Turns physics collisions between two layers on or off through Physics.IgnoreLayerCollision.
 * ToLayer turns each LayerMask into a layer index, and the step ends at once.
 */
using UnityEngine;

[System.Serializable]
[SelveFen.SubActionNoWait]
[SelveFen.SubActionGroup(SelveFen.SubActionGroup.Movement)]
public class SubActionSetCollisions : SelveFen.SubAction
{
    public bool enabled;

    public LayerMask layerA = (LayerMask)512;
    public LayerMask layerB = (LayerMask)512;

    public override string GetName()
    {
        return (enabled == false) ? "Disable collisions" : "Enable collisions";
    }

    protected override void OnStart()
    {
        // The last argument means "ignore", hence !enabled.
        Physics.IgnoreLayerCollision(ToLayer(layerA.value), ToLayer(layerB.value), !enabled);

        isEnded = true;
    }

    protected override void OnUpdate()
    {

    }

    /// <summary>
    /// Returns the index of the highest set bit. For example, 256 shifts eight times to give 8, a
    /// mask with bits 3 and 8 also gives 8, and 0 or a negative mask gives 31.
    /// </summary>
    public static int ToLayer(int bitmask)
    {
        int result = bitmask > 0 ? 0 : 31;
        while (bitmask > 1)
        {
            bitmask = bitmask >> 1;
            result++;
        }
        return result;
    }
}
