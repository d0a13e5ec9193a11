/*
 * True when any input or output jack of the chosen module is wired to a jack whose raw color is
 * viral. The injected object is used only when it is itself a Module; otherwise moduleReference is
 * used directly or through one reference hop.
 */
using System.Linq;
using UnityEngine;

public class ConditionModuleWiredToViralModule : Condition
{
   public Basic moduleReference;
   
   public override bool Met(BasicSequence sequence, Basic injectedObject = null)
   {
      Module _module = null;
      if (injectedObject is Module injectedModule)
      {
         _module = injectedModule;
      }
      else
      {
         if (moduleReference is Module _moduleReference)
         {
            _module = _moduleReference;
         }

         else if (moduleReference is IObjectReference objectReference)
         {
            _module = objectReference.GetReference(sequence) as Module;
         }
         else
         {
            Debug.LogError("[ConditionModuleCanBeEncrusted] " + moduleReference + " is of illegal target type", this);
            return false;
         }
      }

      // Jacks with no wire, or whose wire has no other end, are filtered out before the color of
      // the far end is read.
      return _module.inputJackConfig.inputs.Cast<Jack>().Concat(_module.outputJackConfig.outputs)
         .Where(x =>
            x.pluggingConfig.Wire && x.pluggingConfig.Wire.Other(x)).
         Count(x => x.pluggingConfig.Wire.Other(x).colorConfig.ColorRaw == JackColor.viral) > 0;
      
   }
}
