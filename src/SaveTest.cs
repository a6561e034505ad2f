/*
 * Singleton that saves and loads the game with ES2 and moves between scenes through an
 * intermediate level_loader scene. Save writes the active scene name and then lets global and
 * scene subscribers write their data into the same file. PrepareSceneLoad fades to black while
 * level_loader loads, and ExecuteSceneLoad then runs a coroutine that loads the target scene
 * behind further fades. When loading from a save, global handlers read their data before the
 * target scene loads and scene handlers after it activates, sharing one reader kept open in
 * between.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SaveTest : MonoBehaviourSingleton<SaveTest>
{
    public Action<ES2Writer> OnSaveGlobal;
    public Action<ES2Writer> OnSaveScene;
    public Action<ES2Reader> OnLoadGlobal;
    public Action<ES2Reader> OnLoadScene;

    private bool loadFromSave;
    /// <summary>
    /// Target scene kept between PrepareSceneLoad and the loader scene; it is cleared when the
    /// final fade-in completes.
    /// </summary>
    private string sceneToLoad = string.Empty;


    public void Save()
    {
        using (ES2Writer writer = ES2Writer.Create("u7save.txt"))
        {
            // Written under the Scene key that LoadFromSave reads back.
            writer.Write(SceneManager.GetActiveScene().name, "Scene");
            OnSaveGlobal?.Invoke(writer);
            OnSaveScene?.Invoke(writer);
            writer.Save();
        }
    }

    public void PrepareSceneLoad(string scene, bool isLoad)
    {
        loadFromSave = isLoad;
        sceneToLoad = scene;
        // level_loader loads in the background but activates only once the fade to black has
        // finished.
        AsyncOperation operation = SceneManager.LoadSceneAsync("level_loader");
        operation.allowSceneActivation = false;
        CameraEffectsSystem.Instance.FadeOut(Color.black, 1.0f, () => { operation.allowSceneActivation = true; });
    }

    public string GetSceneToLoad()
    {
        return sceneToLoad;
    }

    public void ExecuteSceneLoad()
    {
        StartCoroutine(LoadCoroutine());
    }

    public void LoadFromSave()
    {
        ES2Reader reader = ES2Reader.Create("u7save.txt");
        var scene = reader.Read<string>("Scene");
        // Only the scene name is needed here; LoadCoroutine reopens the file for the remaining
        // data.
        reader.Dispose();
        PrepareSceneLoad(scene, true);
    }

    IEnumerator LoadCoroutine()
    {
        // Scene handlers belong to the old scene's objects, so they are dropped before the new
        // scene registers its own.
        OnLoadScene = null;
        OnSaveScene = null;

        //Executed first so we can do some additional stuff AFTER scene was loaded by adding actions
        ES2Reader reader = null;
        if (loadFromSave)
        {
            reader = ES2Reader.Create("u7save.txt");
            Debug.Log("Loading globals from save");
            OnLoadGlobal?.Invoke(reader);
        }
        

        bool isFaded = false;
        CameraEffectsSystem.Instance.FadeIn(2.0f, () => { isFaded = true; });
        Debug.Log("Loading scene async");

        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneToLoad);
        operation.allowSceneActivation = false;
        // Unity holds async progress at 0.9 while activation is disallowed, so this waits until
        // the scene is ready and the fade-in has also ended.
        while (operation.progress < 0.9f || !isFaded)
        {
            yield return new WaitForEndOfFrame();
        }

        Debug.Log("Scene loaded - fade out");
        isFaded = false;
        
            CameraEffectsSystem.Instance.FadeOut(Color.black, 2.0f, () =>
            {
                isFaded = true;
            });
            while (!isFaded)
            {
                yield return new WaitForEndOfFrame();
            }
        

        Debug.Log("Fade ended - swap to new scene now...");
        operation.allowSceneActivation = true;
        // Waiting for the activation to finish lets the new scene's objects wake and register
        // their OnLoadScene handlers.
        yield return operation;
        Debug.Log("...and start fade in...");
        CameraEffectsSystem.Instance.FadeIn(1.0f, () =>
        {
            Debug.Log("All done. Loaded " + sceneToLoad);
            // Cleared only when this fade-in ends, so GetSceneToLoad keeps returning the name
            // until then.
            sceneToLoad = string.Empty;
            
        });

        if (loadFromSave)
        {
            Debug.Log("...And load scene specyfic data");
            //Executed second so you already have Singletons "awaked" when entering scene specyfic data
            OnLoadScene?.Invoke(reader);
            // The reader opened for globals stays open across the scene load and is disposed only
            // here.
            reader.Dispose();
        }
    }
}
