/*
 * Covers the screen with a fading CanvasGroup and loads scenes additively behind it.
 * LoadInstanceRoutine loads the "LoadingScreen" scene once and takes the controller from it, which
 * has to happen before Instance is used. ShowAndLoadRoutine fades in, shows the overlay, unloads
 * the old scene and loads the new one, then fades out. _isLoading rejects overlapping requests.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScreenController : MonoBehaviour
{
    [SerializeField] private CanvasGroup _fadeCanvasGroup;
    [SerializeField] private GameObject _loadingScreen;
    [SerializeField] private float _fadeDuration = 1f;

    private bool _isLoading;

    public static LoadingScreenController Instance { get; private set; }

    public static IEnumerator LoadInstanceRoutine()
    {
        if (Instance == null)
        {
            AsyncOperation loadSceneOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("LoadingScreen", LoadSceneMode.Additive);

            while (!loadSceneOperation.isDone)
            {
                yield return null;
            }

            // Requires the controller to sit on the first root object of that scene or below it.
            Instance = UnityEngine.SceneManagement.SceneManager.GetSceneByName("LoadingScreen").GetRootGameObjects()[0].GetComponentInChildren<LoadingScreenController>();
        }
        else
        {
            Debug.LogWarning("Loading Screen Controller instance already loaded");
        }
    }

    public IEnumerator ShowRoutine()
    {
        // The canvas group reaches full alpha before the overlay toggles, so the switch happens
        // behind the fade.
        yield return _fadeCanvasGroup.DOFade(1f, _fadeDuration).WaitForCompletion();
        _loadingScreen.SetActive(true);
        yield return _fadeCanvasGroup.DOFade(0f, _fadeDuration).WaitForCompletion();
    }

    public IEnumerator HideRoutine()
    {
        yield return _fadeCanvasGroup.DOFade(1f, _fadeDuration).WaitForCompletion();
        _loadingScreen.SetActive(false);
        yield return _fadeCanvasGroup.DOFade(0f, _fadeDuration).WaitForCompletion();
    }

    public void TransitionAndLoadScene(string sceneName, UnityEngine.SceneManagement.Scene sceneToUnload = default(UnityEngine.SceneManagement.Scene))
    {
        if (!_isLoading)
        {
            // The coroutine sets _isLoading before its first yield, which is still inside this
            // call, so a second request in the same frame is already rejected.
            StartCoroutine(ShowAndLoadRoutine(sceneName, sceneToUnload));
        }
        else
        {
            Debug.LogWarning($"Failed to load scene {sceneName}. Already loading other scene");
        }
    }

    private void Awake()
    {
        // Starts hidden and fully transparent, so the first fade in comes from a clear screen.
        _loadingScreen.SetActive(false);
        _fadeCanvasGroup.alpha = 0f;
    }

    private IEnumerator ShowAndLoadRoutine(string sceneName, UnityEngine.SceneManagement.Scene sceneToUnload)
    {
        _isLoading = true;
        yield return _fadeCanvasGroup.DOFade(1f, _fadeDuration).WaitForCompletion();
        _loadingScreen.SetActive(true);

        if (sceneToUnload.IsValid())
        {
            // The unload is not awaited and runs alongside the load below.
            UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(sceneToUnload);
        }

        AsyncOperation loadOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);

        // A null operation skips the load wait and its fade pair.
        if (loadOperation != null)
        {
            // Fades out so the loading screen is visible while loading, then fades back in before
            // it is hidden.
            yield return _fadeCanvasGroup.DOFade(0f, _fadeDuration).WaitForCompletion();

            while (!loadOperation.isDone)
            {
                yield return null;
            }

            yield return _fadeCanvasGroup.DOFade(1f, _fadeDuration).WaitForCompletion();
        }

        _loadingScreen.SetActive(false);
        UnityEngine.SceneManagement.Scene loadedScene = UnityEngine.SceneManagement.SceneManager.GetSceneByName(sceneName);
        // If the load failed, the scene is invalid and the active scene stays unchanged.
        if (loadedScene.IsValid())
        {
            UnityEngine.SceneManagement.SceneManager.SetActiveScene(loadedScene);
        }

        yield return _fadeCanvasGroup.DOFade(0f, _fadeDuration).WaitForCompletion();
        _isLoading = false;
    }
}
