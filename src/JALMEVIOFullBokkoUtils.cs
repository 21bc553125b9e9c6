/*
 * Turns the device locale language into a supported code: "th" stays "th", while "jp" and "en"
 * both give "en". Any other value also gives "en" and saves "en" under the lang preference.
 */
using System;
using UnityEngine;


public class JALMEVIOFullBokkoUtils
{
  public JALMEVIOFullBokkoUtils()
  {
  }

  /// <summary>
  /// 端末の言語からmbx対応言語を返す
  /// </summary>
  /// <returns>The lang.</returns>
  public static string GetLang()
  {
    string osLang = GARVONO.JALMEVIOUtilities.GetLocaleLanguages();

    switch (osLang.ToLower())
    {
      case "th":
        return "th";
    
      case "jp":
        return "en";
        
      case "en":
        return "en";
        
      default:
        PlayerPrefs.SetString("lang", "en");
        PlayerPrefs.Save();
        return "en";
    }
  }
}
