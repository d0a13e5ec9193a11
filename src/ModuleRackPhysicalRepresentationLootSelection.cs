/*
 * Loot-screen module rack. Start reparents it under the right event screen's root.
 * UpdateSocketPositions activates the first N sockets and spaces them evenly, centred on x = 0.
 */
using UnityEngine;

public class ModuleRackPhysicalRepresentationLootSelection : ModuleRackPhysicalRepresentation
{
    [field: SerializeField]
    public LootSelection LootSelection { get; private set; }

    public void UpdateSocketPositions(int moduleCount)
    {
        // Clamps the count to the available sockets so indexing stays in range.
        moduleCount = Mathf.Min(moduleCount, sockets.Count);

        for (int i = 0; i < sockets.Count; i++)
        {
            sockets[i].gameObject.SetActive(i < moduleCount);
        }

        float distance = moduleCount < 4 ? 1.6f : 1.425f;
        // For example, 3 modules use spacing 1.6 and start at -1.6, giving x = -1.6, 0 and 1.6. 4
        // modules use spacing 1.425 and start at -2.1375.
        float pos = distance * (moduleCount - 1) / -2.0f;
        for (int i = 0; i < moduleCount; i++)
        {
            var socket = sockets[i];
            // The first socket, and also the second when there are four or more, request the
            // alternative tooltip position.
            socket.demandsAlternativeTooltipPosition = i == 0 || (i == 1 && moduleCount >= 4);

            var localPosition = socket.transform.localPosition;
            localPosition.x = pos + i * distance;
            socket.transform.localPosition = localPosition;
        }
    }

    public override void Start()
    {
        base.Start();
        transform.SetParent(BasicManager<ScreenManager>.instance.eventScreenRight.EventRoot.transform, false);
    }
}
