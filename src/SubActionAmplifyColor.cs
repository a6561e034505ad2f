/*
 * Sub-action that hands effect and time to the camera effects singleton's SetAmplifyColorTexture
 * and stays running until the completion callback sets isEnded. GetName shows the texture name, or
 * NULL when none is set.
 */
using SelveFen;
using UnityEngine;

[System.Serializable]
[SubActionGroup(SubActionGroup.Effects)]
public class SubActionAmplifyColor : SelveFen.SubAction
{
    #region Public fields

    public Texture effect;

    public float time = 1;

    #endregion

    #region Public methods

    public override string GetName()
    {
        return "AmplifyColor: " + (effect == null ? "NULL" : effect.name);
    }


    #endregion

    #region Protected methods

    protected override void OnStart()
    {
        MonoBehaviourSingleton<CameraEffectsSystem>.Instance.SetAmplifyColorTexture(time, effect, delegate()
        {
            isEnded = true;
        });
    }

    protected override void OnUpdate()
    {
    }

    #endregion
}
