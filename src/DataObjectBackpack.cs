using System.Collections.Generic;
using System.Xml.Serialization;

//for saving module rack within the backpack
    [System.Serializable]
    [XmlRootAttribute("Backpack")]
    public class DataObjectBackpack : DataObject{
        //==For persistence of Backpack visibility upon scene load
        [XmlAttribute("DontShowBackpack")]
        public bool dontShowBackpack;
        //== end
        [XmlArray("ModuleRack"), XmlArrayItem("Socket", typeof(DataObjectSocketModule))]
            public List<DataObjectSocketModule> sockets = new List<DataObjectSocketModule>();
    }
