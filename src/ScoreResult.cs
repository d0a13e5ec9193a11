/*
 * Animates a score panel. It fades and shrinks in from a large scale, punches once, then counts
 * from zero to the final score with click sounds and periodic punches. ShowScoreRoutine is the
 * entry point and stops any running count first. OnEnable hides the panel, so it appears only
 * through that routine. The Score setter rewrites the text only when the value actually changes.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class ScoreResult : MonoBehaviour
{
    [SerializeField] private FMODSoundConfig _soundConfig;

    [SerializeField] private float _interval = 0.02f;

    [Header("UI")]
    [SerializeField] private TextMeshProUGUI _scoreText;
    [SerializeField] private CanvasGroup _canvasGroup;

    [Header("Fade In Tween")]
    [SerializeField] private float _fadeInScale = 5f;
    [SerializeField] private float _fadeInDuration = 0.25f;
    [SerializeField] private Ease _fadeInEase = Ease.InCubic;

    [Header("Fade In Punch Tween")]
    [SerializeField] private Vector3 _fadeInPunchScale = new Vector3(0.25f, 0.25f, 0.0f);
    [SerializeField] private float _fadeInPunchDuration = 0.25f;

    [Header("Increment Punch Tween")]
    [SerializeField] private Vector3 _incrementPunchScale = new Vector3(0.25f, 1.0f, 0.0f);
    [SerializeField] private Vector3 _finalPunchScale = new Vector3(0.5f, 1.5f, 0.0f);

    private int _score;
    
    [field: SerializeField] public StatsManager.StatId StatId { get; private set; }
    private int Score
    {
        get => _score;
        set
        {
            if (_score == value)
                return;
            
            _score = value;
            _scoreText.text = _score.ToString();
        }
    }
    
    public IEnumerator ShowScoreRoutine(int finalScore)
    {
        // Stops an earlier count still running on this component, so a second call restarts from
        // zero instead of running two counts at once.
        StopAllCoroutines();
        yield return StartCoroutine(FadeInRoutine(finalScore));
    }
    
    public void Hide()
    {
        _canvasGroup.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        Hide();
    }

    private IEnumerator FadeInRoutine(int finalScore)
    {
        // Reset state from previous appearances...
        Score = 0;
        _canvasGroup.alpha = 0.0f;
        _canvasGroup.gameObject.SetActive(true);
        // Tween the visibility from zero to one and the scale down to one...
        _canvasGroup.DOFade(1.0f, _fadeInDuration).SetEase(_fadeInEase);
        // Starting at _fadeInScale (5 by default) and tweening to 1 makes the panel shrink into
        // place while it fades in.
        _canvasGroup.transform.localScale = Vector3.one * _fadeInScale;
        var scaleTween = _canvasGroup.transform.DOScale(1.0f, _fadeInDuration).SetEase(_fadeInEase);
        yield return scaleTween.WaitForCompletion();
        var punchTween = _canvasGroup.transform.DOPunchScale(_fadeInPunchScale, _fadeInPunchDuration, 10);
        _soundConfig.Play("FadeIn");
        // Wait for the punch to complete before starting the score increment loop...
        yield return punchTween.WaitForCompletion();
        yield return StartCoroutine(IncreaseScoreRoutine(0, finalScore, _interval));
    }

    private IEnumerator IncreaseScoreRoutine(int currentScore, int finalScore, float interval, int increment = 1, int punchIncrement = 10, int soundIncrement = 2)
    {
        Score = currentScore;
        Tween punchTween = null;

        // With a finalScore of 0 or below the loop never runs, but the final sound still plays.
        while (Score < finalScore)
        {
            var isFinalIteration = false;
            Score += increment;
            
            if (Score >= finalScore)
            {
                Score = finalScore;
                isFinalIteration = true;
            }

            // Traced with the defaults and finalScore 25: at 10, 10+10 is not above 25, so an
            // increment punch of 0.1 s plays. At 20, 20+10 exceeds 25, so the score jumps straight
            // to 25 with the final punch of 0.2 s, and the loop ends.
            if (Score % punchIncrement == 0 || isFinalIteration)
            {
                punchTween?.Kill();
                isFinalIteration |= Score + punchIncrement > finalScore;
                var duration = interval * punchIncrement;
                if (isFinalIteration )
                    Score = finalScore;
                else
                    duration /= 2.0f;
                punchTween = _scoreText.transform.DOPunchScale(isFinalIteration ? _finalPunchScale : _incrementPunchScale, duration, 10);
            }
            
            // Checked after any jump, so an odd final score gets no click on its last step.
            if (Score % soundIncrement == 0)
            {
                _soundConfig.Play("IncrementClick");
            }

            yield return new WaitForSeconds(interval);
        }
        
        _soundConfig.Play("FinalScore");
        // The last punch lasts interval times punchIncrement, which is longer than the single
        // interval waited after it.
        _scoreText.transform.localScale = Vector3.one;
    }
}
