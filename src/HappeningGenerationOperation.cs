/*
 * Fills a happening level content the caller has already created with data chosen by weighted
 * random pick. The pick is made over the level content factory's happening options, each weighted
 * by its spawn chance for the chapter's ID. This operation only establishes the content; creating
 * and attaching the component is up to the caller.
 */
using System.Linq;
using UnityEngine;

[System.Serializable]
public class HappeningGenerationOperation : BasicOperation
{

    [SerializeField]
    protected Chapter chapter;

    public LevelContentHappening happening;

    public HappeningGenerationOperation(Chapter chapter, LevelContentHappening happening)
    {
        this.chapter = chapter;
        this.happening = happening;
    }

    public override void Perform()
    {
        DataObjectLevelContentHappening pickedHappeningData = PickHappening();
        happening.EstablishFromDataObject(pickedHappeningData);
        return;
    }

    protected DataObjectLevelContentHappening PickHappening()
    {
        float chanceSum = BasicManager<LevelContentFactory>.instance.happeningOptions.Sum(x => x.GetSpawnChance(chapter.ID));

        // Weighted random pick algorithm: roll a random value until we reach 0
        float pickedChance = Random.value * chanceSum;
        // Options with zero chance for this chapter add nothing to the sum and are passed over.
        // The exception is a roll of exactly 0, which selects the first option even when its
        // weight is zero.
        int pickedIndex = 0;
        for (int i = 0; i < BasicManager<LevelContentFactory>.instance.happeningOptions.Count; i++)
        {
            pickedChance -= BasicManager<LevelContentFactory>.instance.happeningOptions[i].GetSpawnChance(chapter.ID);
            if (pickedChance <= 0)
            {
                pickedIndex = i;
                break;
            }
        }

        return BasicManager<LevelContentFactory>.instance.happeningOptions[pickedIndex];
    }
}
