using UnityEngine;

// note: the basic assumption is that all normal sized characters should step against every footstep region collider/actor
// break this assumption with special cases for any child that is too small or too large to do the normal thing
// do this by creating a reference to that special gameobject and not calling a function/not setting as active/whatever you need to make the noise stop
public class FootstepRegion : MonoBehaviour
{
    public FootstepSurface surface;
    public float volumeModifier = 1.0f;

    private void OnTriggerEnter(Collider other)
    {
        // Looks only on the collider's own object, so the FootstepActor must sit on the same
        // object as the collider.
        FootstepActor actor = other.GetComponent<FootstepActor>();
        // Repeat enters are ignored by AddRegion.
        if (actor != null) actor.AddRegion(this);
    }

    private void OnTriggerExit(Collider other)
    {
        FootstepActor actor = other.GetComponent<FootstepActor>();
        if (actor != null) actor.RemoveRegion(this);
    }

    // forcibly remove controller footstep actor and all npcs too
    public void ForceRemove()
    {
        FootstepActor[] all = GameObject.FindObjectsOfType<FootstepActor>();
        // RemoveRegion leaves actors outside this region unchanged.
        foreach (FootstepActor a in all) a.RemoveRegion(this);
    }
}
