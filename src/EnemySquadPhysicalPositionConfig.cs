/*
 * Places the physical representations of a squad's characters under the battle screen at preset
 * local positions taken from positionData, chosen by how many there are. Positions are refreshed
 * on Start and on every squad composition change; the handler is added in OnEnable and removed in
 * OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class EnemySquadPhysicalPositionConfig : MonoBehaviour
{
    public EnemySquad enemySquad;

    [SerializeField] public PhysicalPositionData positionData;

    public void OnEnable()
    {
        enemySquad.CompositionChanged += RefreshPositions;
    }

    public void Start()
    {
        RefreshPositions();
    }

    public List<ActorRepresentationPhysical> Representations()
    {
        // Null characters are skipped; Cast throws if a physical representation is not an
        // ActorRepresentationPhysical.
        return enemySquad.Characters().Where(x => x != null).Select(x => x.RepresentationConfig.PhysicalRepresentation()).Cast<ActorRepresentationPhysical>().ToList();
    }

    public void RefreshPositions()
    {
        var representations = Representations();

        //Set Parent
        foreach (var representation in representations)
        {
            // Reparenting happens first so that the localPosition values below are relative to the
            // battle screen.
            representation.transform.SetParent(BasicManager<ScreenManager>.instance.battleScreen.transform);
        }

        //Positioning
        if (representations.Count == 1)
        {
            representations[0].transform.localPosition = positionData.positionSolo;
        }
        else if (representations.Count > 1)
        {
            representations[0].transform.localPosition = positionData.positionZero;
            representations[1].transform.localPosition = positionData.positionOne;
        }
        if (representations.Count > 2)
        {
            representations[2].transform.localPosition = positionData.positionTwo;
        }
        if (representations.Count > 3)
        {
            representations[3].transform.localPosition = positionData.positionThree;
        }
    }

    public void OnDestroy()
    {
        enemySquad.CompositionChanged -= RefreshPositions;
    }
}
