/*
 * Moves the VHS effect to levelToSet over time seconds through CameraEffectsSystem.SetVHSLevel.
 * The step waits for that call's callback to set isEnded.
 */
using UnityEngine;

[System.Serializable]
[SelveFen.SubActionGroup(SelveFen.SubActionGroup.Effects)]
public class SubActionVHS : SelveFen.SubAction
{
    public VHSLevel levelToSet = VHSLevel.Low;
    public float time = 1f;

    public override string GetName()
    {
        return "Set VHS level";
    }

    protected override void OnStart()
    {
        MonoBehaviourSingleton<CameraEffectsSystem>.Instance.SetVHSLevel(time, levelToSet, () => { isEnded = true; });
    }

    protected override void OnUpdate()
    {

    }
}
