/*
 * Builds the run's world act by act, skipping acts that are forbidden. For each chapter slot it
 * picks chapter data, instantiates the chapter and generates its content, one chapter at a time.
 * Once an act's chapters exist, it links their levels to camp and connects the chapters. The list
 * of picked chapter codes is shared across every pick in the run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class WorldGenerationOperation : BasicOperationCoroutine
{
    Run _run;
    /// <summary>
    /// Codes of chapters picked so far. Every ChapterPickOperation receives this same list, and it
    /// grows across all acts.
    /// </summary>
    List<string> _alreadySpawnedChapterCodes = new List<string>();
    private List<ChapterPickOperation> _chapterPickOperations = new();

    public WorldGenerationOperation(Run run)
    {
        _run = run;
    }

    public override IEnumerator PerformAsCoroutine()
    {
        int totalChapterID = 1;
        foreach (Act act in WorldManager.instance.Acts.Where(x => !x.lockConfig.IsForbidden))
        {
            for (int i = 1; i <= act.chaptersPerAct; i++)
            {
                // A failed pick returns null, and that chapter is skipped.
                Chapter chapter = GenerateChapter(act, totalChapterID);
                // The ID advances even when a pick fails, so act 1 with 3 chapters uses IDs 1 to 3
                // and act 2 starts at 4.
                totalChapterID++;
                if (chapter == null)
                    continue;
                act.AddChapter(chapter);
                chapter.ContentGenerationOperation = new ChapterContentGenerationOperation(chapter);
                yield return Game.instance.StartCoroutine(chapter.ContentGenerationOperation.PerformAsCoroutine());
            }
            // Levels are linked to camp only after every chapter of the act has its content.
            foreach (Chapter chapter in act.Chapters)
            {
                chapter.layoutController.ConnectLevelsToCamp();
            }
            WorldGenerationManager.instance.ConnectChapters(act);
        }
    }

    protected Chapter GenerateChapter(Act act, int id)
    {
        ChapterPickOperation pickOperation = new ChapterPickOperation(id, _alreadySpawnedChapterCodes);
        _chapterPickOperations.Add(pickOperation);
        pickOperation.Perform();

        if (pickOperation.selectedChapterData == null)
        {
            Debug.LogWarning("[WorldGenerationOperation] Selected Chapter Data is null");
            return null;
        }

        _alreadySpawnedChapterCodes.Add(pickOperation.selectedChapterData.code);

        // The running ID is written onto the picked data before the chapter is instantiated.
        pickOperation.selectedChapterData.id = id;
        return ChapterFactory.instance.InstantiateChapter(pickOperation.selectedChapterData);
    }
}
