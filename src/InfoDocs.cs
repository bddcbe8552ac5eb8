using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using System;
using System.IO;

public static class InfoDocs
{

	/// <summary>
	/// Gets the info document without a key
	/// </summary>
	/// <returns> The info document </returns>
	/// <param name="sheetName"> The name of the sheet to look up </param>
	public static InfoDoc GetInfoDoc (string sheetName)
	{
		var data = ParseJSONInfoDoc (sheetName);
		if (data == null) {
			return null;
		}
		return new InfoDoc (data);
	}

	/// <summary>
	/// Gets the keyed info document
	/// </summary>
	/// <returns> The keyed info document </returns>
	/// <param name="sheetName"> The name of the sheet to look up </param>
	/// <param name="keyColumnName"> The column that is designated as the primary key </param>
	public static KeyedInfoDoc GetKeyedInfoDoc (string sheetName, string keyColumnName)
	{
		var data = ParseJSONInfoDoc (sheetName);
		if (data == null) {
			return null;
		}
		// Only the first row is checked for the key column; an empty sheet passes and gives an
		// empty keyed document.
		if ((0 < data.Count) && (!data [0].ContainsKey (keyColumnName))) {
			Debug.LogError (keyColumnName + " column not found in " + sheetName + "!!!");
			return null;
		}
		return new KeyedInfoDoc (data, keyColumnName);
	}

	/// <summary>
	/// Parses JSON into a list of dictionaries
	/// </summary>
	/// <returns> The parsed JSON </returns>
	/// <param name="sheetName"> the name of the JSON to look up </param>
	private static List<Dictionary<string,object>> ParseJSONInfoDoc (string sheetName)
	{
		var text = LoadAsText (sheetName);
		// Empty text gives null, so callers get null rather than an empty document.
		if (!string.IsNullOrEmpty (text)) {
			var list = Json.Deserialize (text) as List<object>;
			var parsedData = new List<Dictionary<string, object>> ();
			foreach (object obj in list) {
				// Each top level entry must be a JSON object, otherwise this cast throws.
				var row = (Dictionary<string, object>)obj;
				parsedData.Add (row);
			}
			return parsedData;
		}
		return null;
	}

	/// <summary>
	/// Loads as the file as raw text
	/// </summary>
	/// <param name="sheetName"> The name of the file to look up </param>
	public static string LoadAsText (string sheetName)
	{
		var targetText = string.Empty;
		// A local file name is the MD5 of the sheet name plus .fadat under gamedata/; if it exists
		// it is decrypted and used in place of the bundled resource.
		var fileName = string.Format ("{0}{1}{2}.fadat", SaveModel.GetDocumentPath (), "gamedata/", GHEncryption.Md5Sum (sheetName));
		if (File.Exists (fileName)) {
			var fs = File.Open (fileName, FileMode.Open, FileAccess.Read);
			var sr = new StreamReader (fs);
			targetText = sr.ReadToEnd ();
			targetText = GHEncryption.SimpleDecrypt (targetText);
			sr.Close ();
			fs.Close ();
		} else {
			// Falls back to Resources/Documents/<sheetName>; if neither exists the result is an
			// empty string.
			var jsonFile = Resources.Load<TextAsset> ("Documents/" + sheetName);
			if (jsonFile != null) {
				targetText = jsonFile.text;
			}
		}
		return targetText;
	}

}
