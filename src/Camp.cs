/*
 * Holds the camp scene's structures and switches a set of objects on for the length of a visit,
 * announcing the start to subscribers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Camp : Basic
{
    public event Action<LevelSequenceCampVisit> StartedCampVisit;

    public static Camp instance;
    public List<CampStructure> campStructures = new List<CampStructure>();
    [SerializeField]
    private List<GameObject> GameObjectsToActivateOnVisit = new List<GameObject>();

    public UnityEvent StructureUnlocked = new UnityEvent();

    public override void Awake()
    {
        base.Awake();

        // The static instance points at the last camp to run Awake.
        instance = this;
    }

    public void StartVisit(LevelSequenceCampVisit visit)
    {
        foreach (GameObject gameObject in GameObjectsToActivateOnVisit)
        {
            gameObject.SetActive(true);
        }

        StartedCampVisit?.Invoke(visit);
    }

    /// <summary>
    /// Ending a visit only deactivates the objects; no event is raised.
    /// </summary>
    public void EndVisit(LevelSequenceCampVisit visit)
    {
        foreach (GameObject gameObject in GameObjectsToActivateOnVisit)
        {
            gameObject.SetActive(false);
        }
    }
}
