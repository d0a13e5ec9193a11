/*
 * Shows an mm:ss countdown for a timed chat vote. StartCountdown runs a coroutine that polls the
 * vote every frame. It rewrites the text and plays a tick whenever the whole-second remainder
 * changes, and punches the scale during the last three seconds. When progress reaches 1, it shows
 * the localized vote-ended text with a final punch. Awake caches the text component, so
 * StartCountdown must run after Awake.
 */
using DG.Tweening;
using System;
using System.Collections;
using TMPro;
using Twitcher;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class LootSelectionVotingCountdownUI : MonoBehaviour
{
    [Header("Tween")]
    [SerializeField]
    [Min(0)]
    private float _punchScale = .5f;
    [SerializeField]
    [Min(0)]
    private float _punchDuration = .25f;

    [SerializeField]
    private FMODSoundConfig _soundConfig;

    private TextMeshProUGUI _textMeshPro;
    private Tween _tween;

    public void StartCountdown(TimedVote timedVote)
    {
        StartCoroutine(CountdownRoutine(timedVote));
    }

    private IEnumerator CountdownRoutine(TimedVote timedVote)
    {
        // Rounds up, so a duration of 12.3 seconds first shows as 00:13.
        var timeSpan = TimeSpan.FromSeconds(Mathf.CeilToInt(timedVote.Duration));
        _textMeshPro.text = timeSpan.ToString(@"mm\:ss");

        while (timedVote.Progress < 1)
        {
            int secondsRemaining = Mathf.CeilToInt(timedVote.Duration - timedVote.SecondsElapsed);
            // Compares against the last shown value, so text and sound change only once per
            // second. For example, 7.5 seconds elapsed of 20 gives ceil(12.5) = 13.
            if (timeSpan.TotalSeconds != secondsRemaining)
            {
                timeSpan = TimeSpan.FromSeconds(secondsRemaining);
                _textMeshPro.text = timeSpan.ToString(@"mm\:ss");

                if (secondsRemaining <= 3)
                {
                    // Kills the previous punch first so the scale tweens do not stack.
                    _tween?.Kill();
                    _tween = _textMeshPro.transform.DOPunchScale(Vector3.one * _punchScale, _punchDuration);
                }

                // Alternates the two tick sounds: even seconds play tick1 and odd seconds play
                // tick2.
                _soundConfig.Play(secondsRemaining % 2 == 0 ? "tick1" : "tick2");
            }

            yield return null;
        }

        _textMeshPro.text = "chatmessage-vote-ended".Localize();

        _tween?.Kill();
        _tween = _textMeshPro.transform.DOPunchScale(Vector3.one * _punchScale, _punchDuration);
    }

    private void Awake()
    {
        _textMeshPro = GetComponent<TextMeshProUGUI>();
    }
}
