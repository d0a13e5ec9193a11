/*
 * Picks the chapter data for one chapter slot. In the demo scope, slots 1 and 2 are fixed by code
 * lookup. Otherwise it keeps the factory's chapters that are not forbidden and have a spawn-chance
 * entry for this slot and scope, then makes a weighted random pick among them. The result is
 * written to selectedChapterData, which Perform leaves untouched when no chapter qualifies.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class ChapterPickOperation : BasicOperation
{

    public ContentScope scope;

    public int chapterID;

    public bool ignoreDropChances;

    public DataObjectChapter selectedChapterData;

    public List<string> forbiddenChapterCodes = new List<string>();

    List<DataObjectChapter> _chapterSpawnOptions = new List<DataObjectChapter>();

    public ChapterPickOperation(int chapterID, List<string> forbiddenChapterCodes = null, bool ignoreDropChances = false)
    {
        // The scope is read once here, so Perform uses the scope that was active at construction
        // rather than the one active when it runs.
        scope = BasicManager<ScopeManager>.instance.ContentScope;
        this.chapterID = chapterID;

        // A null argument becomes an empty list, so the Contains check in Perform never runs on
        // null.
        if (forbiddenChapterCodes != null)
        {
            this.forbiddenChapterCodes = forbiddenChapterCodes;
        }
        else
        {
            this.forbiddenChapterCodes = new List<string>();
        }
        this.ignoreDropChances = ignoreDropChances;
    }

    public override void Perform()
    {
        // Hard set of the demo chapters
        if (scope == ContentScope.Demo && chapterID == 1)
        {
            // Find gives null when no chapter has this code, and the method still returns at this
            // point.
            selectedChapterData = BasicManager<ChapterFactory>.instance.ChapterData.Find(x => x.code == "chapter-sewers");
            return;
        }

        if (scope == ContentScope.Demo && chapterID == 2)
        {
            selectedChapterData = BasicManager<ChapterFactory>.instance.ChapterData.Find(x => x.code == "chapter-caves");
            return;
        }


        _chapterSpawnOptions =
            BasicManager<ChapterFactory>.instance.ChapterData
                .Where(x => !forbiddenChapterCodes.Contains(x.code) && x.spawnChances.Any(a => a.chapter == chapterID && a.scope == scope))
                .ToList();

        if (_chapterSpawnOptions.Count == 0)
        {
            Debug.LogWarning("[ChapterPickOperation] No chapter options for chapter " + chapterID + " in scope " + scope);
            return;
        }

        LogLine("Chapter " + chapterID + " potential picks: ", LogType.status);
        foreach (DataObjectChapter chapter in _chapterSpawnOptions)
        {
            // The filter above kept only chapters with an entry matching this scope and slot, so
            // First always finds one here.
            LogLine(chapter.code + " (" + chapter.spawnChances.First(x => x.scope == scope && x.chapter == chapterID).chance + ")", LogType.status);
        }
        LogLine("", LogType.status);

        float powerSum = _chapterSpawnOptions.Sum(x => x.GetSpawnChance(chapterID, scope));

        // Weighted random pick algorithm: roll a random value until we reach 0
        float pickedPower = Random.value * powerSum;
        // For example, weights 2 and 3 sum to 5. A roll of 0.5 gives 2.5; subtracting 2 leaves
        // 0.5, and subtracting 3 goes below zero, so index 1 is picked. If rounding means no
        // subtraction reaches zero, index 0 is used.
        int pickedIndex = 0;
        for (int i = 0; i < _chapterSpawnOptions.Count; i++)
        {
            pickedPower -= _chapterSpawnOptions[i].GetSpawnChance(chapterID, scope);
            if (pickedPower <= 0)
            {
                pickedIndex = i;
                break;
            }
        }

        selectedChapterData = _chapterSpawnOptions[pickedIndex];
        return;
    }
}
