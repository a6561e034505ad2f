/*
 * Turns every object in objectsToActive on or off together, records the result in isEnabled, and
 * clears isWorking either way.
 */
using UnityEngine;

public class SetActiveObject : MonoBehaviour 
{
    public float waitTime;
    private float currentTime;
    public GameObject[] objectsToActive;
    public bool isWorking;
    public bool shouldEnabled;
    public bool isEnabled = true;

    private void Update()
    {
    }

    public void DoEnabled()
    {
        Debug.Log("OBJECTS IS ACTIVE!");
        // Each array entry must be assigned, because a null entry throws mid-loop and leaves the
        // later objects unchanged.
        for (int i = 0; i < objectsToActive.Length; i++)
        {
            objectsToActive[i].SetActive(true);
        }
        
        isWorking = false;
        isEnabled = true;
    }

    public void DoDisabled()
    {
        Debug.Log("OBJECTS IS DISABLED!");
        for (int i = 0; i < objectsToActive.Length; i++)
        {
            objectsToActive[i].SetActive(false);
        }
        
        isWorking = false;
        isEnabled = false;
    }
}
