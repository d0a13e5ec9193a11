/*
 * Holds one localized text entry, keyed by language code, that is read from and written back to
 * XML. The constructor consumes a <set> element from an XmlReader, GetContent looks up a language
 * with an English fallback, and ToXmlNode rebuilds the same <set> shape for saving.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.Serialization;

// Serialized through XML
[System.Serializable]
public class LocalizedStringSet
{
    public const string ElementName = "set";
    private const string FallbackLangCode = "en";

    public string ID;
    public string FileName;
    public string Remarks;
    public Dictionary<string, string> LocalizedStrings = new Dictionary<string, string>();

    /// <summary>
    /// Expects the reader to be on a &lt;set&gt; start element. It reads forward until the matching
    /// &lt;/set&gt; end tag, so on return the reader sits on that end tag.
    /// </summary>
    public LocalizedStringSet(XmlReader reader, string langCode)
    {
        ID = reader.GetAttribute("id");
        Remarks = reader.GetAttribute("remarks");

        // Go through <set> attributs and contents
        while (reader.Read())
        {
            // Read <string>
            if (reader.NodeType == XmlNodeType.Element &&
                reader.Name == "string")
            {
                string localeID = reader.GetAttribute("lang");
                string content = reader.ReadElementContentAsString();

                // If a lang attribute repeats, the first text is kept and the later one is only
                // logged.
                if (!LocalizedStrings.ContainsKey(localeID))
                {
                    LocalizedStrings.Add(localeID, content);
                }
                else
                {
                    Debug.LogError("Duplicate lang '" + localeID + "' for string '" + ID + "'");
                }
            }
            // End of <set>
            else if (reader.NodeType == XmlNodeType.EndElement &&
                reader.Name == ElementName)
            {
                break;
            }
        }
    }

    public string GetContent(string langCode, Dictionary<string, string> dynamicContent = null)
    {
        // Get correct translation from the lang's dictionnary
        string result;
        // The lookup order is the requested lang, then "en", then a message naming the ID and
        // lang. For example, a set holding only "en" asked for "fr" logs a warning and returns the
        // English text.
        if (!LocalizedStrings.TryGetValue(langCode, out result))
        {
            Debug.LogWarning("No localized string '" + ID + "' for lang '" + langCode + "'");

            // Try English
            if (!LocalizedStrings.TryGetValue(FallbackLangCode, out result))
            {
                result = "No localized string '" + ID + "' for lang '" + langCode + "'";
            }
        }

        return result;
    }

    public XmlNode ToXmlNode(XmlDocument xmlDoc)
    {
        XmlNode setNode = xmlDoc.CreateElement(ElementName);

        // Attributes
        //    ID
        var idAttrib = xmlDoc.CreateAttribute("id");
        idAttrib.Value = ID;
        setNode.Attributes.Append(idAttrib);
        //    Remarks
        if (!string.IsNullOrEmpty(Remarks))
        {
            var remarksAttrib = xmlDoc.CreateAttribute("remarks");
            remarksAttrib.Value = Remarks;
            setNode.Attributes.Append(remarksAttrib);
        }

        // Create localized strings
        setNode.AppendChild(xmlDoc.CreateWhitespace("\n"));

        foreach (var locString in LocalizedStrings)
        {
            setNode.AppendChild(xmlDoc.CreateWhitespace("\t\t"));
            XmlNode stringNode = xmlDoc.CreateElement("string");

            // Create lang attribute
            var langAttrib = xmlDoc.CreateAttribute("lang");
            langAttrib.Value = locString.Key;
            stringNode.Attributes.Append(langAttrib);
            // Write localized text
            stringNode.InnerText = locString.Value;

            setNode.AppendChild(stringNode);
            setNode.AppendChild(xmlDoc.CreateWhitespace("\n"));
        }

        return setNode;
    }
}
