/*
 * Passive skill that carries a serialized Boon exposed through IHasBoon.
 */
using UnityEngine;

public class SkillPassive : Skill, IHasBoon, ISerializable
{
  [SerializeField]
  protected Boon boon;

  public Boon Boon
  {
    get => this.boon;
    set => this.boon = value;
  }
}
