// Stand-in for the localization package (Language, LanguageCode): texts by key from the tables the game ships,
// one file a language, Languages/<code>.txt beside the program, "key<TAB>text" a line ("\n" in a text is a new line).
using System;
using System.Collections.Generic;
using System.IO;

public enum LanguageCode { EN, FR, IT, DE, ES }

public static class Language
{
	static Dictionary<string, string> table;
	static Dictionary<string, string> english;

	public static void SwitchLanguage(LanguageCode code)
	{
		english = english ?? Read(LanguageCode.EN);
		table = Read(code);
	}

	public static string Get(string key)
	{
		if (table == null)
			SwitchLanguage(LanguageCode.EN);
		string text;
		if (table.TryGetValue(key, out text) || english.TryGetValue(key, out text))
			return text;
		return key;
	}

	static Dictionary<string, string> Read(LanguageCode code)
	{
		var texts = new Dictionary<string, string>();
		string path = Path.Combine(AppContext.BaseDirectory, "Languages", code + ".txt");
		if (!File.Exists(path))
			return texts;
		foreach (string line in File.ReadAllLines(path))
		{
			int tab = line.IndexOf('\t');
			if (tab > 0)
				texts[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
		}
		return texts;
	}
}
