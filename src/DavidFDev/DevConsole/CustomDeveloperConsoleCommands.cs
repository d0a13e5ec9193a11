using UnityEngine;
using DavidFDev.DevConsole;
using System;

namespace DavidFDev.DevConsole
{
    /// <summary>
    /// This class is for declaring dev console commands.
    /// </summary>
    public class CustomDeveloperConsoleCommands : MonoBehaviour
    {
        // Commands are created as static methods
        // The additional attribute component must be added along with descriptions of the command and arguments

        // [aliases, separated, with, commas], "Command description", new string[] {"Argument description"}

        #region CustomCommands

        [DevConsoleCommand("print", "say,display", "Display a message in the dev console", new string[] { "Message to display" })]
        static void Print(string message)
        {
            DevConsole.Log(message);
        }

        /// <summary>
        /// The lookup order is: enemy code as typed, then with "enemy-", then module code as typed,
        /// then with "module-". The first match wins, so an enemy code shadows a module with the
        /// same code.
        /// </summary>
        [DevConsoleCommand("create", "spawn,generate", "Spawns an enemy or module during combat", new string[] { "enemycode" })]
        static void Create(string objectCode)
        {
            //Check if there is an enemy with that code
            //* check without prefix
            if (BasicManager<EnemyFactory>.instance.GetEnemyPrefab(objectCode) != null) {
                SpawnEnemy(objectCode);
                return;
            }
            //* check with prefix
            if (BasicManager<EnemyFactory>.instance.GetEnemyPrefab("enemy-" + objectCode) != null) {
                // The prefixed code is passed on so that SpawnEnemy gets the exact key that
                // matched.
                SpawnEnemy("enemy-" + objectCode);
                return;
            }

            //Check if there is an module with that code
            //* check without prefix
            if (BasicManager<ModuleFactory>.instance.GetModulePrefab(objectCode) != null) {
                GenerateModule(objectCode);
                return;
            }
            //* check with prefix
            if (BasicManager<ModuleFactory>.instance.GetModulePrefab("module-" + objectCode) != null) {
                // The bare code is passed on because GenerateModule tries the "module-" prefix
                // itself.
                GenerateModule(objectCode);
                return;
            }

            DevConsole.LogError("No enemy or module with code " + objectCode + " found");
        }

        //Create a new enemy
        [DevConsoleCommand("enemy", "enemy", "Spawns an enemy during combat", new string[] { "enemycode" })]
        protected static void SpawnEnemy(string enemyCode)
        {
            // An enemy can only join a running battle. Outside one, nothing is created.
            if (!BasicManager<BattleManager>.instance.CurrentBattle) {
                DevConsole.LogError("Currently not in battle");
                return;
            }

            EnemyConfiguration enemyConfiguration = BasicManager<EnemyFactory>.instance.GetEnemyConfiguration(enemyCode);
            Enemy enemy = BasicManager<EnemyFactory>.instance.InstantiateEnemy(enemyConfiguration);

            //Add the enemy to the enemy squad
            BasicManager<BattleManager>.instance.CurrentBattle.EnemySquad.AddCharacter(enemy);

            //Create initial turn for the enemy
            enemy.TurnSystem.InitialPhasing += UnityEngine.Random.Range(1, 6);
            // With ints, Random.Range excludes the maximum, so 1 to 5 is added to InitialPhasing.
            // For example, phasing 2 plus a roll of 3 at timeline time 10 gives a first turn at
            // 15.
            BattleTurn intitialTurn = enemy.TurnSystem.CreateTurn(BasicManager<BattleManager>.instance.CurrentBattleSequence, BasicManager<BattleManager>.instance.timeline.CurrentTime + enemy.TurnSystem.InitialPhasing);

            //Set the upcoming turn as for this enemy.
            enemy.TurnSystem.UpcomingTurn = intitialTurn;
            // This saves the current turn's order as the "before" state once the new enemy's turn
            // exists.
            BasicManager<BattleManager>.instance.CurrentBattle.TurnSystem.CurrentTurn.turnOrderConfig.SaveTurnOrderBefore();

            // The spawned enemy starts at full HP.
            enemy.HPConfig.SetCurrentHPToMaxHP();

            DevConsole.Log("Spawned " + enemy.EnemyConfiguration.Name);
        }

        [DevConsoleCommand("module", "module", "Spawns a module during combat", new string[] { "modulecode" })]
        protected static void GenerateModule(string moduleCode)
        {
            // Stays null unless a configuration exists. The bare code is checked before "module-"
            // plus the code.
            GameObject modulePrefab = null;

            //Get module code
            if (BasicManager<ModuleFactory>.instance.HasModuleConfiguration(moduleCode)) {
                modulePrefab = BasicManager<ModuleFactory>.instance.GetModulePrefab(moduleCode);
            }else if (BasicManager<ModuleFactory>.instance.HasModuleConfiguration("module-" + moduleCode)) {
                modulePrefab = BasicManager<ModuleFactory>.instance.GetModulePrefab("module-" + moduleCode);
            } else {
                DevConsole.LogError("No module with code " + moduleCode + " found");
                return;
            }

            // GetComponent returns null when the prefab has no Module, which the next check
            // catches.
            Module module = UnityEngine.Object.Instantiate(modulePrefab).GetComponent<Module>();
            if (!module) {
                Debug.LogError("[ModuleFactory] Error instantiating module code " + moduleCode);
                return;
            }

            // The module is generated before the squad receives it.
            module.OnGeneration();

            // The module goes to the current run's player squad. There is no battle check here,
            // unlike SpawnEnemy.
            BasicManager<RunManager>.instance.currentRun.playerSquad.Receive(module, true);
            module.ModuleTrading.BelongsToPlayer = true;
        }

        #endregion
    }
}
