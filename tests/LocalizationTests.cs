/*
 * Exercises localization end to end in one scene: string sets and keywords imported from XML
 * assets, language switches that refresh displayed text, a semicolon CSV that overrides sets, and
 * an export that must import back unchanged. All steps share one manager and importer and run in
 * order, so each switch shows what the earlier steps left in the sets.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LocalizationTests
{
    [Fact]
    public void LanguageSwitch_ShowsImportedText_CsvOverrideSkipsShortLineAndIsImportedWhenOn_ExportedFilesImportBackAlike()
    {
        Designer.NewScene(root =>
        {
            // One string a line, as the designer's files are written.
            LocalizationImporter sceneImporter = root.GetComponent<LocalizationManager>().LocalizationImporter;
            // The keyword set's ID carries the # prefix, so "#heat" inside a string is replaced by
            // the keyword's text in the current language, making "Play #heat" show as "Play heat".
            sceneImporter._keywordAsset = new TextAsset("<keywords>\n<set id=\"#heat\">\n<string lang=\"en\">heat</string>\n<string lang=\"fr\">chaleur</string>\n</set>\n</keywords>") { name = "keywords" };
            sceneImporter.LocalizationAssets.Add(new TextAsset("<localization>\n<set id=\"play\" remarks=\"title\">\n<string lang=\"en\">Play #heat</string>\n<string lang=\"fr\">Jouer #heat</string>\n</set>\n"
                + "<set id=\"quit\">\n<string lang=\"en\">Quit</string>\n</set>\n</localization>") { name = "ui" });
        });
        LocalizationManager manager = LocalizationManager.instance;
        LocalizationImporter importer = manager.LocalizationImporter;
        LocalizedDisplay play = Designer.LocalizedText("play"), quit = Designer.LocalizedText("quit"), unknown = Designer.LocalizedText("none");
        Designer.Step();
        Assert.Equal("Play heat", play.display.text);

        manager.LanguageCode = "fr";
        Assert.Equal("Jouer chaleur", play.display.text);
        // quit has no French string, so its English one is shown; a key with no set at all shows
        // the error text instead.
        Assert.Equal("Quit", quit.display.text);
        Assert.Equal("No localization string set for none in lang fr", unknown.display.text);

        // The quit line has fewer fields than the play line, and the assertion below shows the
        // override leaves it out; the play line's fifth field becomes its jp string.
        importer.LocalizationAssetCSV = new TextAsset("quit;;Quit;退出\nplay;title;Play #heat;玩 #heat;プレイ #heat;플레이 #heat;玩 #heat;");
        importer.OverrideLocalizationStringSetsWithCSV();
        Assert.False(manager.LocalizedStringSets["quit"].LocalizedStrings.ContainsKey("zh"));
        Assert.Equal("プレイ #heat", manager.LocalizedStringSets["play"].LocalizedStrings["jp"]);
        // With this flag on, the switch to jp takes the CSV strings into the display; #heat still
        // shows as the English heat because the keyword has no jp string.
        Designer.Set(importer, "_importAndOverrideFromCSV", true);
        manager.LanguageCode = "jp";
        Assert.Equal("プレイ heat", play.display.text);

        string project = Path.Combine(Path.GetTempPath(), "program-project-" + Guid.NewGuid());
        string folder = Path.Combine(project, LocalizationExporter.EXPORT_PATH);
        Directory.CreateDirectory(folder);
        string workingDirectory = Directory.GetCurrentDirectory();
        // The exporter writes under EXPORT_PATH relative to the working directory, so a fresh temp
        // project is made current and the old directory is restored in finally even if an export
        // throws.
        Directory.SetCurrentDirectory(project);
        try
        {
            manager.LocalizationExporter.ExportLocalizationXMLs();
            manager.LocalizationExporter.ExportLocalizationCSV();
        }
        finally
        {
            Directory.SetCurrentDirectory(workingDirectory);
        }
        Assert.Contains("play;title;Play #heat;玩 #heat;プレイ #heat;플레이 #heat;玩 #heat;", File.ReadAllLines(Path.Combine(folder, "localization.csv")));
        // Taken before the exported files replace the assets; the comparison is meaningful because
        // the language switch below reimports from those assets.
        string before = Sets(manager);
        importer._keywordAsset = new TextAsset(File.ReadAllText(Path.Combine(folder, "keywords.xml"))) { name = "keywords" };
        importer.LocalizationAssets[0] = new TextAsset(File.ReadAllText(Path.Combine(folder, "ui.xml"))) { name = "ui" };
        manager.LanguageCode = "jp";
        Assert.Equal(before, Sets(manager));
        Assert.Equal("プレイ heat", play.display.text);
    }

    /// <summary>
    /// Orders sets and keywords by ID and each set's strings by language key, so two imports
    /// compare equal regardless of dictionary order.
    /// </summary>
    private static string Sets(LocalizationManager manager)
    {
        return string.Join("\n", manager.LocalizedStringSets.Values.Concat(manager.keywords).OrderBy(s => s.ID)
            .Select(s => s.ID + "|" + s.Remarks + "|" + s.FileName + "|" + string.Join(",", s.LocalizedStrings.OrderBy(p => p.Key))));
    }
}
