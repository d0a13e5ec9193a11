/*
 * Clones StatusEffect prefabs from "statuseffects/", caching the prefab's StatusEffect component
 * by resource path. Effects can be created from a data object, whose code names the prefab and
 * whose state is applied afterwards, from a config, by its asset name, or from a plain name.
 * OnDestroy empties the cache before asking Resources to unload unused assets.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatusEffectsFactory : BasicManager<StatusEffectsFactory>
{
    private readonly Dictionary<string, StatusEffect> _loadedPrefabs = new Dictionary<string, StatusEffect>();

    public override void OnDestroy()
    {
        _loadedPrefabs.Clear();
        Resources.UnloadUnusedAssets();
        base.OnDestroy();
    }

    public StatusEffect InstantiateStatusEffect(DataObjectStatusEffect statusData)
    {
        if (statusData == null)
        {
            Debug.LogError("[StatusEffectsFactory] No status data", this);
            return null;
        }
        // The data object's code is used as the prefab file name.
        StatusEffect statusEffect = InstantiateStatusEffect(statusData.code);
        statusEffect.EstablishFromDataObject(statusData);
        return statusEffect;
    }

    public StatusEffect InstantiateStatusEffect(StatusEffectConfig statusConfig)
    {
        if (statusConfig == null)
        {
            Debug.LogError("[StatusEffectsFactory] No status config", this);
            return null;
        }
        // Instantiating a component clones its whole GameObject and returns the matching
        // StatusEffect on the copy.
        return Object.Instantiate(GetStatusEffectPrefab(statusConfig));
    }

    public StatusEffect InstantiateStatusEffect(string fileName)
    {
        StatusEffect statusEffect = GetStatusEffectPrefab(fileName);
        if (!statusEffect)
        {
            Debug.LogError("[StatusEffectsFactory] No status prefab found for fileName " + fileName, this);
            return null;
        }
        return Object.Instantiate(statusEffect);
    }

    public StatusEffect GetStatusEffectPrefab(StatusEffectConfig statusConfig)
    {
        return GetStatusEffectPrefab(statusConfig.name);
    }

    public StatusEffect GetStatusEffectPrefab(string fileName)
    {
        string text = "statuseffects/" + fileName;
        // Only prefabs that carry a StatusEffect are cached. A missing asset or missing component
        // is looked up again on the next call.
        if (!_loadedPrefabs.TryGetValue(text, out var value))
        {
            GameObject gameObject = Resources.Load<GameObject>(text);
            if (gameObject == null)
            {
                Debug.LogError("[StatusEffectsFactory] No prefab found for fileName " + fileName, this);
                return null;
            }
            // Reads the component from the prefab asset itself, so the cached value is the
            // template and is never modified here.
            value = gameObject.GetComponent<StatusEffect>();
            if (value != null)
            {
                _loadedPrefabs.Add(text, value);
            }
            else
            {
                Debug.LogError("Failed to load status effect prefab: " + text);
            }
        }
        return value;
    }
}
