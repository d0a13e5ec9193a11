/*
 * Base for per-object tooltip behavior, with neutral defaults: visible, no timer skip, countdown
 * allowed and regular position. TooltipEntity combines these defaults with its own rules.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class TooltipSpecificity : MonoBehaviour
{
	public TooltipEntity tooltip;
	public IRepresentable RepresentedObject => tooltip.RepresentedObject;



	public virtual bool IsVisible()
	{
		return true;
	}

	public virtual bool IgnoreTimer()
	{
		return false;
	}

	public virtual bool ShouldCountDown
	{
		get
		{
			return true;
		}
	}



	public virtual void Start()
	{
		
	}

	public virtual bool OnAlternativePosition()
	{
		return false;
	}

	public virtual void OnDestroy()
	{
		
	}
}
