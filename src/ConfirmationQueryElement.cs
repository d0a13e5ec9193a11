/*
 * Holds the inspector settings for a confirmation query: action element lists for the confirm and
 * reject outcomes, three UI strings, a canvas, a display, a position module and an offset, all
 * serialized and exposed through read-only getters. InstantiateSequence builds the runtime
 * QueryConfirmation on a fresh GameObject, points its Source back here and records it in
 * lastQuery, so later reads of lastQuery see the newest query.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class ConfirmationQueryElement : BasicQueryElement {
	/// <summary>
	/// FormerlySerializedAs lets Unity load values saved under the old field name; removing it
	/// drops those values.
	/// </summary>
	[FormerlySerializedAs ("onlyResolveOnRuntime"), Tooltip("Set to true if e.g. the target source is asking for another target source to have resolved")]
	public bool OnlyResolveOnTheFly;
	public TargetingConfig TargetingConfig;

	[SerializeField]
	protected List<ActionElement> _actionElementsConfirmation = new List<ActionElement>();

	public List<ActionElement> ActionElementsConfirmation
	{
		get {
			return _actionElementsConfirmation;
		}
	}

	[SerializeField]
	protected List<ActionElement> _actionElementsRejection = new List<ActionElement> ();

	public List<ActionElement> ActionElementsRejection
	{
		get {
			return _actionElementsRejection;
		}
	}

	[SerializeField]
	[FormerlySerializedAs ("targetingConditions")]
	protected List<Condition> _targetingConditions;

	[SerializeField]
	protected string _confirmationTitleLocalisation_UI = "confirmation-title";

	public string ConfirmationTitleLocalisation_UI
	{
		get {
			return _confirmationTitleLocalisation_UI;
		}
	}

	[SerializeField]
	protected string _confirmationConfirmationLocalisation_UI = "confirmation-yes";

	public string ConfirmationConfirmationLocalisation_UI
	{
		get {
			return _confirmationConfirmationLocalisation_UI;
		}
	}

	[SerializeField]
	protected string _confirmationRejectionLocalisation_UI = "confirmation-no";

	public string ConfirmationRejectionLocalisation_UI
	{
		get {
			return _confirmationRejectionLocalisation_UI;
		}
	}

	[SerializeField]
	protected Canvas _confirmationUI_Canvas;

    public ConfirmationDisplay ConfirmationUI_Display
    {
        get {
			return _confirmationUI_Display;
		}
	}

	[SerializeField]
	protected ConfirmationDisplay _confirmationUI_Display;

	public Canvas ConfirmationUI_Canvas
    {
        get {
			return _confirmationUI_Canvas;
		}
	}

	[SerializeField]
	protected Module _UI_PositionModule;

	public Module UI_PositionModule
	{
		get {
			return _UI_PositionModule;
		}
	}

	[SerializeField]
	protected Vector3 _UI_Offset;

	public Vector3 UI_Offset
	{
		get {
			return _UI_Offset;
		}
	}

	/// <summary>
	/// Each call creates another GameObject and replaces lastQuery with it.
	/// </summary>
	public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject ();
        QueryConfirmation lastSequence = gameObject.AddComponent<QueryConfirmation> ();
        lastSequence.Source = this;
        lastQuery = lastSequence;
        return lastQuery;
    }
}
