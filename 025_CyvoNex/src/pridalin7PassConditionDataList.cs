/*
 * Gives pridalin7PassConditionData items a named list type that adds nothing to List.
 */
using System;
using System.Collections.Generic;
using System.Xml;                //XmlDocument
using System.IO;                 //MemoryStream
using System.Xml.Serialization;  //XmlSerializer

namespace CyvoNex
{
    /// <summary>
    /// Runtime formatters accept instances only if the item type is also serializable.
    /// </summary>
    [Serializable]
    public class pridalin7PassConditionDataList : List<PridalinGenCore.pridalin7PassConditionData>
    {
    }
}
