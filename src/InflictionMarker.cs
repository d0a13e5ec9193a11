/*
 * Floating number shown when a charge is inflicted on a target. Start attaches the marker to the
 * matching bar or anchor on the target's physical representation by charge type, zeroes its local
 * offset and fills in text and colour. Every physics step it then rises and burns lifetime until
 * it destroys itself, pausing while a tutorial window is open.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

public class InflictionMarker : BasicDisplay
{
	public IInflictable Target;

	public InflictionCharge Infliction;

	[SerializeField]
	[FormerlySerializedAs("shadow")]
	private TextMeshProUGUI _shadow;

	[SerializeField]
	[FormerlySerializedAs("speed")]
	private float _speed;

	[SerializeField]
	[FormerlySerializedAs("lifeTime")]
	private float _lifeTime;

	[SerializeField]
	[FormerlySerializedAs("colorDamage")]
	private Color _colorDamage;

	[SerializeField]
	[FormerlySerializedAs("colorHealing")]
	private Color _colorHealing;

	[SerializeField]
	[FormerlySerializedAs("colorGravPos")]
	private Color _colorGravPos;

	[SerializeField]
	[FormerlySerializedAs("colorGravNeg")]
	private Color _colorGravNeg;

	[SerializeField]
	[FormerlySerializedAs("colorPower")]
	private Color _colorPower;

	[SerializeField]
	[FormerlySerializedAs("colorPlasma")]
	private Color _colorPlasma;

	[SerializeField]
	[FormerlySerializedAs("colorNeutral")]
	private Color _colorNeutral;

	public override void Start()
	{
		base.Start();
		// Damage and healing ride the health bar, but only for combatants; any other target keeps
		// the marker's current parent.
		if (Infliction.Type == InflictionChargeType.damage || Infliction.Type == InflictionChargeType.healing)
		{
			if (Target is ICombatant combatant)
			{
				base.transform.SetParent(((ActorRepresentationPhysical)combatant.RepresentationConfig.PhysicalRepresentation()).healthBar.transform);
			}
		}
		else if (Infliction.Type == InflictionChargeType.gravitonInfliction || Infliction.Type == InflictionChargeType.gravDissipation)
		{
			// Graviton charges go to a combatant's grav bar or to a module's world-message anchor.
			if (Target is ICombatant combatant2)
			{
				base.transform.SetParent(((ActorRepresentationPhysical)combatant2.RepresentationConfig.PhysicalRepresentation()).gravBar.transform);
			}
			else if (Target is Module module)
			{
				base.transform.SetParent(((ModulePhysicalRepresentation)module.RepresentationConfig.PhysicalRepresentation()).worldMessageAnchor.transform);
			}
		}
		else if (Infliction.Type == InflictionChargeType.power && Target is ICombatant combatant3)
		{
			// Power markers attach only to combatants and, below, plasma markers only to modules.
			base.transform.SetParent(((ActorRepresentationPhysical)combatant3.RepresentationConfig.PhysicalRepresentation()).powerBar.transform);
		}
		else if (Infliction.Type == InflictionChargeType.plasma && Target is Module module2)
		{
			base.transform.SetParent(((ModulePhysicalRepresentation)module2.RepresentationConfig.PhysicalRepresentation()).worldMessageAnchor.transform);
		}
		// Reset after reparenting so the marker sits on its anchor; when no branch matched, the
		// parent is unchanged and this offset is relative to it.
		base.transform.localPosition = Vector3.zero;
		base.transform.localScale = Vector3.one;
		RefreshDisplayText();
		RefreshDisplayColor();
	}

	public void FixedUpdate()
	{
		UpdateTimer();
	}

	protected void UpdateTimer()
	{
		// While a tutorial window is open the marker neither moves nor ages.
		if (BasicManager<TutorialManager>.IsInstanceValid && BasicManager<TutorialManager>.instance.IsTutorialWindowOpen())
		{
			return;
		}
		_lifeTime -= Time.fixedDeltaTime;
		((Transform)base.transform).localPosition = new Vector3(((Transform)base.transform).localPosition.x, ((Transform)base.transform).localPosition.y + _speed * Time.deltaTime, ((Transform)base.transform).localPosition.z);
		if (_lifeTime <= 0f)
		{
			Object.Destroy(base.gameObject);
		}
	}

	public override void RefreshDisplayText()
	{
		string text = "";
		// Damage is negated before signing, so a damage charge of 5 is formatted from -5; every
		// other type keeps its own sign.
		text = ((Infliction.Type != InflictionChargeType.damage) ? ExtensionMethods.SignedString(Infliction.Charge.GetValue()) : ExtensionMethods.SignedString(Infliction.Charge.GetValue() * -1));
		// An icon sprite follows the number for power, damage, plasma and graviton types; healing
		// shows the number alone.
		if (Infliction.Type == InflictionChargeType.power)
		{
			text += "<sprite name=\"power\" tint=1>";
		}
		else if (Infliction.Type == InflictionChargeType.damage)
		{
			text += "<sprite name=\"damage\" tint=1>";
		}
		else if (Infliction.Type == InflictionChargeType.plasma)
		{
			text += "<sprite name=\"plasma\" tint=1>";
		}
		else if (Infliction.Type == InflictionChargeType.gravitonInfliction || Infliction.Type == InflictionChargeType.gravDissipation)
		{
			text += "<sprite name=\"grav\" tint=1>";
		}
		((TMP_Text)display).text = text;
		((TMP_Text)_shadow).text = text;
	}

	protected void RefreshDisplayColor()
	{
		if (Infliction.Type == InflictionChargeType.damage)
		{
			display.color = _colorDamage;
		}
		else if (Infliction.Type == InflictionChargeType.healing)
		{
			display.color = _colorHealing;
		}
		else if (Infliction.Type == InflictionChargeType.power)
		{
			display.color = _colorPower;
		}
		else if (Infliction.Type == InflictionChargeType.plasma)
		{
			display.color = _colorPlasma;
		}
		else if (Infliction.Charge.GetValue() != 0 && (Infliction.Type == InflictionChargeType.gravitonInfliction || Infliction.Type == InflictionChargeType.gravDissipation))
		{
			// Nonzero graviton charges pick their colour by sign, so one of these two branches
			// always matches.
			if (Infliction.Charge.GetValue() > 0)
			{
				display.color = _colorGravPos;
			}
			else if (Infliction.Charge.GetValue() < 0)
			{
				display.color = _colorGravNeg;
			}
		}
		else
		{
			// Reached by graviton charges of zero and by any type not matched above.
			display.color = _colorNeutral;
		}
	}
}
