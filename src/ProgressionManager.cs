/*
 * Keeps the player's long-term progression (game cycles, run and playtime totals, character and
 * global module unlocks, camp structure unlocks) and moves it to and from disk. Start loads saved
 * data, copies it into the cycles and unlock controllers, then hooks progressionChanged to
 * RefreshCycle so later changes re-pick the current cycle. Loading prefers the XML file when the
 * scope enables XML saves and that file exists, and otherwise reads the binary file. Save builds a
 * DataObjectProgression through ToDataObject, writes the binary file on every call and adds an XML
 * copy when enabled. Two input actions, bound in OnEnable and unbound in OnDisable, either advance
 * progression with random test scores or wipe it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Events;

public class ProgressionManager : BasicManager<ProgressionManager>, ISerializable, IHasFMODSound
{
	public const int SuccessfulRunPointEquivalent = 34;

	[SerializeField]
	private FMODSoundConfig soundConfig;

	[Header("Cycle Progression")]
	[SerializeField]
	public List<GameCycle> Cycles = new List<GameCycle>();

	public float TotalPlayTimeInHours;

	public int TotalRunsWon;

	public UnityEvent SaveProgression = new UnityEvent();

	/// <summary>
	/// Backing value for CurrentCycle, set through its setter by RefreshCycle and TryToLoad; while
	/// it is null the getter falls back to the first incomplete cycle.
	/// </summary>
	private GameCycle _currentCycle;

	[SerializeField]
	public GlobalModuleUnlockController GlobalModuleUnlockController;

	[Header("Module Unlock Progression")]
    [SerializeField]
    private List<CharacterModuleUnlockController> _characterModuleUnlockControllers = new List<CharacterModuleUnlockController>();

	[Header("Camp Progression")]
	public List<CampStructureUnlockController> CampStructureUnlockControllers = new List<CampStructureUnlockController>();

	public UnityEvent progressionChanged = new UnityEvent();

	[Header("Input")]
	[SerializeField]
	private InputActionButton _advanceProgressionInputAction;

	[SerializeField]
	private InputActionButton _clearProgressionInputAction;

	/// <summary>
	/// Both save paths sit under ScopeManager's PersistentDataPath; ClearSaveFiles builds the same
	/// two paths by joining with "/" instead.
	/// </summary>
	private string ProgressionPathBinary => System.IO.Path.Combine(BasicManager<ScopeManager>.instance.PersistentDataPath, "progression.sav");

	private string ProgressionPathXML => System.IO.Path.Combine(BasicManager<ScopeManager>.instance.PersistentDataPath, "progression.xml");

	public FMODSoundConfig SoundConfig => soundConfig;

	/// <summary>
	/// These totals are derived from the cycles, so after a load they come from the restored
	/// per-cycle values and not from the totals stored in the file.
	/// </summary>
	public int TotalScore => Cycles.Sum((GameCycle x) => x.CurrentScore);

	public int TotalRunsStarted => Cycles.Sum((GameCycle x) => x.RunsStarted);

	/// <summary>
	/// When the scope configuration's name contains "Beta", the getter returns the last cycle and
	/// ignores the stored one; otherwise it returns the stored cycle or the first incomplete one.
	/// First throws if every cycle is complete and none is stored. The setter raises CycleChanged
	/// only when the value actually changes.
	/// </summary>
	public GameCycle CurrentCycle
	{
		get
		{
			// BETA
			if (BasicManager<ScopeManager>.instance.GameScopeConfiguration.name.Contains("Beta"))
			{
				return Cycles.Last();
			}
			else
			{
				if (_currentCycle != null)
				{
					return _currentCycle;
				}
				return Cycles.First((GameCycle x) => !x.IsComplete);
			}
		}
		set
		{
			if (_currentCycle != value)
			{
				_currentCycle = value;
				CycleChanged?.Invoke();
			}
		}
	}
	public event System.Action CycleChanged;

	/// <summary>
	/// Returns null for an ID not present in Cycles.
	/// </summary>
	public GameCycle GetCycle(int id)
	{
		return Cycles.FirstOrDefault((GameCycle x) => x.ID == id);
	}

	/// <summary>
	/// Example: with cycles A complete, B and C incomplete, this selects B; once all three are
	/// complete it selects C. It assigns through the CurrentCycle setter, so CycleChanged fires
	/// only on a real change.
	/// </summary>
	public void RefreshCycle()
	{
		if (Cycles.All((GameCycle x) => x.IsComplete) || BasicManager<ScopeManager>.instance.GameScopeConfiguration.name.Contains("Beta"))
		{
			CurrentCycle = Cycles.Last();
		}
		else
		{
			CurrentCycle = Cycles.First((GameCycle x) => !x.IsComplete);
		}
	}

	public CharacterModuleUnlockController GetUnlockController(PlayerCharacterConfiguration characterConfig)
	{
		return _characterModuleUnlockControllers.FirstOrDefault((CharacterModuleUnlockController x) => x.Character == characterConfig);
	}

	/// <summary>
	/// A module listed in the global requirements is judged only by the global controller.
	/// Otherwise the first character controller listing it decides; a module listed nowhere counts
	/// as unlocked.
	/// </summary>
	public bool IsLocked(ModuleConfiguration moduleConfig)
	{
		if (GlobalModuleUnlockController.ModuleUnlockRequirements.Select((ModuleUnlockRequirement x) => x.Module).Contains(moduleConfig))
		{
			return !GlobalModuleUnlockController.IsUnlocked(moduleConfig);
		}
		else if (_characterModuleUnlockControllers.SelectMany((CharacterModuleUnlockController x) => x.ModuleUnlockRequirements).Select((ModuleUnlockRequirement x) => x.Module).Contains(moduleConfig) &&
			!_characterModuleUnlockControllers.Find((CharacterModuleUnlockController x) => x.ModuleUnlockRequirements.Select((ModuleUnlockRequirement a) => a.Module).Contains(moduleConfig)).IsUnlocked(moduleConfig))
		{
			return true;
		}

		return false;
	}
	public void AdvanceCharacterModuleUnlockProgressionByOne(RunScoreData runScore, PlayerCharacterConfiguration playerCharacter)
	{
		// prevent the unlocked character from advancing progression
		if (playerCharacter.IsLocked() || runScore.CharacterUnlockedThisRun == playerCharacter)
		{
			return;
		}

		// Advances through the character's own ModuleUnlockController, not by searching
		// _characterModuleUnlockControllers.
		playerCharacter.ModuleUnlockController.TryAdvanceModuleUnlockProgressionByOne(runScore);
	}

	public void AdvanceGlobalModuleUnlockProgressionByOne(RunScoreData runScore)
	{
		GlobalModuleUnlockController.TryAdvanceModuleUnlockProgressionByOne(runScore);
	}
	public CampStructureUnlockController GetUnlockController(CampStructureConfiguration campStructureConfig)
	{
		return CampStructureUnlockControllers.FirstOrDefault((CampStructureUnlockController x) => x.Configuration == campStructureConfig);
	}

	/// <summary>
	/// Kept in PlayerPrefs rather than the save files, so ClearSaveFiles leaves it alone;
	/// ClearProgression deletes the key. Setting it raises progressionChanged, which re-runs
	/// RefreshCycle once Start has added that listener.
	/// </summary>
	public bool HasPlayedTutorial
	{
		get
		{
			return PlayerPrefs.GetInt("hasPlayedTutorial", 0) == 1;
		}
		set
		{
			PlayerPrefs.SetInt("hasPlayedTutorial", value ? 1 : 0);
			progressionChanged.Invoke();
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		_advanceProgressionInputAction.Performed += OnDebugProgressionAdvancement;
		_clearProgressionInputAction.Performed += OnClearProgression;
	}

	public override void Start()
	{
		// TryToLoad runs before RefreshCycle is added as a listener, so the explicit Invoke that
		// follows is what first picks the current cycle from the loaded scores.
		base.Start();
		TryToLoad();
		progressionChanged.AddListener(RefreshCycle);
		progressionChanged.Invoke();
	}

	protected override void OnDisable()
	{
		_advanceProgressionInputAction.Performed -= OnDebugProgressionAdvancement;
		_clearProgressionInputAction.Performed -= OnClearProgression;

		base.OnDisable();
	}

	/// <summary>
	/// Deletes only the files; in-memory progression stays as it is until ClearProgression resets
	/// it.
	/// </summary>
	public void ClearSaveFiles()
	{
		if (System.IO.File.Exists(BasicManager<ScopeManager>.instance.PersistentDataPath + "/progression.xml"))
		{
			System.IO.File.Delete(BasicManager<ScopeManager>.instance.PersistentDataPath + "/progression.xml");
		}
		if (System.IO.File.Exists(BasicManager<ScopeManager>.instance.PersistentDataPath + "/progression.sav"))
		{
			System.IO.File.Delete(BasicManager<ScopeManager>.instance.PersistentDataPath + "/progression.sav");
		}
	}

	/// <summary>
	/// Resets memory only and neither saves nor deletes files. RefreshCycle runs right after the
	/// scores are zeroed, and the final progressionChanged runs it again through the listener.
	/// </summary>
	public void ClearProgression()
	{
		TotalPlayTimeInHours = 0;
		TotalRunsWon = 0;

		foreach (GameCycle cycle in Cycles)
		{
			cycle.RunsStarted = 0;
			cycle.CurrentScore = 0;
		}
		RefreshCycle();

		foreach (CharacterModuleUnlockController table in _characterModuleUnlockControllers)
		{
			table.Reset();
		}

		GlobalModuleUnlockController.Reset();

		foreach (CampStructureUnlockController campStructureUnlockController in CampStructureUnlockControllers)
		{
			campStructureUnlockController.Reset();
		}

		// Reset Prefs

		PlayerPrefs.DeleteKey("salvagedmodule");
		PlayerPrefs.DeleteKey("PreviewCharacter1");
		PlayerPrefs.DeleteKey("PreviewCharacter2");
		PlayerPrefs.DeleteKey("GameSpeed");
		PlayerPrefs.DeleteKey("hasPlayedTutorial");

		progressionChanged.Invoke();
	}

	private void OnDebugProgressionAdvancement(InputActionButton inputAction)
	{
		// Test advancement works only in the Unlocks mode.
		if (BasicManager<ScopeManager>.instance.UnlockMode != UnlockMode.Unlocks)
		{
			return;
		}

		RunScoreData runScoreData = null;

		// With a run active its own score data is filled in place; otherwise a fresh score object
		// is built from the selected difficulty and both selected characters.
		if (BasicManager<RunManager>.instance.currentRun)
		{
			runScoreData = BasicManager<RunManager>.instance.currentRun.ScoreData;
		}
		else
		{
			runScoreData = new RunScoreData();
			runScoreData.DifficultyConfiguration = BasicManager<DifficultyManager>.instance.CurrentDifficultyConfiguration;
			runScoreData.Character1 = BasicManager<PlayerCharacterSelectionManager>.instance.SelectedCharacter1;
			runScoreData.Character2 = BasicManager<PlayerCharacterSelectionManager>.instance.SelectedCharacter2;
		}

		FillScoreWithTestData(runScoreData);

		// The filled score is only used when the right-hand screen is the unlock screen or
		// character selection; in any other mode nothing further happens.
		if (BasicManager<ScreenManager>.instance.CurrentScreenLayout.screenModeRight == ScreenModeRight.unlock)
		{
			StartCoroutine(BasicManager<ScreenManager>.instance.unlockScreen.BeginUnlock(runScoreData));
		}
		else if (BasicManager<ScreenManager>.instance.CurrentScreenLayout.screenModeRight == ScreenModeRight.characterSelection)
		{
			StartCoroutine(BasicManager<PlayerCharacterSelectionManager>.instance.TestProgression(runScoreData));
		}
	}

	private void FillScoreWithTestData(RunScoreData scoreData)
	{
		// One roll picks a tier: below 0.25 gives 6 to 19 level points and 5 boss points, below
		// 0.5 gives 12 to 28 and 10, else 30 and 15 (the integer Range excludes its upper bound).
		// For example, a roll of 0.6 gives 30 and 15.
		float randomMethodValue = UnityEngine.Random.value;
		if (randomMethodValue < 0.25f)
		{
			// 25% chance
			scoreData.ScorePointsFromLevels = UnityEngine.Random.Range(6, 20);
			scoreData.ScorePointsFromBosses = 5;
		}
		else if (randomMethodValue < 0.5f)
		{
			// 25% chance
			scoreData.ScorePointsFromLevels = UnityEngine.Random.Range(12, 29);
			scoreData.ScorePointsFromBosses = 10;
		}
		else
		{
			// 50% chance
			scoreData.ScorePointsFromLevels = 30;
			scoreData.ScorePointsFromBosses = 15;
		}
		// Maps ScorePoints from 12..30 onto 20..45 minutes and divides by 60 for hours;
		// ScorePoints of 21 gives 32.5 minutes, about 0.54 hours. InverseLerp clamps, so 30 or
		// more gives 0.75 hours.
		scoreData.PlayTimeInHours = Mathf.Lerp(20, 45, Mathf.InverseLerp(12f, 30f, scoreData.ScorePoints)) / 60f;

		// reset this stuff so they don't affect subsequent calls
		scoreData.CharacterUnlockedThisRun = null;
		scoreData.HasAdvancedCycleThisRun = false;
		scoreData.ModuleUnlocksThisRun = 0;
	}

	private void OnClearProgression(InputActionButton inputAction)
	{
		ClearProgression();
	}

	public void Save()
	{
		// ToDataObject appends to its cycle and camp lists, so a new object is passed on each
		// save.
		DataObjectProgression dataObjectProgression = (ToDataObject(new DataObjectProgression()) as DataObjectProgression);

		if (BasicManager<ScopeManager>.instance.SaveDataAsXMLFiles)
		{
			dataObjectProgression.SerializeToPath(ProgressionPathXML, typeof(DataObjectProgression));
		}

		BinaryFormatter bf = new BinaryFormatter();
		// File.Create overwrites any earlier binary save.
		FileStream fs = File.Create(ProgressionPathBinary);
		bf.Serialize(fs, dataObjectProgression);
		fs.Close();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		// Removes the listener that Start added.
		progressionChanged.RemoveListener(RefreshCycle);
	}

	public void TryToLoad()
	{
		if (BasicManager<ScopeManager>.instance.SaveDataAsXMLFiles && System.IO.File.Exists(ProgressionPathXML))
		{
			DataObjectProgression dataObject = DataObject.DeserializeFromText(System.IO.File.ReadAllText(ProgressionPathXML), typeof(DataObjectProgression)) as DataObjectProgression;

			EstablishFromDataObject(dataObject);
		}
		else if (System.IO.File.Exists(ProgressionPathBinary))
		{
			BinaryFormatter bf = new BinaryFormatter();
			// The binder controls which types the binary data is read back into.
			bf.Binder = new DataObjectSerializationBinder();
			FileStream fs = File.Open(ProgressionPathBinary, FileMode.Open);
			DataObjectProgression dataObject = bf.Deserialize(fs) as DataObjectProgression;
			fs.Close();

			EstablishFromDataObject(dataObject);
		}
		else
		{
			Debug.LogWarning("No progression file found");
			// With no save found, progression starts at the first configured cycle, which also
			// raises CycleChanged.
			CurrentCycle = Cycles.First();
		}
	}

	/// <summary>
	/// Each section is copied onto existing configured objects; the saved TotalScore and
	/// TotalRunsStarted are not read because they are derived from the cycles.
	/// </summary>
	public void EstablishFromDataObject(DataObject dataObject)
	{
		DataObjectProgression progressionDataObject = dataObject as DataObjectProgression;
		TotalRunsWon = progressionDataObject.RunsWon;
		TotalPlayTimeInHours = progressionDataObject.TotalPlaytimeInHours;

		DeserializeCycleProgression(progressionDataObject);
		DeserializeCharacterModuleProgression(progressionDataObject);
		DeserializeGlobalModuleProgression(progressionDataObject);
		DeserializeCampProgression(progressionDataObject);

		progressionChanged.Invoke();
	}

	private void DeserializeCycleProgression(DataObjectProgression dataObjectProgression) {
		foreach (DataObjectGameCycle dataObjectGameCycle in dataObjectProgression.GameCycles)
		{
			// The result of GetCycle is used directly, so every saved cycle ID is expected to
			// match a configured cycle.
			GameCycle gameCycle = GetCycle(dataObjectGameCycle.ID);
			gameCycle.CurrentScore = dataObjectGameCycle.CurrentScore;
			gameCycle.RunsStarted = dataObjectGameCycle.RunsStarted;
		}
	}

	private void DeserializeCharacterModuleProgression(DataObjectProgression dataObjectProgression)
	{
		if (dataObjectProgression == null)
		{
			return;
		}

		foreach (DataObjectCharacterModuleUnlockController dataObjectUnlockTable in dataObjectProgression.CharacterModuleUnlockTables.Where(x => x != null))
		{
			// Characters are matched by CharacterCode; null entries are filtered out and unknown
			// codes are logged and skipped.
			PlayerCharacterConfiguration playerCharacter = BasicManager<PlayerCharacterSelectionManager>.instance.GetPlayerCharacter(dataObjectUnlockTable.CharacterCode);
			if (playerCharacter)
			{
				playerCharacter.ModuleUnlockController.EstablishFromDataObject(dataObjectUnlockTable);
			}
			else
			{
				Debug.LogWarning("PlayerCharacter not found for " + dataObjectUnlockTable.CharacterCode, this);
			}
		}
	}

	private void DeserializeGlobalModuleProgression(DataObjectProgression dataObjectProgression)
	{
		if (dataObjectProgression == null)
		{
			return;
		}

		foreach (DataObjectModuleUnlock dataObjectGlobalModuleUnlock in dataObjectProgression.GlobalModuleUnlockData.Where(x => x != null))
		{
			// Only CurrentUnlockPoints is copied, onto entries matched by ModuleConfig; saved
			// entries for modules that are not configured are silently ignored.
			DataObjectModuleUnlock moduleUnlockData = GlobalModuleUnlockController.ModuleUnlockData.Find((DataObjectModuleUnlock x) => x.ModuleConfig == dataObjectGlobalModuleUnlock.ModuleConfig);
			if (moduleUnlockData != null)
			{
				moduleUnlockData.CurrentUnlockPoints = dataObjectGlobalModuleUnlock.CurrentUnlockPoints;
			}
		}
	}

	private void DeserializeCampProgression(DataObjectProgression dataObjectProgression)
	{
		if (dataObjectProgression == null)
		{
			return;
		}

		foreach (DataObjectCampStructureUnlockController campStructureUnlockControllerData in dataObjectProgression.CampStructureUnlockControllers.Where(x => x != null))
		{
			// Matches by configuration name string, so a renamed camp structure configuration
			// loses its saved state and is logged.
			CampStructureUnlockController campStructureUnlockController = CampStructureUnlockControllers.FirstOrDefault((CampStructureUnlockController x) => x.Configuration.name == campStructureUnlockControllerData.ConfigurationName);
			if (!campStructureUnlockController)
			{
				Debug.LogWarning("CampStructureUnlockController not found for " + campStructureUnlockControllerData.ConfigurationName);
				continue;
			}
			campStructureUnlockController.EstablishFromDataObject(campStructureUnlockControllerData);
		}
	}

	/// <summary>
	/// The argument must be a DataObjectProgression. Cycle and camp data are appended to its lists
	/// while the character list is replaced.
	/// </summary>
	public DataObject ToDataObject(DataObject dataObject)
	{
		DataObjectProgression dataObjectProgression = dataObject as DataObjectProgression;

		dataObjectProgression.TotalScore = TotalScore;
		dataObjectProgression.TotalRunsStarted = TotalRunsStarted;
		dataObjectProgression.TotalPlaytimeInHours = TotalPlayTimeInHours;
		dataObjectProgression.RunsWon = TotalRunsWon;

		SerializeCycleProgression(dataObjectProgression);
		SerializeModuleUnlockProgression(dataObjectProgression);
		SerializeCampProgression(dataObjectProgression);

		return dataObjectProgression;
	}

	private void SerializeCycleProgression(DataObjectProgression dataObjectProgression)
	{
		foreach (GameCycle cycle in Cycles)
		{
			DataObjectGameCycle dataObjectGameCycle = new DataObjectGameCycle();

			dataObjectGameCycle.ID = cycle.ID;
			dataObjectGameCycle.CurrentScore = cycle.CurrentScore;
			dataObjectGameCycle.RunsStarted = cycle.RunsStarted;

			dataObjectProgression.GameCycles.Add(dataObjectGameCycle);
		}
	}

	private void SerializeModuleUnlockProgression(DataObjectProgression dataObjectProgression)
	{
		dataObjectProgression.CharacterModuleUnlockTables = new List<DataObjectCharacterModuleUnlockController>();
		foreach (CharacterModuleUnlockController table in _characterModuleUnlockControllers)
		{
			dataObjectProgression.CharacterModuleUnlockTables.Add(table.ToDataObject(new DataObjectCharacterModuleUnlockController()) as DataObjectCharacterModuleUnlockController);
		}

		// Assigns the controller's own list rather than a copy of it.
		dataObjectProgression.GlobalModuleUnlockData = GlobalModuleUnlockController.ModuleUnlockData;
	}

	private void SerializeCampProgression(DataObjectProgression dataObjectProgression)
	{
		foreach (CampStructureUnlockController campStructureUnlockController in CampStructureUnlockControllers)
		{
			dataObjectProgression.CampStructureUnlockControllers.Add(campStructureUnlockController.ToDataObject(new DataObjectCampStructureUnlockController()) as DataObjectCampStructureUnlockController);
		}
	}
}
