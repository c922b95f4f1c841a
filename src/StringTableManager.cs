/*
 * Singleton that loads named string tables from an XML text asset into a static dictionary keyed
 * by table name, then item name. Each element under the root becomes a table named by its name
 * attribute, and each element under a table adds its name and value attributes as an entry. Init
 * creates the dictionary, loads it and keeps the object across scene loads, and GetValue calls
 * Init through the singleton accessor when nothing is loaded yet.
 */
using System.Collections.Generic;
using MiniXML;
using UnityEngine;

public class StringTableManager : SingeltonBehaviour<StringTableManager>
{

	//--------------------------------------------------------------
	public TextAsset xmlAsset;
	//--------------------------------------------------------------
	public const string AttributeNameString = "name";
	//--------------------------------------------------------------
	public const string AttributeValueString = "value";
	//--------------------------------------------------------------
	public static Dictionary <string, Dictionary<string,string>> tables;
	//--------------------------------------------------------------
	public static bool loaded = false;

    //Boot for singleton
    public override void Init()
    {
        // A new dictionary on every Init means a repeat call reloads from scratch instead of
        // adding to existing tables.
        tables = new Dictionary<string, Dictionary<string, string>> ();
        Load();

        DontDestroyOnLoad(this.gameObject);
    }

	void Load () 
	{
        MiniXML.XMLElement xmlRoot = MiniXML.XML.Parse(xmlAsset.text);

		foreach(XMLNode xmlTable in xmlRoot.Children)
		{
			// Text and other non-element nodes between tables are skipped.
			if(xmlTable.type != MiniXML.XMLNodeType.Element)
				continue;

			Dictionary<string, string> table = new Dictionary<string, string>();
			// A repeated table name makes Dictionary.Add throw an ArgumentException.
			tables.Add(xmlTable.Attributes[AttributeNameString], table);

			foreach(XMLNode item in xmlTable.Children)
			{
				if(item.type != MiniXML.XMLNodeType.Element)
					continue;

				string itemName 	= item.Attributes[AttributeNameString];
				string itemValue	= item.Attributes[AttributeValueString];

				// A repeated item name within one table throws in the same way.
				table.Add (itemName, itemValue);
			}
		}

		loaded = true;
	}

    public static string GetValue(string table, string name)
    {
        //singleton reference
        if (!loaded)
            SingeltonBehaviour<StringTableManager>.instance.Init();
        // An unknown table or name throws KeyNotFoundException.
        return tables[table][name];
    }

    public static void SetValue(string table, string name, string value)
    {
        
    }
}
