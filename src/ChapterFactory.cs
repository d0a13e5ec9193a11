/*
 * Builds the list of chapter data objects from ChapterConfig assets, can override entries with
 * Remote Config JSON, and instantiates chapter prefabs from that data. Awake starts a coroutine
 * that loads every config in the Resources "chapters" folder, adding one per frame. Start
 * subscribes to the remote fetch event unless remote config is forbidden. When a fetch comes from
 * the remote origin, each chapter whose code is a key in the app config is replaced by its
 * deserialized JSON.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Unity.Services.RemoteConfig;
using UnityEngine;
using UnityEngine.Serialization;

public class ChapterFactory : BasicManager<ChapterFactory>
{
    public List<DataObjectChapter> ChapterData = new List<DataObjectChapter>();

    public List<GameObject> chapterPrefabs;

    public override void Awake()
    {
        base.Awake();
        StartCoroutine(LoadChapterDataFromResources());
    }

    public override void Start()
    {
        base.Start();
        if (!BasicManager<RemoteConfigManager>.instance.isForbidden)
        {
            BasicManager<RemoteConfigManager>.instance.RemoteConfigFetchCompleted.AddListener(ApplyRemoteSettings);

        }
    }
    protected void ApplyRemoteSettings(ConfigResponse configResponse)
    {
        // Cached or default responses are ignored, so the Resources data stays in place unless a
        // remote response arrives.
        if (configResponse.requestOrigin == ConfigOrigin.Remote)
        {
            // here we are using values that we got from the Unity cloud remote config
            Debug.Log(" - Load chapter data from remote config", this);

            // Loops over a copy because entries are removed from and added to ChapterData inside
            // the loop. Replaced entries end up at the end of the list.
            foreach (DataObjectChapter chapterData in ChapterData.ToList())
            {
                if (Unity.Services.RemoteConfig.RemoteConfigService.Instance.appConfig.HasKey(chapterData.code))
                {
                    ChapterData.Remove(chapterData);
                    // HasKey was already checked, so the "{}" default is not reached here. The new
                    // entry's code comes only from the JSON.
                    ChapterData.Add(JsonUtility.FromJson<DataObjectChapter>(RemoteConfigService.Instance.appConfig.GetJson(chapterData.code, "{}")));
                }
            }
        }
    }
    protected IEnumerator LoadChapterDataFromResources()
    {
        ChapterConfig[] allLoadedChapterConfigs = Resources.LoadAll<ChapterConfig>("chapters");
        foreach (ChapterConfig chapterConfig in allLoadedChapterConfigs)
        {
            DataObjectChapter dataObjectChapter = new DataObjectChapter();
            dataObjectChapter.code = chapterConfig.code;
            dataObjectChapter.spawnChances = chapterConfig.spawnChances;
            dataObjectChapter.enemySquadCompositions = chapterConfig.enemySquadCompositions;
            dataObjectChapter.bossSquadComposition = chapterConfig.bossSquadComposition;
            ChapterData.Add(dataObjectChapter);
            // Yielding after each config spreads the loading across frames, so ChapterData can be
            // incomplete for a few frames after Awake.
            yield return null;
        }
    }

    public Chapter InstantiateChapter(DataObjectChapter dataObject)
    {
        // Every prefab in chapterPrefabs needs a Chapter component, and the first one whose Code
        // matches is used.
        GameObject chapterGameObject = chapterPrefabs.Find(x => x.GetComponent<Chapter>().Code == dataObject.code);
        if (!chapterGameObject)
        {
            Debug.LogError($"[{nameof(ChapterFactory)}] Chapter prefab not found for code {dataObject.code}", this);
            return null;
        }
        
        Chapter chapter = Instantiate(chapterGameObject).GetComponent<Chapter>();
        chapter.EstablishFromDataObject(dataObject);
        return chapter;
    }
}
