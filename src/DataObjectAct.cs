/*
 * Maps an Act element: ID, Code, IsComplete and UnlockStatus are attributes, and chapters are
 * nested Chapter items.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
    [XmlRootAttribute("Act")]
    public class DataObjectAct : DataObject{
        [XmlAttribute("ID")]
        public int id;
        [XmlAttribute("Code")]
        public string code;
        [XmlAttribute("IsComplete")]
        public bool isComplete;
        [XmlAttribute("UnlockStatus")]
        public UnlockStatus UnlockStatus;

        /// <summary>
        /// The list starts empty, so it stays empty rather than null when no Chapters element is
        /// read.
        /// </summary>
        [XmlArray("Chapters"),XmlArrayItem("Chapter",typeof(DataObjectChapter))]
            public List<DataObjectChapter> chapters = new List<DataObjectChapter>();
    }
