/*
 * Shows the status effect's configured sprite on this icon, reading the effect through the
 * superordinate visual it hangs under; the sprite is set once in Start, after base setup.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

public class IconSpecificityStatusEffect : IconSpecificity, ISubordinateUI
{
    [SerializeField] BasicVisual _superordinateRepresentation;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    StatusEffect StatusEffect => RepresentedObject as StatusEffect;

    public override void Start()
    {
        base.Start();
        SetSprite();
    }

    void SetSprite()
    {
        _icon.image.sprite = StatusEffect.StatusEffectConfig.Sprite;
    }
}
