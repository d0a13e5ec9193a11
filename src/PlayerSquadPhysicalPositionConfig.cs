/*
 * Parents the player squad's physical representations under the battle screen and lays them out,
 * once in Start and again on each CompositionChanged. It subscribes in OnEnable and unsubscribes
 * in OnDestroy.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerSquadPhysicalPositionConfig : MonoBehaviour
{
	public PlayerSquad playerSquad;

	public PhysicalPositionData positionData;

	public void OnEnable()
	{
		playerSquad.CompositionChanged += RefreshPositions;
	}

	public void Start()
	{
		RefreshPositions();
	}

	public List<ActorRepresentationPhysical> Representations()
	{
		// Null characters are skipped, so list positions follow squad order among present members
		// only.
		return (from x in playerSquad.Characters()
			where x != null
			select x.RepresentationConfig.PhysicalRepresentation()).Cast<ActorRepresentationPhysical>().ToList();
	}

	public void RefreshPositions()
	{
		List<ActorRepresentationPhysical> list = Representations();
		foreach (ActorRepresentationPhysical item in list)
		{
			item.transform.SetParent(BasicManager<ScreenManager>.instance.battleScreen.transform);
		}
		// One member takes the solo position, and two to four take slots zero to three in list
		// order. With none the method returns early. Members past the fourth are reparented but
		// not positioned.
		if (list.Count == 1)
		{
			list[0].transform.localPosition = positionData.positionSolo;
		}
		else
		{
			if (list.Count <= 1)
			{
				return;
			}
			list[0].transform.localPosition = positionData.positionZero;
			list[1].transform.localPosition = positionData.positionOne;
		}
		if (list.Count > 2)
		{
			list[2].transform.localPosition = positionData.positionTwo;
		}
		if (list.Count > 3)
		{
			list[3].transform.localPosition = positionData.positionThree;
		}
	}

	public void OnDestroy()
	{
		playerSquad.CompositionChanged -= RefreshPositions;
	}
}
