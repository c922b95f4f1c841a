using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class StringTableTests
{
	const string Xml = "<tables><table name=\"menu\"><item name=\"play\" value=\"Play\"/></table></tables>";

	// The table object as a scene holds it: xmlAsset is wired before the object wakes, so Awake's
	// Init loads it.
	static void LoadTable()
	{
		EngineHost.Reset();
		EngineHost.prefsPath = Path.Combine(Directory.CreateTempSubdirectory().FullName, "prefs");

		GameObject go = new GameObject("StringTables");
		go.SetActive(false);
		go.AddComponent<StringTableManager>().xmlAsset = new TextAsset(Xml);
		go.SetActive(true);
	}

	[Fact]
	public void ValueReadsBackByTableAndName()
	{
		LoadTable();
		Assert.Equal("Play", StringTableManager.GetValue("menu", "play"));
	}

	[Fact]
	public void MissingNameThrowsKeyNotFound()
	{
		LoadTable();
		Assert.Throws<KeyNotFoundException>(() => StringTableManager.GetValue("menu", "quit"));
	}
}
