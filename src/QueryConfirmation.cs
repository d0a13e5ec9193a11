/*
 * Runs a yes/no confirmation step inside a sequence. Content waits out an optional delay, then
 * PromptConfirmationToPlayer places the canvas and hands the query to InputManager. It then yields
 * each frame until HasSelected turns true. Navigate and the status setter keep
 * MarkedConfirmationStatus and the focused button in step, and Submit or AbortConfirmation end the
 * wait. The final status picks either the confirmation or the rejection element list, whose
 * entries run in order, followed by any pending subsequences.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QueryConfirmation : QueryBasic
{
	/// <summary>
	/// Defaults to yes, so a Submit with no navigation confirms.
	/// </summary>
	[SerializeField]
	protected bool _markedConfirmationStatus = true;

	private List<ActionElement> actionElementBuffer = new List<ActionElement>();

	private Canvas confirmationUICanvas;

	public ConfirmationQueryElement ConfirmationQuerySource => ActionElement as ConfirmationQueryElement;

	public bool MarkedConfirmationStatus
	{
		get
		{
			return _markedConfirmationStatus;
		}
		set
		{
			// Every assignment, even of the same value, fires ConfirmationQueryChanged and
			// refreshes projected inflictions, so the preview follows the highlighted answer.
			_markedConfirmationStatus = value;
			BasicManager<SequenceQueue>.instance.ConfirmationQueryChanged.Invoke();
			BasicManager<InflictionProjectionManager>.instance.RefreshProjectedTargetedInflictions();
		}
	}

	public override void Start()
	{
		base.Start();
		base.name = "Confirmation Query";
	}

	public override void Selected()
	{
		BasicManager<SequenceQueue>.instance.ConfirmationQueryChanged.Invoke();
		BasicManager<InflictionProjectionManager>.instance.RefreshProjectedTargetedInflictions();
	}

	protected virtual IEnumerator PromptConfirmationToPlayer()
	{
		if (ConfirmationQuerySource.ConfirmationUI_Canvas != null)
		{
			confirmationUICanvas = ConfirmationQuerySource.ConfirmationUI_Canvas;
		}
		else
		{
			Debug.LogError("[ConfirmationQuery] ConfirmationUI_Canvas not valid ", this);
		}
		if (ConfirmationQuerySource.UI_PositionModule != null)
		{
			RepresentationPhysical representationPhysical = ConfirmationQuerySource.UI_PositionModule.SocketPlacement.Socket.RepresentationConfig.PhysicalRepresentation();
			if (representationPhysical != null)
			{
				// The canvas sits at the socket's world position minus UI_Offset; a representation
				// at (2, 3, 0) with offset (0, 1, 0) puts it at (2, 2, 0).
				confirmationUICanvas.transform.position = representationPhysical.transform.position - ConfirmationQuerySource.UI_Offset;
			}
			else
			{
				Debug.LogError("[ConfirmationQuery] socketPosition not valid ", this);
			}
		}
		else
		{
			Debug.LogError("[ConfirmationQuery] UI_PositionModule not valid ", this);
		}
		// With navigation input the answer starts at yes and the positive button takes focus, so
		// the highlight and the stored status agree.
		if (BasicManager<InputManager>.instance.IsUsingNavigation)
		{
			PreselectConfirmation();
			if ((bool)ConfirmationQuerySource && (bool)ConfirmationQuerySource.ConfirmationUI_Display && (bool)ConfirmationQuerySource.ConfirmationUI_Display.ConfirmationPositiveButton && (bool)ConfirmationQuerySource.ConfirmationUI_Display.ConfirmationPositiveButton.button)
			{
				ConfirmationQuerySource.ConfirmationUI_Display.ConfirmationPositiveButton.button.Select();
			}
			else
			{
				Debug.LogError("[ConfirmationQuery] ConfirmationQuerySource not valid ", this);
			}
		}
		ConfirmationQuerySource.SoundConfig?.Play("hint");
		BasicManager<InputManager>.instance.StartQueryConfirmation(this);
		BasicManager<SequenceQueue>.instance.ConfirmationQueryChanged.Invoke();
		// Polled once per frame; Submit or AbortConfirmation set HasSelected and release the loop,
		// after which the query is unregistered from InputManager.
		while (!HasSelected)
		{
			yield return null;
		}
		BasicManager<InputManager>.instance.StopQueryConfirmation();
	}

	protected virtual void PreselectConfirmation()
	{
		MarkedConfirmationStatus = true;
	}

	protected AbilityInstruction CreateAbilityInstructionOnTheFly()
	{
		Ability source = ConfirmationQuerySource.Action.ActionSource as Ability;
		// The new instruction is stored on the query as well as returned.
		AbilityInstruction = AbilityInstruction.CreateAbilityInstruction(this, source);
		return AbilityInstruction;
	}

	public virtual void Navigate(Vector2 navigationDirection)
	{
		// Only the vertical axis counts: up means yes and down means no. Zero leaves the status as
		// it was but still refocuses the matching button.
		if (navigationDirection.y > 0f)
		{
			MarkedConfirmationStatus = true;
		}
		else if (navigationDirection.y < 0f)
		{
			MarkedConfirmationStatus = false;
		}
		if (ConfirmationQuerySource.ConfirmationUI_Display != null && ConfirmationQuerySource.ConfirmationUI_Display.ConfirmationPositiveButton.button != null && ConfirmationQuerySource.ConfirmationUI_Display.ConfirmationNegativeButton.button != null)
		{
			if (MarkedConfirmationStatus)
			{
				ConfirmationQuerySource.ConfirmationUI_Display.ConfirmationPositiveButton.button.Select();
			}
			else
			{
				ConfirmationQuerySource.ConfirmationUI_Display.ConfirmationNegativeButton.button.Select();
			}
		}
		else
		{
			Debug.LogError("[ConfirmationQuery] ConfirmationUI_Display not valid ", this);
		}
	}

	public override void Submit()
	{
		HasSelected = true;
	}

	public void AbortConfirmation()
	{
		// Both assignments run before the waiting coroutine resumes, so an aborted prompt resolves
		// the rejection list.
		HasSelected = true;
		MarkedConfirmationStatus = false;
	}

	protected override IEnumerator Content()
	{
		if (Timing().beforeResolution > 0f)
		{
			yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
		}
		LogLine("Prompted confirmation to player");
		yield return StartCoroutine(PromptConfirmationToPlayer());
		if (MarkedConfirmationStatus)
		{
			actionElementBuffer = ConfirmationQuerySource.ActionElementsConfirmation;
		}
		else
		{
			actionElementBuffer = ConfirmationQuerySource.ActionElementsRejection;
		}
		// The list is copied and null entries are skipped. A queued subsequence item is resolved
		// to completion before the next entry runs, while other items execute at once; for [A,
		// null, Q], A executes, the null is skipped, then Q's subsequence is awaited.
		foreach (ActionElement item in actionElementBuffer.Where((ActionElement x) => x != null).ToList())
		{
			if (item is ActionElementQueuedSubsequence)
			{
				BasicSequence basicSequence = (item as ActionElementQueuedSubsequence).QueueSubSequence(this);
				if (basicSequence != null)
				{
					yield return StartCoroutine(basicSequence.Resolve());
				}
			}
			else
			{
				item.Execute(this);
			}
		}
		// Any subsequences still held by the query are resolved after the chosen elements.
		if (subSequences.Count > 0)
		{
			yield return StartCoroutine(ResolveSubsequences());
		}
	}
}
