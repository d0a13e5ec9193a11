/*
 * Sets up a new run as a coroutine. It records difficulty and characters in the run's score data,
 * generates the world, then spawns one or two player characters in turn. After that it places a
 * plasma converter in the backpack rack, waits one frame, and optionally adds a salvaged module.
 * Each step waits for the one before it. CharacterJackColorSettings holds three jack colors per
 * character, and its random generator keeps the two characters' primaries and each character's own
 * colors distinct.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class RunGenerationOperation : BasicOperationCoroutine
{
    Run _run;
    [SerializeField] protected DataObjectPlayerCharacter character1Data;
    [SerializeField] protected DataObjectPlayerCharacter character2Data;
    [SerializeField] protected DifficultyConfiguration difficultyConfiguration;
    protected bool spawnSalvagedModule;
    protected CharacterJackColorSettings characterJackColorSettings;

    public RunGenerationOperation(Run run, DataObjectPlayerCharacter character1Data, DataObjectPlayerCharacter character2Data, CharacterJackColorSettings characterJackColorSettings, DifficultyConfiguration difficultyConfiguration, bool spawnSalvagedModule = false)
    {
        _run = run;
        this.character1Data = character1Data;
        this.character2Data = character2Data;
        this.characterJackColorSettings = characterJackColorSettings;
        this.difficultyConfiguration = difficultyConfiguration;
        this.spawnSalvagedModule = spawnSalvagedModule;

        // Score data is filled at construction, before the coroutine runs. The second character is
        // optional and stays unset when its data is null.
        _run.ScoreData.DifficultyConfiguration = difficultyConfiguration;
        _run.ScoreData.Character1 = PlayerCharacterSelectionManager.instance.GetPlayerCharacter(character1Data.code);
        if (character2Data != null)
        {
            _run.ScoreData.Character2 = PlayerCharacterSelectionManager.instance.GetPlayerCharacter(character2Data.code);
        }
    }

    public override IEnumerator PerformAsCoroutine()
    {
        Debug.Log("Generating Run with difficulty Setting: " + difficultyConfiguration.description);
        _run.DifficultyConfiguration = difficultyConfiguration;

        // World generation runs to completion before any character is spawned.
        WorldGenerationOperation worldGen = new WorldGenerationOperation(_run);
        yield return worldGen.PerformAsCoroutine();

        _run.characterJackColorSettings = characterJackColorSettings;

        // Characters spawn one after another; the second starts only after the first has finished
        // establishing.
        yield return Game.instance.StartCoroutine(SpawnPlayerCharacterAsCoroutine(character1Data));
        if (character2Data != null)
        {
            yield return Game.instance.StartCoroutine(SpawnPlayerCharacterAsCoroutine(character2Data));
        }
        // The plasma converter is placed first, and one frame passes before the salvaged module is
        // handled.
        SpawnPlasmaConverter();
        yield return null;
        SpawnSalvagedModule();
    }

    private void SpawnPlasmaConverter()
    {
        Module plasmaConverter = ModuleFactory.instance.InstantiateModule(ModuleFactory.instance.GetModuleData("module-effectorplasmaconverter-standard"));
        // The converter always goes into the backpack rack's socket at index 1.
        plasmaConverter.SocketPlacement.SetToSocket(_run.backpack.ModuleRack.Sockets[1]);
    }

    private void SpawnSalvagedModule()
    {
        // Both the constructor flag and a stored salvaged module are required. A failed production
        // only logs an error, and the run is still generated.
        if (spawnSalvagedModule && ModuleSalvageManager.HasSalvagedModule)
        {
            Module salvagedModule = ModuleSalvageManager.instance.ProduceSalvagedModule();
            if (salvagedModule)
            {
                salvagedModule.SocketPlacement.SetToRack(_run.backpack.ModuleRack);
            }
            else
            {
                Debug.LogError("[RunGenerationOperation] Error producing salvaged module");
            }
        }
    }

    protected void RandomizeCharacterColors(CharacterJackColorSettings settings)
    {
        // The three random draws each remove their color from the pool, so both primaries and
        // character 1's secondary are three distinct colors.
        List<JackColor> pickableColors = new(ExtensionMethods.AllJackColors());

        settings.character1Primary = pickableColors.RandomElement();
        pickableColors.Remove(settings.character1Primary);

        settings.character2Primary = pickableColors.RandomElement();
        pickableColors.Remove(settings.character2Primary);

        settings.character1Secondary = pickableColors.RandomElement();
        pickableColors.Remove(settings.character1Secondary);

        // Character 2's secondary reuses one of character 1's first two colors; both of these
        // differ from character 2's primary.
        settings.character2Secondary = new List<JackColor>() { settings.character1Primary, settings.character1Secondary }.RandomElement();

        // The tertiary is not random: it is the first color, in AllJackColors order, that the
        // character's primary and secondary don't already use.
        settings.character1Tertiary = ExtensionMethods.AllJackColors().Except(new List<JackColor>() { settings.character1Primary, settings.character1Secondary }).First();

        settings.character2Tertiary = ExtensionMethods.AllJackColors().Except(new List<JackColor>() { settings.character2Primary, settings.character2Secondary }).First();
    }

    private IEnumerator SpawnPlayerCharacterAsCoroutine(DataObjectCharacter characterData)
    {
        PlayerCharacter playerCharacter = PlayerCharacterFactory.instance.InstantiatePlayerCharacter(characterData.code);

        // The character joins the squad before its data is established.
        _run.playerSquad.AddCharacter(playerCharacter);

        yield return Game.instance.StartCoroutine(playerCharacter.EstablishFromDataObjectAsCoroutine(characterData));

        // HP is filled only after the establishment coroutine has finished.
        playerCharacter.HPConfig.SetCurrentHPToMaxHP();
    }
}

[System.Serializable]
public class CharacterJackColorSettings
{
    public JackColor character1Primary, character1Secondary, character1Tertiary;
    public JackColor character2Primary, character2Secondary, character2Tertiary;

    public CharacterJackColorSettings() { }

    public CharacterJackColorSettings(JackColor character1Primary, JackColor character1Secondary, JackColor character1Tertiary, JackColor character2Primary, JackColor character2Secondary, JackColor character2Tertiary)
    {
        this.character1Primary = character1Primary;
        this.character1Secondary = character1Secondary;
        this.character1Tertiary = character1Tertiary;
        this.character2Primary = character2Primary;
        this.character2Secondary = character2Secondary;
        this.character2Tertiary = character2Tertiary;
    }

    /// <summary>
    /// Uses the same draw order and rules as RandomizeCharacterColors, but returns a new settings
    /// object instead of filling one that is passed in.
    /// </summary>
    public static CharacterJackColorSettings GenerateRandomCharacterColors()
    {
        CharacterJackColorSettings settings = new();

        List<JackColor> pickableColors = new(ExtensionMethods.AllJackColors());

        settings.character1Primary = pickableColors.RandomElement();
        pickableColors.Remove(settings.character1Primary);

        settings.character2Primary = pickableColors.RandomElement();
        pickableColors.Remove(settings.character2Primary);

        settings.character1Secondary = pickableColors.RandomElement();
        pickableColors.Remove(settings.character1Secondary);

        settings.character2Secondary = new List<JackColor>() { settings.character1Primary, settings.character1Secondary }.RandomElement();

        settings.character1Tertiary = ExtensionMethods.AllJackColors().Except(new List<JackColor>() { settings.character1Primary, settings.character1Secondary }).First();

        settings.character2Tertiary = ExtensionMethods.AllJackColors().Except(new List<JackColor>() { settings.character2Primary, settings.character2Secondary }).First();

        return settings;
    }
}
