/*
 * Picks the localization key naming the game scope, based on the ScopeManager's character scope
 * and run scope. Start and OnDestroy only call the base.
 */
using UnityEngine;

public class LocalizedDisplaySpecificityScope : LocalizedDisplaySpecificity
{
    public override void Start()
    {
        base.Start();
    }

    public override string SpecificLocalizedStringID
    {
        get
        {
            // Playtest takes priority regardless of run scope. The demo and extended-demo keys
            // need a two-chapter run. Example: a Demo character scope with any other run scope
            // shows scope-earlyaccess.
            if (BasicManager<ScopeManager>.instance.CharacterScope == GameScope.Playtest)
            {
                return "scope-playtest";
            }
            if (BasicManager<ScopeManager>.instance.RunScope == RunScope.TwoChapters)
            {
                if (BasicManager<ScopeManager>.instance.CharacterScope == GameScope.Demo)
                {
                    return "scope-demo";
                }
                if (BasicManager<ScopeManager>.instance.CharacterScope == GameScope.ExtendedDemo)
                {
                    return "scope-extendeddemo";
                }
                // A two-chapter run with any other character scope, and every longer run, show
                // early access.
                return "scope-earlyaccess";
            }
            return "scope-earlyaccess";
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
    
}
