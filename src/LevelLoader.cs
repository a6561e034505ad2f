/*
 * Waits a fixed delay after the scene starts, then starts the next scene exactly once. Awake
 * switches on four singleton systems and resets the timer and flag. Update adds frame time until
 * `time` is reached. If SaveTest has a scene queued, SaveTest performs the load. Otherwise
 * LoadAsyncScene picks a build index from the SelectChapter component found in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;
using SelveFen;


public class LevelLoader : MonoBehaviour
{
    /// <summary>
    /// Set true at the moment loading starts, so Update never starts a second load on later frames.
    /// </summary>
    private bool isLoading;
    public ChapterManager chapterManager;
    private float currnetTime;
    public GameObject selectChapter;
    public float time = 2;

    // Start is called before the first frame update
    void Start()
    {
        selectChapter = GameObject.Find("SelectChapter");
    }
    void Awake()
    {
        MonoBehaviourSingleton<DataStorage>.Instance.enabled = true;
        MonoBehaviourSingleton<CameraEffectsSystem>.Instance.enabled = true;
        MonoBehaviourSingleton<ActionSystem>.Instance.enabled = true;
        MonoBehaviourSingleton<AudioSystem>.Instance.enabled = true;

        // Inne INIT
        isLoading = false;

        // Ustawienie lekkiego priorytetu aby nie przeçlajdowaç gry
        Application.backgroundLoadingPriority = ThreadPriority.Normal;

        currnetTime = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isLoading)
        {
            currnetTime += Time.deltaTime;
            // With the default time of 2, the load starts on the first frame where the summed
            // deltaTime reaches 2 seconds.
            if (currnetTime >= time)
            {
                isLoading = true;

                // A load from the save file goes on through SaveTest, which opens the saved scene.
                if (MonoBehaviourSingleton<SaveTest>.Instance.GetSceneToLoad() != string.Empty)
                {
                    MonoBehaviourSingleton<SaveTest>.Instance.ExecuteSceneLoad();
                }
                else
                {
                    StartCoroutine(LoadAsyncScene());
                }
            }
            
        }
    }

    IEnumerator LoadAsyncScene()
    {
        AsyncOperation asyncLoad;
        // The main menu sets selectChapter when the chapter list is open and clears it on return,
        // so false means "continue" and true means "use whichChapter".
        if (selectChapter.GetComponent<SelectChapter>().selectChapter == false)
        {
            // Build index is one past the count, e.g. a count of 3 opens the scene at build index
            // 4.
            asyncLoad = SceneManager.LoadSceneAsync(chapterManager.ChaptersCount() + 1);
            
        }
        else
        {
            asyncLoad = SceneManager.LoadSceneAsync(selectChapter.GetComponent<SelectChapter>().whichChapter);
        }
        Debug.Log("ZAŁADOWANO ROZDZIAŁ: " + chapterManager.ChaptersCount());

        // Yields one frame at a time until Unity reports the scene load complete.
        while (!asyncLoad.isDone)
        {
            Debug.Log("YYYYY ??????");
            yield return null;
        }
    }
    /// <summary>
    /// Waits in real time, so it is not slowed or stopped by Time.timeScale.
    /// </summary>
    IEnumerator Wait(int time)
    {
        yield return new WaitForSecondsRealtime(time);
    }
}
