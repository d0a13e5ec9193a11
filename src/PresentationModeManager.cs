/*
 * In presentation mode, checks player inactivity once per second; past the cutoff it returns any
 * running game to the title screen and then shows an attract video, which any player interaction
 * hides. Two flags stop the sequence from restarting: _isStartingAttractMode covers the coroutine
 * in flight and _isShowingAttractVideo covers the video on screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class PresentationModeManager : BasicManager<PresentationModeManager>
{
    [SerializeField] private float _secondsToGameCutoffInPresentationMode = 180;
    [SerializeField]
    private bool _isStartingAttractMode;
    [SerializeField]
    private bool _isShowingAttractVideo;
    [SerializeField, FormerlySerializedAs("attractVideo")]
    private GameObject _attractVideo;

    public override void Start()
    {
        base.Start();
        if(BasicManager<ScopeManager>.instance.IsPresentationMode)
        {
            // Polling starts only in presentation mode, but the interaction listener is added in
            // every mode.
            InvokeRepeating(nameof(CheckForRunReset), 0f, 1f);
        }
        BasicManager<InputManager>.instance.GameInputController.PlayerInteraction.AddListener(TryEndAttractionMode);
    }
    
    protected void CheckForRunReset()
    {
        // Inactivity is measured against the cutoff, 180 seconds by default.
        if(BasicManager<InputManager>.instance.inputTimer.timeSinceLastInteraction > _secondsToGameCutoffInPresentationMode && !_isStartingAttractMode && !_isShowingAttractVideo)
        {
            _isStartingAttractMode = true;
            StartCoroutine(StartAttractionMode());
        }
    }

    public IEnumerator StartAttractionMode()
    {
        Debug.Log("RunReset!");
        if(BasicManager<RunManager>.instance.currentRun != null)
        {
            // Waits for the return to title to finish, plus half a second, before showing the
            // video.
            yield return StartCoroutine(BasicManager<RunManager>.instance.ReturnToTitleScreen());
            yield return new WaitForSeconds(0.5f);
        }
        
        _isShowingAttractVideo = true;
        _attractVideo.SetActive(true);
        // Cleared only after the video is shown, so polling cannot start a second coroutine
        // meanwhile.
        _isStartingAttractMode = false;
    }

    public void TryEndAttractionMode()
    {
        if(_isShowingAttractVideo)
        {
            _isShowingAttractVideo = false;
            _attractVideo.SetActive(false);
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Unsubscribes only while the input manager instance is still valid.
        if (BasicManager<InputManager>.IsInstanceValid)
        { BasicManager<InputManager>.instance.GameInputController.PlayerInteraction.RemoveListener(TryEndAttractionMode); }
    }

}
