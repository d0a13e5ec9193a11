/*
 * Lists a module's input jacks and finds every module upstream of them through fully wired
 * connections.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class ModuleInputJackConfig : ModuleJackConfig 
{
    public List<InputJack> inputs;

    public override bool HasWiredJack {
        get {
            return inputs.Any(x => x.pluggingConfig.Wire);
        }
    }

    public IEnumerable<Jack> Jacks 
    {
        get { return inputs; }
    }

    /// <summary>
    /// More than one input counts as a double jack.
    /// </summary>
    public override bool HasDoubleJack() {
        return inputs.Count > 1;
    }

    /// <summary>
    /// Recurses into each directly wired module's own inputs, placing upstream modules before
    /// direct ones and removing duplicates; for C fed by B and B fed by A, the result is [A, B].
    /// </summary>
    public List<Module> ModulesWiredBefore() {
        if (inputs.Count == 0)
            return new List<Module>();
        var result = inputs.Where(
            x => x.pluggingConfig.Wire && x.pluggingConfig.Wire.IsFullyWired()
        ).Select(
            x => x.pluggingConfig.Wire.Other(Module)
        ).Distinct().ToList();
        var modulesWiredBefore = new List<Module>();
        foreach (var module in result) {
            modulesWiredBefore.AddRange(module.inputJackConfig.ModulesWiredBefore());
        }
        return modulesWiredBefore.Concat(result).Distinct().ToList();
    }
}
