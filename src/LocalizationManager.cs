using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Texts by key, read once from the key=value text asset Resources/Localization.
/// </summary>
public class LocalizationManager {

	private const string Asset_Path = "Localization";

	private static LocalizationManager _mgr;

	private Dictionary<string, string> values = new Dictionary<string, string>();

	public static LocalizationManager mgr{
		get{
			if(_mgr == null){
				_mgr = new LocalizationManager();
				_mgr.load();
			}
			return _mgr;
		}
	}

	private void load(){
		TextAsset t = (TextAsset)Resources.Load (Asset_Path, typeof(TextAsset));
		foreach (string line in t.text.Split('\n')) {
			int i = line.IndexOf('=');
			if (i > 0) {
				values[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
			}
		}
	}

	/// <summary>
	/// The text of a key; a key without a text gives the key itself.
	/// </summary>
	public string GetValue(string key){
		string v;
		return values.TryGetValue (key, out v) ? v : key;
	}
}
