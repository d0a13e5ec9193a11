using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Output Jack configuration, used for telling where the Output
/// Jacks are to be placed on screen
/// </summary>
[XmlRoot("OutputJackConfig")]
public class DataObjectOutputJackConfig : DataObject
{
    /// <summary>
    /// Jack list starts empty rather than null.
    /// </summary>
    [XmlArray("OutputJacks")]
    [XmlArrayItem("Jack", typeof(DataObjectJack))]
    public List<DataObjectJack> outputJacks = new List<DataObjectJack>();
}
