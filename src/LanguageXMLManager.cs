/*
 * Reads the game's text table from an XML file bundled under Resources/XML into a list of rows,
 * one per string ID with a column per language code. Load deserializes the whole file with
 * XmlSerializer and returns the filled object, or null when the asset is missing.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Each row maps one StringItem element, and an attribute absent from the XML leaves its field
/// null.
/// </summary>
public class LanguageXMLColumns
{
    // The type of the column must be the same in all the xml file
    [XmlAttribute("StringID")]
    public string StringID;
    [XmlAttribute("EN")]    //english
    public string EN;
    [XmlAttribute("FR")]    //french
    public string FR;
    [XmlAttribute("ES")]    //spanish
    public string ES;
    [XmlAttribute("DE")]    //german
    public string DE;
    [XmlAttribute("IT")]    //italian
    public string IT;
    [XmlAttribute("RU")]    //russian
    public string RU;
    [XmlAttribute("JA")]    //japanese
    public string JA;
    [XmlAttribute("KO")]    //korean
    public string KO;
    [XmlAttribute("ZH")]    //chinese
    public string ZH;
    [XmlAttribute("SV")]    //swedish
    public string SV;
    [XmlAttribute("TH")]    //thai
    public string TH;
    [XmlAttribute("PL")]    //polish
    public string PL;
    [XmlAttribute("PT")]    //portuguese
    public string PT;
    [XmlAttribute("AR")]    //arabic
    public string AR;
}

//root attribute tells what type contains the data of the XML
[XmlRoot("Languages")]
public class LanguageXMLManager : ScriptableObject
{
    /// <summary>
    /// XmlSerializer only handles public members, so Load never fills these private fields.
    /// </summary>
    private TextAsset xmlDefinition;
    private string fileName;

    [XmlArray("SavedTexts")]
    [XmlArrayItem("StringItem")]
    public List<LanguageXMLColumns> SavedItems = new List<LanguageXMLColumns>();

    public static LanguageXMLManager Load (string xmlName)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(LanguageXMLManager));

        //load xml from Resources
        TextAsset textAsset = Resources.Load<TextAsset>("XML/" + xmlName);
        if (textAsset)
        {
            StringReader reader = new StringReader(textAsset.text);
            LanguageXMLManager resorce = serializer.Deserialize(reader) as LanguageXMLManager;
            reader.Dispose();
            return resorce;
        }
        else
        {
            Debug.Log("ERROR!!! " + xmlName + " was not found in Resources/XML");
            // Callers get null here and must check it before reading SavedItems.
            return null;
        }
    }
}
