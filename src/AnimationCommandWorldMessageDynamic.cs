/*
 * Adds charge-driven entries to the world message's dynamic content. Each entry in
 * _dynamicChargeReferences whose ChargeReference implements IChargeReference contributes its key
 * and the current value of its charge. That value is looked up in scope mode for the sequence
 * queue's current sequence, not for the sequence passed to Execute.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class AnimationCommandWorldMessageDynamic : AnimationCommandWorldMessage
{
    protected override Dictionary<string, string> DynamicContent
    {
        get
        {
            var dictionary = base.DynamicContent;
            foreach (DynamicChargeReference dynamicChargeReference in _dynamicChargeReferences.Where(x => x.ChargeReference is IChargeReference))
            {
                // The dictionary is rebuilt after each append, so two entries with the same key
                // make ToDictionary throw instead of one overwriting the other.
                dictionary = dictionary.Append(new KeyValuePair<string, string>(dynamicChargeReference.Key,
                    ((IChargeReference)dynamicChargeReference.ChargeReference)
                        .GetCharge(ChargeReferralMode.scope, BasicManager<SequenceQueue>.instance.CurrentSequence).GetValue().ToString())).ToDictionary(pair => pair.Key, pair => pair.Value);
            }
            return dictionary.ToDictionary(pair => pair.Key, pair => pair.Value);
        }
    }

    [SerializeField] public List<DynamicChargeReference> _dynamicChargeReferences = new();

    [Serializable]
    public struct DynamicChargeReference
    {
        public string Key;
        public Basic ChargeReference;
    }
} 
