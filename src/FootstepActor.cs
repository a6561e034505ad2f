using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class FootstepActor : MonoBehaviour
{
    public float volumeModifier = 1.0f;
    public FootstepSurface overrideSurface = null;

    FootstepRegion activeRegion = null;
    AudioSource source;
    Rigidbody rigid;

    public Action<FootstepRegion> OnActiveRegionChanged;

    uint counter = 0;

    List<FootstepRegion> currentRegions = new List<FootstepRegion>();

    /// <summary>
    /// Returns the footstepRegion with the most recent entered time. Will return null if there are none.
    /// Keep the logic for change of priority inside the zone scripts not here.
    /// </summary>
    /// <returns></returns>
    public FootstepRegion GetActiveRegion()
    {
        return activeRegion;
    }

    public void Awake()
    {
        source = GetComponent<AudioSource>();
        rigid = GetComponent<Rigidbody>();
    }

    public void AddRegion(FootstepRegion zone)
    {
        // ignore if already added to list
        if (currentRegions.Contains(zone)) return;
        currentRegions.Add(zone);
        // The most recently entered region becomes active.
        activeRegion = zone;
        if(OnActiveRegionChanged != null) OnActiveRegionChanged(activeRegion);
    }

    public void RemoveRegion(FootstepRegion zone)
    {
        currentRegions.Remove(zone);
        if(activeRegion == zone)
        {
            // Removing the active region falls back to the latest remaining one; removing any
            // other leaves the active region and fires no event.
            activeRegion = (currentRegions.Count > 0) ? currentRegions[currentRegions.Count - 1] : null;
            if (OnActiveRegionChanged != null) OnActiveRegionChanged(activeRegion);
        }
    }

    // called by animation event
    public void FootstepSound()
    {
        // ignore event if basically still when animation event is called
        if (rigid.velocity.sqrMagnitude < 0.05f) return;

        if (overrideSurface != null)
        {
            // Mathf.Repeat wraps the counter: with 4 clips, counter 6 plays clip 2. The override
            // surface still takes the region's volume modifier.
            source.PlayOneShot(overrideSurface.clips[(int)Mathf.Repeat(counter, overrideSurface.clips.Length)], overrideSurface.baseVolume * (activeRegion != null ? activeRegion.volumeModifier : 1.0f) * volumeModifier);
        }
        else if (activeRegion != null)
        {
            source.PlayOneShot(activeRegion.surface.clips[(int)Mathf.Repeat(counter, activeRegion.surface.clips.Length)]
            , activeRegion.surface.baseVolume * activeRegion.volumeModifier * volumeModifier);
        }
        // Advances even when nothing played.
        counter++;
    }
}
