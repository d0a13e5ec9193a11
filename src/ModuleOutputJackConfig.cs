/*
 * Output-side counterpart of the input jack config: reports whether any output jack holds a wire
 * and treats more than one output as a double jack.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class ModuleOutputJackConfig : ModuleJackConfig 
{
    public List<OutputJack> outputs;

    public override bool HasWiredJack {
        get {
            return outputs.Any(x => x.pluggingConfig.Wire);
        }
    }

    public IEnumerable<Jack> Jacks 
    {
        get { return outputs; }
    }

    public override bool HasDoubleJack() {
        return outputs.Count > 1;
    }
}
