/*
 * Exposes the active game scope's settings through read-only properties. Every property reads from
 * the configuration returned by GameScopeConfiguration, which is always _mainGameScope. Other
 * managers use these properties: RunManager picks the run prefab by RunScope, and SavegameManager
 * uses PersistentDataPath and SaveDataAsXMLFiles for its save files.
 */
using UnityEngine;

public class ScopeManager : BasicManager<ScopeManager>
{
    // SERIALIZED
    [SerializeField]
    private GameScopeConfiguration _mainGameScope;

    [SerializeField]
    private GameScopeConfiguration _mainBetaGameScope;

    [SerializeField]
    private GameScopeConfiguration _demoGameScope;

    [SerializeField]
    private GameScopeConfiguration _demoBetaGameScope;

    [SerializeField]
    private GameScopeConfiguration _playTestGameScope;

    [SerializeField]
    private GameScopeConfiguration _editorGameScope;

    // NON SERIALIZED
    public GameScopeConfiguration GameScopeConfiguration
    {
        get
        {
            // Returns the main scope whatever the other serialised configurations hold.
            return _mainGameScope;
        }
    }

    public UnlockMode UnlockMode { get { return GameScopeConfiguration.UnlockMode; } }

    public GameScope CharacterScope { get { return GameScopeConfiguration.CharacterScope; } }

    public GameScope ModuleScope { get { return GameScopeConfiguration.ModuleScope; } }

    /// <summary>
    /// Compared against TwoChapters to pick the run prefab; any other value gives the four-chapter
    /// prefab.
    /// </summary>
    public RunScope RunScope { get { return GameScopeConfiguration.RunScope; } }

    public ContentScope ContentScope { get { return GameScopeConfiguration.ContentScope; } }

    public bool IsCheatModeAvailable { get { return GameScopeConfiguration.IsCheatModeAvailable; } }

    /// <summary>
    /// Controls whether SaveRun also writes run.xml and whether LoadRunData reads it first.
    /// </summary>
    public bool SaveDataAsXMLFiles { get { return GameScopeConfiguration.SaveDataAsXMLFiles; } }

    public bool IsPresentationMode { get { return GameScopeConfiguration.IsPresentationMode; } }

    /// <summary>
    /// SavegameManager creates this directory at start and stores run.xml and run.sav in it.
    /// </summary>
    public string PersistentDataPath { get { return GameScopeConfiguration.PersistentDataPath; } }
}
