/*
 * Registers three module configurations as resources and builds a treasure class with three drops.
 * The exporter is set to export the uncommon rarity, and its bound input action is fired inside a
 * temporary working directory. The CSV written there lists each uncommon module with its chance as
 * a percentage of the uncommon total.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class TreasureClassExportTests
{
    [Fact]
    public void ExportAction_WritesTheDropChancesOfTheClassInPercent()
    {
        ModuleConfiguration blade = Configuration("blade"), shield = Configuration("shield"), cannon = Configuration("cannon");
        Designer.NewScene(root =>
        {
            Resources.Add("modules/configurations/blade", blade);
            Resources.Add("modules/configurations/shield", shield);
            Resources.Add("modules/configurations/cannon", cannon);
        });
        TreasureClass treasureClass = ScriptableObject.CreateInstance<TreasureClass>();
        treasureClass.name = "TC2";
        // Only blade with 1 and shield with 3 are uncommon, so their shares are 1 of 4 = 25 and 3
        // of 4 = 75; the rare cannon is left out.
        treasureClass.AddModuleDropInformation(Drop("blade", ModuleRarity.uncommon, 1f));
        treasureClass.AddModuleDropInformation(Drop("shield", ModuleRarity.uncommon, 3f));
        treasureClass.AddModuleDropInformation(Drop("cannon", ModuleRarity.rare, 5f));
        TreasureClassExporter exporter = Game.instance.GetComponent<TreasureClassExporter>();
        Designer.Set(exporter, "_treasureClassToExport", treasureClass);
        Designer.Set(exporter, "_rarityToExport", ModuleRarity.uncommon);

        string folder = Path.Combine(Path.GetTempPath(), "program-project-" + Guid.NewGuid());
        Directory.CreateDirectory(folder);
        string workingDirectory = Directory.GetCurrentDirectory();
        // The output is read from this folder, so it becomes the working directory. The finally
        // block restores the old one even if the action throws.
        Directory.SetCurrentDirectory(folder);
        try
        {
            Designer.Bind(exporter, "_reloadTreasureTablesInputAction").Give(1f);
        }
        finally
        {
            Directory.SetCurrentDirectory(workingDirectory);
        }

        // The file is named from the class name and the rarity, and each line holds a module name
        // and a percentage separated by a semicolon.
        Assert.Equal(new[] { "blade;25", "shield;75" }, File.ReadAllLines(Path.Combine(folder, "TC2-uncommon.csv")));
    }

    private static ModuleConfiguration Configuration(string name)
    {
        ModuleConfiguration configuration = ScriptableObject.CreateInstance<ModuleConfiguration>();
        configuration.name = name;
        return configuration;
    }

    private static ModuleDropData Drop(string module, ModuleRarity rarity, float chance)
    {
        // Drops refer to modules by file name, matching the names registered as resources above.
        return new ModuleDropData { moduleData = new DataObjectModule { fileName = module }, rarity = rarity, chance = chance };
    }
}
