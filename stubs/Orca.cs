// Stand-in for the hint-page service: it knows the pages the host gives it and records the ones shown.
using System.Collections.Generic;

public static class Orca
{
	private static readonly HashSet<string> pages = new HashSet<string>();
	public static readonly List<string> ShownPages = new List<string>();

	public static void Reset() { pages.Clear(); ShownPages.Clear(); }

	public static void AddPage(string hash) { pages.Add(hash); }

	public static bool IsRecommendPage(string hash) { return pages.Contains(hash); }

	public static void ShowRecommendPage(string hash) { ShownPages.Add(hash); }
}
