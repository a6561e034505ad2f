/*
 * Plays a ParticleSystem together with its children and keeps the step open. OnUpdate sets isEnded
 * on the first update where isEmitting is false, so a looping system that keeps emitting keeps the
 * step running.
 */
namespace SelveFen
{
    using UnityEngine;

    [SubActionGroup(SubActionGroup.Effects)]
    public class SubActionParticleStart : SubAction
    {
        public ParticleSystem particleSystem;

        public override string GetName()
        {
            return "Particle start: " + (particleSystem != null ? particleSystem.name : "NULL");
        }

        protected override void OnStart()
        {
            particleSystem.Play(true);
        }

        protected override void OnUpdate()
        {
            if (!particleSystem.isEmitting)
            {
                isEnded = true;
            }
        }
    }
}
