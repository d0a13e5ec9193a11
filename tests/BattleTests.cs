/*
 * Plays brute battles end to end through the game's own frame loop. Each test builds its content
 * in a NewScene callback, starts a run with the difficulty screen's start button, then drives the
 * battle by clicking abilities and figures. Between clicks it steps frames until a given sequence,
 * outcome or loot state appears. BruteBattle, EnterBattle and StrikeTheBrute hold the shared path,
 * and their calls must follow that order: design, start the run, enter the level, strike.
 * Assertions read shared singletons such as SequenceQueue, BattleManager and LootFactory, so each
 * check depends on how far the frames were stepped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DavidFDev.DevConsole;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// A battle level entered from level selection and played to its end: the enemy's AI picks its
/// ability, the player answers the ability and target queries by clicks, the turns follow the
/// timeline, and a won battle gives its rating, its loot and the level's completion.
/// </summary>
public class BattleTests
{
    /// <summary>
    /// File name of the plasma converter module that RunContent puts under Resources. BattleLoot is
    /// given it twice, so each grade offers two modules and the loot rack gets two sockets.
    /// </summary>
    private const string Module = "module-effectorplasmaconverter-standard";

    /// <summary>
    /// The battle these tests play: each character with 10 HP, character one acting first, plus the
    /// given parts; one brute in each chapter's battle.
    /// </summary>
    private static Designer.RunDesign BruteBattle(GameObject root, Action<PlayerCharacter> characterParts)
    {
        // Each player character is made a combatant before the caller's parts are added, so
        // abilities added by the caller find an ability bucket to join.
        Designer.RunDesign design = Designer.RunContent(root, character =>
        {
            // Initial phasing is 2 for character one and 9 for character two. With the constant 3
            // named in the disaster test, their first turns fall at 5 and 12.
            Designer.Combatant(character, 10, character.PlayerCharacterConfiguration.name == "character-one" ? 2 : 9);
            characterParts(character);
        }, new Type[] { null });
        Designer.BattleParts(root);
        // The brute has 6 max HP, power 2, a 3-damage attack on a rival and initial phasing 1,
        // which puts its first turn at 4.
        Designer.EnemyAsset("enemy-brute", 6, 2, 3, 1);
        // Both chapters get a brute-only composition for their own chapter number, with every
        // rating window set to 2.
        design.Chapters[0].enemySquadCompositions.Add(Designer.SquadComposition("enemy-brute", 1, 2, 2, 2));
        design.Chapters[1].enemySquadCompositions.Add(Designer.SquadComposition("enemy-brute", 2, 2, 2, 2));
        return design;
    }

    /// <summary>Clicks the run's first level, the brute battle, and steps until the player is asked for an ability.</summary>
    private static LevelContentBattle EnterBattle(Run run)
    {
        Level level = run.worldManager.CurrentChapter.layoutController.mainTrack.Levels[0];
        level.Click();
        // Stepping stops at the first ability query, which is character one's turn at 5, after the
        // brute has already acted by AI at 4.
        Designer.StepUntil(() => SequenceQueue.instance.CurrentSequence is QueryAbilitySequence);
        return (LevelContentBattle)level.Content;
    }

    /// <summary>Character one's special strike clicked on the brute, as the player does; steps until the battle is won and gives the brute.</summary>
    private static Enemy StrikeTheBrute(Run run, LevelContentBattle battle)
    {
        // Read before the strike, because the dead brute's reference afterwards only compares
        // equal to null.
        Enemy enemy = battle.EnemySquad.Enemies().Single();
        run.playerSquad.PlayerCharacters()[0].AbilityBucket().specialAbilities.Single().Click();
        // The strike is not limited to rivals, so its query offers both characters and the brute;
        // waiting for a count of 3 holds the click until that query is up.
        Designer.StepUntil(() => SequenceQueue.instance.CurrentSequence is QueryTargetCombatant query && query.PossibleTargets.Count == 3);
        ((ActorRepresentationPhysical)enemy.RepresentationConfig.PhysicalRepresentation()).Click(new PointerEventData(EventSystem.current));
        // Stops at the won outcome, unlike the first test, which waits until the loot modules are
        // filled.
        Designer.StepUntil(() => battle.BattleOutcome == BattleOutcome.won);
        return enemy;
    }

    [Fact]
    public void BattleLevel_EnemyActsByAI_PlayerStrikesItDead_WonWithRatingAndLevelCompletes_ThenEnemyCommandIsRefused()
    {
        // Assigned inside the NewScene callback, which runs on the main root before it wakes;
        // StartNewRun needs it afterwards.
        Designer.RunDesign design = null;
        Designer.NewScene(root =>
        {
            // Character one's first turn comes at time 5, the enemy's at 4 and character two's at 12.
            design = BruteBattle(root, character => Designer.SpecialDamageAbility(character, "special-strike", 6, false));
            Designer.BattleLoot(root, Module, Module);
        });
        Run run = Designer.StartNewRun(design);
        Level level = run.worldManager.CurrentChapter.layoutController.mainTrack.Levels[0];
        var battle = (LevelContentBattle)level.Content;
        List<PlayerCharacter> characters = run.playerSquad.PlayerCharacters();

        level.Click();
        Designer.StepUntil(() => SequenceQueue.instance.CurrentSequence is QueryAbilitySequence);

        var abilityQuery = (QueryAbilitySequence)SequenceQueue.instance.CurrentSequence;
        Assert.Same(characters[0], abilityQuery.Combatant);
        Assert.Equal(5, BattleManager.instance.timeline.CurrentTime);
        // The brute's 3-damage attack has hit one of the two 10-HP characters: 20 - 3 = 17. The
        // sum is checked because the AI chooses which character it hits.
        Assert.Equal(17, characters.Sum(c => c.HPConfig.CurrentHP));
        Enemy enemy = battle.EnemySquad.Enemies().Single();
        characters[0].AbilityBucket().specialAbilities.Single().Click();
        Designer.StepUntil(() => SequenceQueue.instance.CurrentSequence is QueryTargetCombatant query && query.PossibleTargets.Count == 3);
        ((ActorRepresentationPhysical)enemy.RepresentationConfig.PhysicalRepresentation()).Click(new PointerEventData(EventSystem.current));
        // Waits past the win until the loot selection exists and every one of its loot modules is
        // set.
        Designer.StepUntil(() => LootFactory.instance.currentLootSelection != null && LootFactory.instance.currentLootSelection.LootModules.All(m => m != null));

        // Unity's overloaded == makes a destroyed enemy compare equal to null, which Assert.Null
        // would not see. This checks that the 6-damage strike killed the brute.
        Assert.True(enemy == null);
        Assert.Equal(BattleOutcome.won, battle.BattleOutcome);
        // Still 5: the battle ended within character one's first turn.
        Assert.Equal(5, BattleManager.instance.timeline.CurrentTime);
        // The battle was won in the special window after the first player turn, so the rating and
        // the offered loot are both special.
        Assert.Equal(LootGrade.special, battle.rating.currentGrade);
        Assert.Equal((-3, -1), (run.RunHandicap.BattleRatingHandicap, run.RunHandicap.StormHandicap));
        LootSelection loot = LootFactory.instance.currentLootSelection;
        Assert.Equal(LootGrade.special, loot.LootData.grade);
        // The loot is skipped and, one frame later, left with Continue. Stepping until the level
        // is complete lets the run return to level selection.
        loot.Skip();
        Designer.Step();
        loot.Continue();
        Designer.StepUntil(level.IsComplete);

        Assert.Equal(LevelCompletionStatus.complete, level.Completion);
        Assert.Equal(1, run.ScoreData.ScorePointsFromLevels);
        Assert.Equal(2, run.economy.Plasma);
        Assert.Equal(RunPhase.levelSelection, run.RunPhase);
        // Back in level selection with no current battle, which is the state the console command
        // is tried in.
        Assert.Null(BattleManager.instance.CurrentBattle);

        var lines = new List<string>();
        // The handler is kept in a variable so the same delegate can be removed again.
        System.Action<string> listen = lines.Add;
        DevConsole.OnLine += listen;
        try
        {
            DevConsole.RunCommand("enemy enemy-brute");
        }
        finally
        {
            // Removed in finally, so a throwing command leaves no listener on the static event for
            // later tests.
            DevConsole.OnLine -= listen;
        }
        // The command is refused with a single line, and no Enemy exists in the scene afterwards,
        // so none was spawned.
        Assert.Equal(new[] { "Currently not in battle" }, lines);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Enemy>());
    }

    [Fact]
    public void BattleLevel_StrikeWhoseActionHoldsAWound_ResolvesAndTheBattleIsWon()
    {
        Designer.RunDesign design = null;
        Designer.NewScene(root =>
        {
            // The wound step is appended after the strike's damage and acts on the striker's own
            // HP.
            design = BruteBattle(root, character => Designer.Wound(Designer.SpecialDamageAbility(character, "special-strike", 6, false), character.HPConfig));
            Designer.BattleLoot(root, Module, Module);
        });
        Run run = Designer.StartNewRun(design);
        LevelContentBattle battle = EnterBattle(run);
        Enemy enemy = StrikeTheBrute(run, battle);

        // The wound step ends, so the strike's action finishes and the battle goes on to its end.
        Assert.True(enemy == null);
        Assert.Equal(BattleOutcome.won, battle.BattleOutcome);
    }

    [Fact]
    public void BattleLevel_StrikeWhoseActionSetsTheStrikersMaxHP_RaisesItsMaximum()
    {
        Designer.RunDesign design = null;
        Designer.NewScene(root =>
        {
            // Appends a step that sets the striker's own max HP to 14, up from the 10 every
            // character starts with.
            design = BruteBattle(root, character => Designer.MaxHPSetter(Designer.SpecialDamageAbility(character, "special-strike", 6, false), character.HPConfig, 14));
            Designer.BattleLoot(root, Module, Module);
        });
        Run run = Designer.StartNewRun(design);
        PlayerCharacter striker = run.playerSquad.PlayerCharacters()[0];
        LevelContentBattle battle = EnterBattle(run);
        // HP is read after entering the battle, since the brute may already have hit the striker
        // at time 4.
        int hp = striker.HPConfig.CurrentHP;
        StrikeTheBrute(run, battle);

        Assert.Equal(14, striker.HPConfig.maxHP);
        // Only the maximum changes; current HP stays what it was before the strike.
        Assert.Equal(hp, striker.HPConfig.CurrentHP);
    }

    [Fact]
    public void BattleLevel_NaturalDisasterTakingPart_FirstTurnAddsItsCombatantSpecificOffset()
    {
        Designer.RunDesign design = null;
        Designer.NewScene(root =>
        {
            design = BruteBattle(root, character => Designer.SpecialDamageAbility(character, "special-strike", 6, false));
            // The offset's minimum and maximum are both 4, and initial phasing is not randomized,
            // so the disaster's first turn is fixed. No loot is designed because the battle is not
            // played out.
            Designer.NaturalDisaster(root, design.Chapters[0], "naturaldisaster-quake", 3, 4);
        });
        Run run = Designer.StartNewRun(design);
        EnterBattle(run);

        // The disaster's first turn: constant 3, initial phasing 3 and its own offset 4, after character one's at 5.
        Assert.Equal(5, BattleManager.instance.timeline.CurrentTime);
        Assert.Equal(10, run.worldManager.CurrentChapter.naturalDisasters.Single().TurnSystem.UpcomingTurn.TimeData.Time());
    }

    [Fact]
    public void BattleLevel_EnemyWithoutScalableValues_SquadIsStillGenerated()
    {
        Designer.RunDesign design = null;
        Designer.NewScene(root =>
        {
            // Characters are not made combatants here, because only squad generation is checked
            // and no battle is entered.
            design = Designer.RunContent(root, new Type[] { null });
            Designer.BattleParts(root);
            // Clears the one maxhp entry that EnemyAsset adds, leaving the enemy with no scalable
            // values.
            Designer.EnemyAsset("enemy-fixed", 6, 2, 3, 1).EnemyScaling.scalableValuesExponential.Clear();
            design.Chapters[0].enemySquadCompositions.Add(Designer.SquadComposition("enemy-fixed", 1, 2, 2, 2));
            design.Chapters[1].enemySquadCompositions.Add(Designer.SquadComposition("enemy-fixed", 2, 2, 2, 2));
        });
        Run run = Designer.StartNewRun(design);
        // Read right after the run starts: the battle generated into the empty slot already holds
        // its squad data.
        var battle = (LevelContentBattle)run.worldManager.CurrentChapter.layoutController.mainTrack.Levels[0].Content;

        Assert.Equal("enemy-fixed", battle.EnemySquadData.enemies.Single().code);
    }

    [Fact]
    public void BattleLevel_RackFireWithAModuleWithoutAbility_GoesOnToTheNextModule()
    {
        Designer.RunDesign design = null;
        ModuleConfiguration withoutAbility = null, withAbility = null;
        Designer.NewScene(root =>
        {
            // RackFire gives each character a fresh two-socket rack and a special that fires it.
            design = BruteBattle(root, Designer.RackFire);
            withoutAbility = Designer.FiredModule("module-without-ability", false);
            withAbility = Designer.FiredModule("module-with-ability", true);
        });
        Run run = Designer.StartNewRun(design);
        PlayerCharacter character = run.playerSquad.PlayerCharacters()[0];
        EnterBattle(run);
        // Both modules are instantiated at runtime and set into sockets 0 and 1, so the module
        // without an ability is reached first.
        Module a = ModuleFactory.instance.InstantiateModule(withoutAbility, false);
        Module b = ModuleFactory.instance.InstantiateModule(withAbility, false);
        a.SocketPlacement.SetToSocket(character.ModuleRack.Sockets[0]);
        b.SocketPlacement.SetToSocket(character.ModuleRack.Sockets[1]);
        var fired = new List<Ability>();
        // Records each ability that finishes, which shows which modules fired.
        HookManager.instance.afterAbility.AddListener(sequence => fired.Add(sequence.Ability));

        character.AbilityBucket().specialAbilities.Single().Click();
        // A firing loop that never yields would hang the run: the steps run aside, let go if stuck.
        var steps = new Thread(() => Designer.StepUntil(() => fired.Contains(b.Ability)));
        steps.Start();
        bool finished = steps.Join(TimeSpan.FromSeconds(10));
        if (!finished)
        {
            // Marks module a as having acted, so a loop held on it can move on and the thread can
            // end. The second Join then waits without a limit.
            a.ModuleAbility.HasBegunActingThisTurn = true;
            steps.Join();
        }

        // Checked only after the thread is joined, so no stepping is still running when the test
        // fails.
        Assert.True(finished, "the rack fire froze on the module without an ability");
        // Exactly one ability fired, b's, because module a has none.
        Assert.Equal(new[] { b.Ability }, fired);
    }

    [Fact]
    public void BattleLevel_MonsterOnlyDeceleration_IsAThreatShownToTheEnemyButNotToACharacter()
    {
        // Marks the ability's single action as decelerating monsters only.
        static void SlowsMonsters(SpecialAbility special) => special.Ability.ActionBucket.actions.Single().globalRelevance.decelerateMonsters = true;
        Designer.RunDesign design = null;
        Designer.NewScene(root =>
        {
            // Character one is above the brute in the turn order and character two below it; the
            // brute's strike and character two's slow decelerate monsters only.
            design = BruteBattle(root, character =>
            {
                bool two = character.PlayerCharacterConfiguration.name == "character-two";
                // Initiative +1 for character one and -1 for character two sets where each stands
                // against the brute in the turn order.
                Designer.Set(character.TurnSystem, "initiative", two ? -1 : 1);
                // Only character two gets the slow: 1 damage, rivals only, decelerating monsters.
                if (two) SlowsMonsters(Designer.SpecialDamageAbility(character, "special-slow", 1, true));
            });
            // Edits the brute prefab that EnemyAsset stored under Resources, so the brute spawned
            // for the battle carries the change.
            SlowsMonsters(Resources.Load<GameObject>("enemies/prefabs/enemy-brute").GetComponent<Enemy>().abilityConfig.specialAbilities.Single());
        });
        Run run = Designer.StartNewRun(design);
        List<PlayerCharacter> characters = run.playerSquad.PlayerCharacters();
        Enemy enemy = EnterBattle(run).EnemySquad.Enemies().Single();
        BattleTurn enemyTurn = enemy.TurnSystem.UpcomingTurn, twoTurn = characters[1].TurnSystem.UpcomingTurn;
        // Segments count from the current time: segment 1 is 5 + 1 = 6, the brute's turn, and
        // segment 7 is 5 + 7 = 12, character two's turn.
        Assert.Equal((5, 6, 12), (BattleManager.instance.timeline.CurrentTime, enemyTurn.TimeData.Time(true, true, null), twoTurn.TimeData.Time(true, true, null)));
        // Both upcoming turns project their owner's single special, which is what puts the threats
        // on the timeline.
        Assert.Same(enemy.AbilityBucket().specialAbilities.Single().Ability, enemyTurn.AbilityProjection.ProjectedAbility);
        Assert.Same(characters[1].AbilityBucket().specialAbilities.Single().Ability, twoTurn.AbilityProjection.ProjectedAbility);

        // On the brute's time step (segment 1) character one's row shows no deceleration threat; on
        // character two's (segment 7) the brute's row does.
        Assert.False(((TimelineSegmentCombatant)characters[0].TurnSystem.Timeline.segments[1]).threatEvaluatorDeceleration.image.enabled);
        Assert.True(((TimelineSegmentCombatant)enemy.TurnSystem.Timeline.segments[7]).threatEvaluatorDeceleration.image.enabled);
    }
}
