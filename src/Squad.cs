/*
 * Holds a group of characters and keeps each character's Squad reference and transform parent in
 * step with membership. CompositionChanged is raised on every add or remove call. Module racks are
 * empty in this class, so Modules returns an empty list unless a subclass supplies racks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;


public class Squad : Basic
{
    [FormerlySerializedAs("characters")]
    [SerializeField]
    private List<Character> _characters = new();

    public event System.Action CompositionChanged;

    public List<Character> Characters()
    {
        return _characters;
    }

    /// <summary>
    /// Returns the first member other than the given one, or null when there is none.
    /// </summary>
    public Character OtherCharacter(Character character)
    {
        return _characters.Where(x => x != character).FirstOrDefault();
    }

    public virtual List<ModuleRack> ModuleRacks(bool includeBackpack = true)
    {
        return new();
    }

    public virtual List<ICombatant> Combatants()
    {
        return _characters.Cast<ICombatant>().ToList();
    }

    public virtual List<Module> Modules(bool includeBackpack = true)
    {
        return ModuleRacks(includeBackpack).SelectMany(x => x.Modules).ToList();
    }

    /// <summary>
    /// A duplicate is not added twice, but the back-reference, parenting and event still run.
    /// </summary>
    public void AddCharacter(Character character)
    {
        if (!_characters.Contains(character)) _characters.Add(character);
        character.Squad = this;
        character.transform.SetParent(transform);
        CompositionChanged?.Invoke();
    }

    public void RemoveCharacter(Character character)
    {
        // The character is not re-parented on removal, so it stays under this squad's transform.
        if (_characters.Contains(character)) _characters.Remove(character);
        character.Squad = null;
        CompositionChanged?.Invoke();
    }
}
