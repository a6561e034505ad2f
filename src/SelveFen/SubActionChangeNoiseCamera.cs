/*
 * Swaps the noise profile on a Cinemachine virtual camera in one go. OnStart writes
 * profileNoiseSetting into the camera's CinemachineBasicMultiChannelPerlin definition and sets
 * isEnded in the same call.
 */
using Cinemachine;
using UnityEngine;

namespace SelveFen
{
    [System.Serializable]
    [SubActionGroup(SubActionGroup.Effects)]
    [SubActionNoWait]
    public class SubActionChangeNoiseCamera : SubAction
    {
        public NoiseSettings profileNoiseSetting;
        public CinemachineVirtualCamera cMVCam;
        public override string GetName()
        {
            // The camera and profile are joined by string concatenation, so a null field adds no
            // text instead of throwing.
            return cMVCam + "NOISE ZMIENIONO NA: " + profileNoiseSetting;
        }

        protected override void OnStart()
        {
            cMVCam.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_Definition = profileNoiseSetting;
            isEnded = true;
        }

        protected override void OnUpdate()
        {

        }
    }
}
