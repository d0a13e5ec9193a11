/*
 * Joins the chapters of an act into one level graph. Each chapter's last level gets the next
 * chapter's comingFromCamp level as a next level, and a line is drawn under the first level's
 * chapter UI.
 */
using UnityEngine;

public class WorldGenerationManager : BasicManager<WorldGenerationManager> {

    public GameObject levelUIConnectionPrefab;

    public void ConnectChapters(Act act) {
        // Example: three chapters give two links, 0 to 1 and 1 to 2. Forbidden acts and
        // single-chapter acts get none.
        if(act.lockConfig.IsForbidden is false && act.Chapters.Count > 1) {
            for (int i = 0; i < act.Chapters.Count - 1; i++) {
                ConnectLevels(act.Chapters[i].layoutController.LastLevel, act.Chapters[i + 1].layoutController.comingFromCamp);
            }
        }        
    }
    
    public void ConnectLevels(Level level1, Level level2)
    {
        // Skips the pair when either level is null or destroyed.
        if (level1 && level2) {
            level1.NextLevels.Add(level2);
            CreateLevelConnectionLine(level1, level2);
        }
    }

    protected LevelConnectionLine CreateLevelConnectionLine(Level level1, Level level2)
    {
        GameObject lineInstance = Instantiate(levelUIConnectionPrefab);
        lineInstance.transform.SetParent(level1.Chapter.ChapterUI().transform);

        LevelConnectionLine line = lineInstance.GetComponent<LevelConnectionLine>();
        line.SetLevels(level1, level2);
        return line;
    }
}
