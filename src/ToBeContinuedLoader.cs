/*
 * Shows a localized closing text, waits a set number of seconds and then loads the named scene
 * asynchronously. Awake enables several global systems and resets the countdown; Update
 * accumulates time and starts the load coroutine once the wait has passed.
 */
using System.Collections;
using System.Collections.Generic;
using SelveFen;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ToBeContinuedLoader : MonoBehaviour
{
    public float time = 5f;
    /// <summary>
    /// Set when loading starts so the countdown stops and the coroutine is launched only once.
    /// </summary>
    private bool isLoading = false;
    public Text toBeContinued;

    void Start()
    {
        toBeContinued.text = Language.Get("TO_BE_TEXT", "GUI");
    }


    private float currentTime;
    public string sceneName;
    
    public void Awake()
    {
        DataStorage.Instance.enabled = true;
        CameraEffectsSystem.Instance.enabled = true;
        ActionSystem.Instance.enabled = true;
        AudioSystem.Instance.enabled = true;
        isLoading = false;
        // Normal priority balances background loading work against frame rate.
        Application.backgroundLoadingPriority = ThreadPriority.Normal;
        currentTime = 0;
    }

    private void Update()
    {
        if (!isLoading)
        {
            Debug.Log("Zaczynam odliczanie do ładowania grand finale");
            currentTime += Time.deltaTime;
            // With time 5, the load starts on the first frame at which 5 seconds have accumulated.
            if (currentTime >= time)
            {
                Debug.Log("Zaczynam ładować GRAND FINALE");
                isLoading = true;
                StartCoroutine(LoadAsyncScene());
            }
        }
    }

    IEnumerator LoadAsyncScene()
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);
        Debug.Log("ZAŁADOWANO ROZDZIAŁ GRAND FINALE");
        // Wait until the asynchronous scene fully loads
        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }

    IEnumerator Wait(int time)
    {
        yield return new WaitForSecondsRealtime(time);
    }
}
