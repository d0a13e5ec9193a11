/*
 * Base class for one vote option's tally display. UpdateResult rewrites the count only when it
 * changed, and punches and plays a sound only on an increase. It always forwards the highest-voted
 * flag to the subclass setter. ResetResult returns the display to zero and clears the highlight.
 * Subclasses provide the highlight visual and the chat description.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public abstract class LootSelectionVotingResultUI : MonoBehaviour
{
    /// <summary>
    /// Serves as the dictionary key in the voting UI, so each result's option must be distinct.
    /// </summary>
    [field: SerializeField]
    public string VotingOption { get; private set; } = "1";

    [Header("Tween")]
    [SerializeField]
    [Min(0)]
    private float _punchScale = .5f;
    [SerializeField]
    [Min(0)]
    private float _punchDuration = .25f;

    [SerializeField]
    private FMODSoundConfig _soundConfig;

    public abstract bool IsHighestVoted { set; }

    private TextMeshProUGUI _textMeshPro;
    private Tween _tween;
    private int _voteCount = 0;

    public abstract string GetVoteDescription();

    public void UpdateResult(int voteCount, bool isHighestVoted)
    {
        if (voteCount != _voteCount)
        {
            _textMeshPro.text = voteCount.ToString();
            // A decrease, such as a voter switching away, updates the text silently.
            if (voteCount > _voteCount)
            {
                _tween?.Kill();
                _tween = _textMeshPro.transform.DOPunchScale(Vector3.one * _punchScale, _punchDuration);
                _soundConfig.Play("increase");
            }

            _voteCount = voteCount;
        }

        IsHighestVoted = isHighestVoted;
    }

    public void ResetResult()
    {
        _voteCount = 0;

        // ResetResult can run before Awake has cached the text. The count and highlight are still
        // reset in that case.
        if (_textMeshPro != null)
        {
            _textMeshPro.text = "0";
        }

        IsHighestVoted = false;
    }

    private void Awake()
    {
        _textMeshPro = GetComponent<TextMeshProUGUI>();
    }
}
