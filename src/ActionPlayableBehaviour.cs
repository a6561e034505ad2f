/*
 * Timeline behaviour that, when its clip starts playing, resolves a scene mediator through the
 * playable graph's resolver and fires that mediator's event.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

public class ActionPlayableBehaviour : BasicPlayableBehaviour
{
    public ExposedReference<ActionPlayableMediator> actionToCall;

    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
        base.OnBehaviourPlay(playable, info);
        actionToCall.Resolve(playable.GetGraph().GetResolver()).functionCall.Invoke();
    }
}
