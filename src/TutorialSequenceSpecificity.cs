/*
 * Base hook for per-step tutorial behaviour, with an always-fulfilled condition and empty start
 * and close hooks by default.
 */
using UnityEngine;

public abstract class TutorialSequenceSpecificity : MonoBehaviour
{
	public TutorialSequence tutorialSequence;

	public virtual bool IsConditionFulfilled => true;

	public virtual void OnStartTutorialSequence()
	{
	}

	public virtual void OnCloseTutorialSequence()
	{
	}
}
