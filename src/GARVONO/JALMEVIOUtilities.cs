using System.Globalization;
using System.Linq;
using UnityEngine;

namespace GARVONO
{
	public static class JALMEVIOUtilities
	{
		/// <summary>
		/// The saved "lang" when set, else the device language as "th", "jp", "en" or its two-letter code.
		/// </summary>
		public static string GetLocaleLanguages()
		{
			if (PlayerPrefs.GetString("lang") != string.Empty)
			{
				return PlayerPrefs.GetString("lang");
			}
			switch (Application.systemLanguage)
			{
				case SystemLanguage.Thai: return "th";
				case SystemLanguage.Japanese: return "jp";
				case SystemLanguage.English: return "en";
			}
			string name = Application.systemLanguage.ToString();
			CultureInfo culture = CultureInfo.GetCultures(CultureTypes.NeutralCultures).FirstOrDefault(c => c.EnglishName == name);
			return culture != null ? culture.TwoLetterISOLanguageName : name.Substring(0, 2).ToLower();
		}
	}
}
