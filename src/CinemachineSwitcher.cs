/*
 * Chooses the live Cinemachine virtual camera by priority. Awake gathers every virtual camera and
 * CinematicZone in the scene, drops all camera priorities to 1, and subscribes to the followed
 * CinematicActor's zone changes. OnZoneChange then raises the new zone's camera to 2, lowers the
 * previous zone's camera back to 1, and fires the zones' leave and enter events. SetFollowActor
 * moves that subscription to another character and retargets zone cameras that follow or look at
 * it. With no follow actor, the comma and period keys step through the cameras by toggling their
 * objects.
 */
using UnityEngine;
using Cinemachine;
using CamSwap;
using SelveFen;

public class CinemachineSwitcher : MonoBehaviourSingleton<CinemachineSwitcher>
{
    public CinematicActor followActor;

    Cinemachine.CinemachineVirtualCamera[] cameras;
    CinematicZone[] zones;
    CinematicZone lastZone;

    /// <summary>
    /// Index into cameras for the manual key stepping; it starts at 0, so comma does nothing until
    /// period has been pressed.
    /// </summary>
    int current = 0;

    public void OnDisable()
    {
        if (lastZone != null) lastZone.cinemachineCamera.Priority = 1;
    }

    public void Awake()
    {
        cameras = FindObjectsOfType<CinemachineVirtualCamera>();
        zones = FindObjectsOfType<CinematicZone>();
        foreach (CinemachineVirtualCamera c in cameras) c.Priority = 1;
        if (followActor) followActor.OnActiveZoneChanged += OnZoneChange;
    }
    public void Start()
    {
        // Skipping any blend at startup makes the first rendered frame show the selected camera
        // without a transition.
        ForceTransitionEnd();
    }

    public void SetFollowActor(InteractiveObjectCharacter character)
    {
        // remove callback from old follow actor
        if (followActor != null) followActor.OnActiveZoneChanged -= OnZoneChange;
        
        followActor = character.transform.GetComponent<CinematicActor>();
        followActor.OnActiveZoneChanged += OnZoneChange;

        foreach (CinematicZone z in zones)
        {
            if (z.followsPlayer)
            {
                z.cinemachineCamera.Follow = character.transform;
                // Invalidating the previous state makes the camera snap to the new target instead
                // of damping over from the old one.
                z.cinemachineCamera.PreviousStateInvalid = true;
            }
            if (z.looksAtPlayer)
            {
                z.cinemachineCamera.LookAt = character.transform;
            }
        }

        // Applies the new actor's current zone at once instead of waiting for its next zone
        // change.
        this.OnZoneChange(followActor.GetActiveZone());
    }

    public void ForceTransitionEnd()
    {
        CinemachineBrain cm = GetComponent<CinemachineBrain>();
        // Setting TimeInBlend equal to Duration completes the running blend at once.
        if (cm.ActiveBlend != null) cm.ActiveBlend.TimeInBlend = cm.ActiveBlend.Duration;
    }

    // Update is called once per frame
    public void Update()
    {
        if (followActor == null)
        {
            if (Input.GetKeyDown(KeyCode.Comma) && current > 0)
            {
                cameras[current].gameObject.SetActive(false);
                current--;
                cameras[current].gameObject.SetActive(true);
            }
            else if (Input.GetKeyDown(KeyCode.Period) && current < cameras.Length - 1)
            {
                cameras[current].gameObject.SetActive(false);
                current++;
                cameras[current].gameObject.SetActive(true);
            }
        }
    }

    void OnZoneChange(CinematicZone zone)
    {
        // A null zone or a zone without a camera is ignored, so the previous zone's camera stays
        // live.
        if (zone != null && zone.cinemachineCamera != null)
        {
            // check if old zone exists
            if (lastZone != null)
            {
                // put old zone back to inactive
                Debug.Log("LEAVE OLD ZONE");
                lastZone.cinemachineCamera.Priority = 1;
                // call on leave event if it exists
                if (lastZone.onLeave != null) lastZone.onLeave.Invoke();
            }

            // Priority 2 beats every other camera, which sits at 1, so this zone's camera becomes
            // live.
            zone.cinemachineCamera.Priority = 2;
            lastZone = zone;

            Debug.Log("ENTER NEW ZONE");
            // call on enter event if it exists
            if (zone.onEnter != null) zone.onEnter.Invoke();
        }
    }
}
