/*
 * Asset of build-wide switches read through get-only properties: unlock mode, the character,
 * module, run and content scopes, and flags for cheat mode, XML save files, presentation mode and
 * impossible difficulty. [field: SerializeField] exposes each auto-property's backing field to
 * Unity, so the values are set in the inspector and not by code.
 */
using System.IO;
using UnityEngine;

[CreateAssetMenu(fileName = "GameScopeConfiguration", menuName = "BrataVia/Game/Scope Configuration")]
public class GameScopeConfiguration : ScriptableObject
{
    [field: SerializeField]
    public UnlockMode UnlockMode { get; private set; }
    
    [field: SerializeField]
    public GameScope CharacterScope { get; private set; }
    [field: SerializeField]
    public GameScope ModuleScope { get; private set; }
    
    [field: SerializeField]
    public RunScope RunScope { get; private set; }
    [field: SerializeField]
    public ContentScope ContentScope { get; private set; }
    
    [field: SerializeField]
    public bool IsCheatModeAvailable { get; private set; }
    
    [field: SerializeField]
    public bool SaveDataAsXMLFiles { get; private set; }

    [SerializeField] private string _dataDirectoryName;
    /// <summary>
    /// Places the data directory under Unity's persistent data path and normalises the result to an
    /// absolute path. A rooted directory name replaces the base entirely, as Path.Combine does.
    /// </summary>
    public string PersistentDataPath => Path.GetFullPath(Path.Combine(Application.persistentDataPath, _dataDirectoryName));

    [field: SerializeField]
    public bool IsPresentationMode { get; private set; }

    [field: SerializeField] 
    public bool IsImpossibleDifficultyAvailable { get; private set; }
}
