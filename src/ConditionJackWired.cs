/*
 * Reports whether the serialized jack's plugging config is fully wired; the sequence and injected
 * object are ignored.
 */
using TimeLoop;
using UnityEngine;
using UnityEngine.Serialization;

public class ConditionJackWired : Condition
{
   [FormerlySerializedAs("jack")] [SerializeField] private Jack _jack;
 
   public override bool Met(BasicSequence sequence, Basic injectedObject = null)
   {
      return _jack.pluggingConfig.IsFullyWired();
   }
}
