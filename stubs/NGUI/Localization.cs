// Stand-in for the NGUI localization table: reads Resources/Localization.csv (header KEY,en,th) beside the
// program. Get answers the current language's text, else the first language's, else the key.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

public static class Localization
{
	private static List<string> languages;
	private static Dictionary<string, string[]> table;

	/// <summary>
	/// Setting the language here only stores the name. NGUI's setter also loads that language and
	/// broadcasts OnLocalize, so labels that are already shown would update there but keep their
	/// text in this stub.
	/// </summary>
	public static string language { get; set; } = "en";

	public static string Get(string key)
	{
		Load();
		string[] row;
		if (!table.TryGetValue(key, out row)) return key;
		int column = languages.IndexOf(language);
		if (column >= 0 && column < row.Length && row[column] != string.Empty) return row[column];
		return row.Length > 0 && row[0] != string.Empty ? row[0] : key;
	}

	public static string Format(string key, params object[] parameters)
	{
		return string.Format(Get(key), parameters);
	}

	private static void Load()
	{
		if (table != null) return;
		// This stub reads the CSV from a Resources folder on disk beside the program, whereas NGUI
		// loads its Localization asset through Unity's Resources.
		string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.csv"));
		languages = Split(lines[0]).Skip(1).ToList();
		table = new Dictionary<string, string[]>();
		foreach (string line in lines.Skip(1).Where(l => l.Length > 0))
		{
			List<string> cells = Split(line);
			table[cells[0]] = cells.Skip(1).Select(c => c.Replace("\\n", "\n")).ToArray();
		}
	}

	/// <summary>CSV cells: quoted cells may hold commas and doubled quotes.</summary>
	private static List<string> Split(string line)
	{
		List<string> cells = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"') { cell.Append('"'); i++; }
			else if (c == '"') quoted = !quoted;
			else if (c == ',' && !quoted) { cells.Add(cell.ToString()); cell.Clear(); }
			else cell.Append(c);
		}
		cells.Add(cell.ToString());
		return cells;
	}
}
