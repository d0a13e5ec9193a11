/*
 * Shows an icon sprite that matches the skill type of the skill shown by the enclosing
 * representation. The skill comes from the serialized superordinate visual: its represented object
 * is cast to Skill, and RefreshSprite maps that skill's type to one of the serialized sprites. The
 * sprite is chosen once in Start, so a later change of skill or type needs another RefreshSprite
 * call.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class DisplaySkillTypeIcon : BasicIcon, ISubordinateUI
{
	/// <summary>
	/// Must hold a visual that implements IRepresentation; otherwise the as-cast yields null and
	/// every property below fails when read.
	/// </summary>
	[FormerlySerializedAs("superordinateRepresentation")] [SerializeField] private BasicVisual _superordinateRepresentation;
	[FormerlySerializedAs("spritepassive")] [SerializeField] private Sprite _spritePassive;
	[FormerlySerializedAs("spriteattack")] [SerializeField] private Sprite _spriteAttack;
	[FormerlySerializedAs("spriteAttackWithGrav")] [SerializeField] private Sprite _spriteAttackWithGrav;
	[FormerlySerializedAs("spriteDefense")] [SerializeField] private Sprite _spriteDefense;
	[FormerlySerializedAs("spriteGrav")] [SerializeField] private Sprite _spriteGrav;
	[FormerlySerializedAs("spriteBuff")] [SerializeField] private Sprite _spriteBuff;
	[FormerlySerializedAs("spriteDebuff")] [SerializeField] private Sprite _spriteDebuff;
	[FormerlySerializedAs("spritemodular")] [SerializeField] private Sprite _spriteModular;
	[FormerlySerializedAs("spriteOnDeath")] [SerializeField] private Sprite _spriteOnDeath;
	[FormerlySerializedAs("spriteSupport")] [SerializeField] private Sprite _spriteSupport;
	[FormerlySerializedAs("spriteMight")] [SerializeField] private Sprite _spriteMight;
	[FormerlySerializedAs("spritePlasma")] [SerializeField] private Sprite _spritePlasma;



	public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
	public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
	/// <summary>
	/// Null when the represented object is not a Skill, in which case reading SkillType throws.
	/// </summary>
	public Skill Skill => RepresentedObject as Skill;

	public SkillType SkillType => Skill.SkillType;


	public override void Start()
	{
		base.Start();
		RefreshSprite();
	}

	/// <summary>
	/// Each listed type picks its own sprite, for example a defense skill gets _spriteDefense. Any
	/// other type sets the sprite to null, so no earlier icon stays shown.
	/// </summary>
	public void RefreshSprite()
	{
		if (SkillType == SkillType.passive)
		{
			image.sprite = _spritePassive;
		}
		else if (SkillType == SkillType.attack)
		{
			image.sprite = _spriteAttack;
		}
		else if (SkillType == SkillType.attackWithGrav)
		{
			image.sprite = _spriteAttackWithGrav;
		}
		else if (SkillType == SkillType.defense)
		{
			image.sprite = _spriteDefense;
		}
		else if (SkillType == SkillType.gravmanipulation)
		{
			image.sprite = _spriteGrav;
		}
		else if (SkillType == SkillType.buff)
		{
			image.sprite = _spriteBuff;
		}
		else if (SkillType == SkillType.debuff)
		{
			image.sprite = _spriteDebuff;
		}
		else if (SkillType == SkillType.support)
		{
			image.sprite = _spriteSupport;
		}
		else if (SkillType == SkillType.modular)
		{
			image.sprite = _spriteModular;
		}
		else if (SkillType == SkillType.onDeath)
		{
			image.sprite = _spriteOnDeath;
		}
		else if (SkillType == SkillType.might)
		{
			image.sprite = _spriteMight;
		}
		else if (SkillType == SkillType.plasma)
		{
			image.sprite = _spritePlasma;
		}
		else
		{
			image.sprite = null;
		}
	}
}
