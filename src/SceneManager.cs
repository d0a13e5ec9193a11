/*
 * Keeps its own list of loaded scenes, each with a code and a type, and wraps Unity's asynchronous
 * load and unload so callers can yield on them. The list is what every method checks. Loading
 * skips a code that is already listed, and unloading skips a scene that is not. Entries are added
 * only after a load completes and removed after an unload, so a scene loaded outside these methods
 * is never unloaded here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.Serialization;

public enum SceneType
{
    permanent,
    prologue,
    chapterBackdrop,
    levelBackground,
    areaContent,
    battle,
    panorama,
    other
}

/// <summary>
/// As a struct, Scene is compared by value, so list Contains and Remove match only entries with the
/// same code and the same type.
/// </summary>
[Serializable]
public struct Scene
{
    public string code;
    public SceneType type;

    public Scene(string code, SceneType sceneType)
    {
        this.code = code;
        this.type = sceneType;
    }
}

public class SceneManager : BasicManager<SceneManager>
{
    [SerializeField]
    public List<Scene> loadedScenes = new List<Scene>();

    // METHODS

    /// <summary>
    /// Loads all required scenes for the current level.
    /// </summary>
    public IEnumerator RefreshScenes()
    {
        // Only when the current chapter's backdrop is missing are the other backdrops cleared
        // first, so at most one backdrop loaded through here remains.
        if (!loadedScenes.Contains(BasicManager<WorldManager>.instance.CurrentLevel.Chapter.backdrop))
        {
            yield return StartCoroutine(UnloadChapterBackdrops());
            yield return StartCoroutine(LoadScene(
                BasicManager<WorldManager>.instance.CurrentLevel.Chapter.backdrop.code, SceneType.chapterBackdrop, LoadSceneMode.Additive));
        }
    }

    /// <summary>
    /// Asynchronously loads a scene.
    /// </summary>
    public IEnumerator LoadScene(string sceneCode, SceneType sceneType, LoadSceneMode mode = LoadSceneMode.Additive)
    {
        // The duplicate check looks only at the code, so the same code with a different type is
        // still skipped.
        if (loadedScenes.Any(x => x.code == sceneCode)) yield break;

        AsyncOperation asyncLoad = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneCode, mode);
            
        while (!asyncLoad.isDone)
        {
            yield return null;
        }

        loadedScenes.Add(new Scene(sceneCode, sceneType));
    }

    /// <summary>
    /// Asynchronously unloads a scene by string.
    /// </summary>
    public IEnumerator UnloadScene(string sceneCode)
    {
        // When no scene has that code, FirstOrDefault yields a default Scene, and the Contains
        // check in the other overload then ends without unloading anything.
        yield return UnloadScene(loadedScenes.FirstOrDefault(x => x.code == sceneCode));
    }

    /// <summary>
    /// Asynchronously unloads a scene by struct.
    /// </summary>
    public IEnumerator UnloadScene(Scene scene)
    {
        if (!loadedScenes.Contains(scene)) yield break;

        AsyncOperation asyncLoad = UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(scene.code);
            
        // UnloadSceneAsync can return null, for example when Unity has no such loaded scene; the
        // list entry is still removed below.
        while (asyncLoad != null && !asyncLoad.isDone)
        {
            yield return null;
        }

        loadedScenes.Remove(scene);
    }

    public IEnumerator UnloadAllScenes()
    {
        // ToList takes a copy, because UnloadScene removes entries from loadedScenes while this
        // loop runs.
        foreach (var scene in loadedScenes.ToList())
        {
            yield return StartCoroutine(UnloadScene(scene));
        }
    }

    public IEnumerator UnloadChapterBackdrops()
    {
        // The filtered copy lets UnloadScene remove entries without breaking the iteration.
        foreach (var scene in loadedScenes.Where(x => x.type == SceneType.chapterBackdrop).ToList())
        {
            yield return StartCoroutine(UnloadScene(scene));
        }
    }
}
