/*
 * A ScriptableObject asset that holds the settings shared by every instance of one kind of status
 * effect. These are the message flags, the stacking flag, the type, the sprite and color, the
 * localization keys, the tooltip order and the purposes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu(fileName = "StatusEffectConfig", menuName = "BrataVia/Status Effects/Status Effect Config")]
public class StatusEffectConfig : ScriptableObject
{
  [FormerlySerializedAs("doNotSendMessageOnAttachment")] public bool DoNotSendMessageOnAttachment;
  [FormerlySerializedAs("doNotSendMessageOnRemoval")] public bool DoNotSendMessageOnRemoval;
  [FormerlySerializedAs("canBeStacked")] public bool CanBeStacked;
  public StatusEffectConfig BaseStatusEffect;
  public StatusEffectType Type;
  public Sprite Sprite;
  public Color Color;
  [SerializeField] public string LocalizationStringName;
  [SerializeField] public string LocalizationStringDescription;
  [SerializeField] private int _orderInModuleTooltip;
  /// <summary>
  /// The order is read through the BaseStatusEffect chain. For A→B→C, A reports C's value, and a
  /// config's own _orderInModuleTooltip is used only when it has no base.
  /// </summary>
  public int OrderInModuleTooltip => BaseStatusEffect ? BaseStatusEffect.OrderInModuleTooltip : _orderInModuleTooltip;
  public List<Purpose> Purposes = new List<Purpose>();
}
