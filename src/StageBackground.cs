/*
 * Background animator that reflects whether battle time runs backwards. It acts only if the
 * animator defines an "istimereversed" parameter, and then listens to the battle timeline's
 * direction changes.
 */
using System.Linq;
using UnityEngine;

public class StageBackground : UIElement, IHasAnimator
{
	public static StageBackground instance;

	[SerializeField]
	private Animator animator;
	public Animator Animator => animator;

    public override void Awake()
    {
        // The static instance is overwritten by each Awake, so with several backgrounds the last
        // one to wake is kept.
        instance = this;
    }

	private bool HasParameterTimeReversal()
	{
		// Checking for the parameter lets animators without it skip the listener and never receive
		// an unknown parameter.
		return Animator.parameters.Any((p) => p.name == "istimereversed");
	}

	public override void Start()
	{
		base.Start();

		if(HasParameterTimeReversal())
		{
			BasicManager<BattleManager>.instance.timeline.TimeDirectionChanged.AddListener(ExchangeValuesWithAnimator);			
		}
	}

	public void ExchangeValuesWithAnimator()
	{
		if(HasParameterTimeReversal())
		{
			// The flag is false when there is no current battle sequence, and otherwise follows
			// that sequence's time direction.
			Animator.SetBool("istimereversed", BasicManager<BattleManager>.instance.CurrentBattleSequence && BasicManager<BattleManager>.instance.CurrentBattleSequence.IsTimeTickingBackwards());
		}
	}

    public override void OnDestroy()
    {
		base.OnDestroy();

		if(HasParameterTimeReversal())
		{
			BasicManager<BattleManager>.instance.timeline.TimeDirectionChanged.RemoveListener(ExchangeValuesWithAnimator);			
		}
    }
}
