/*
 * Writes the manager's in-memory string sets back to disk. Each imported localization asset whose
 * name lacks "tentative" is rewritten as XML, keywords go to keywords.xml, and
 * ExportLocalizationCSV writes one semicolon-separated table. Each XML file has one root element
 * with a child per set, sorted by ID and separated by newline text nodes. Existing files under
 * EXPORT_PATH are overwritten.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using UnityEngine;

public class LocalizationExporter : MonoBehaviour
{
    [SerializeField] private LocalizationManager _localizationManager;
    
    public const string EXPORT_PATH = "Assets/Resources/localization/";

    /// <summary>
    /// Column order of the language fields in each CSV row, after ID and remarks. The importer
    /// reads columns 3 to 6 as zh, jp, kr and zh-tw, which matches this order.
    /// </summary>
    public static List<string> CSVLanguageCodesToExportToCSV = new List<string>() { "en", "zh", "jp", "kr", "zh-tw" };

    [SerializeField] public bool ExportToCSV;

    public void ExportLocalizationXMLs()
    {
        foreach (var textAsset in _localizationManager.LocalizationImporter.LocalizationAssets.Where(x => !x.name.Contains("tentative")))
        {
            ReplaceLocalizationXML(textAsset.name);
        }  
        
        ReplaceKeywordXML();
    }

    private void ReplaceKeywordXML()
    {
        var xmlElement = new XmlDocument();
        var value = xmlElement.CreateElement("keywords");
        xmlElement.AppendChild(value);
        value.AppendChild(xmlElement.CreateWhitespace("\n"));
        
        foreach (var localizedStringSet in _localizationManager.keywords.OrderBy(x => x.ID))
        {
            (xmlElement.DocumentElement as XmlNode).AppendChild(localizedStringSet.ToXmlNode(xmlElement));
            (xmlElement.DocumentElement as XmlNode).AppendChild(xmlElement.CreateWhitespace("\n"));
        }

        File.WriteAllText("Assets/Resources/localization/" + "keywords" + ".xml", xmlElement.OuterXml);
    }
    
    private void ReplaceLocalizationXML(string fileName)
    {
        var xmlElement = new XmlDocument();
        var value = xmlElement.CreateElement("localization");
        xmlElement.AppendChild(value);
        value.AppendChild(xmlElement.CreateWhitespace("\n"));
        
        // A set is matched to its file by FileName, which the importer sets to the asset name, so
        // each set is written back to the file it came from.
        var localizedStringSetsThisFile = _localizationManager.LocalizedStringSets.Values.OrderBy(x => x.ID).Where(x => x.FileName == fileName);
        
        foreach (var localizedStringSet in localizedStringSetsThisFile)
        {
            (xmlElement.DocumentElement as XmlNode).AppendChild(localizedStringSet.ToXmlNode(xmlElement));
            (xmlElement.DocumentElement as XmlNode).AppendChild(xmlElement.CreateWhitespace("\n"));
        }

        File.WriteAllText(EXPORT_PATH + fileName + ".xml", xmlElement.OuterXml);
    }

    public void ExportLocalizationCSV()
    {
        var stringBuilder = new StringBuilder();
        foreach (var localizedStringSet in _localizationManager.LocalizedStringSets.Values.Where(x => x != null && !x.FileName.Contains("tentative")).OrderBy(x => x.ID))
        {
            // A row looks like "id;remarks;en;zh;jp;kr;zh-tw;" with a trailing delimiter, so
            // splitting it gives 8 parts. Values are written without quoting.
            var exportString = "" + localizedStringSet.ID + LocalizationManager.CSV_DELIMITER;
            exportString += localizedStringSet.Remarks + LocalizationManager.CSV_DELIMITER;
            foreach (var langCode in CSVLanguageCodesToExportToCSV)
            {
                exportString += localizedStringSet.GetContent(langCode) + LocalizationManager.CSV_DELIMITER;
            }
            
            stringBuilder.AppendLine(exportString);
        }

        File.WriteAllText(EXPORT_PATH + "localization.csv", stringBuilder.ToString());
    }
}
