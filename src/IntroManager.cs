/*
 * Hides the cursor while the intro video plays and starts loading the loading screen once the
 * video begins. After the video stops and the loading screen instance exists, it transitions to
 * the next scene, passing the scene that was active when playback began.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

public class IntroManager : MonoBehaviour
{
    [SerializeField] private VideoPlayer _videoPlayer;
    [SerializeField] private string _nextSceneName = "Game";
    
    private const string LoadingScreenSceneName = "LoadingScreen";

    private void OnEnable()
    {
        Cursor.visible = false;
        StartCoroutine(LoadSceneRoutine());
    }

    private void OnDisable()
    {
        Cursor.visible = true;
    }

    private IEnumerator LoadSceneRoutine()
    {
        // The active scene is captured before loading begins, so it names the intro scene.
        yield return new WaitUntil(() => _videoPlayer.isPlaying);
        var activeScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
        StartCoroutine(LoadingScreenController.LoadInstanceRoutine());
        yield return new WaitWhile(() => _videoPlayer.isPlaying);
        yield return new WaitWhile(() => LoadingScreenController.Instance == null);
        LoadingScreenController.Instance.TransitionAndLoadScene(_nextSceneName, activeScene);
    }
}
