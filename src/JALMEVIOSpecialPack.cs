/*
 * Keeps special-pack entries parsed from loosely typed dictionaries in a static map keyed by
 * product ID. Add builds one entry from an optional "specialPack_item" object, and Clear replaces
 * the whole map.
 */
using UnityEngine;
using System.Collections.Generic;

public class JALMEVIOSpecialPack
{	
	public int icon_number;
	public string url = string.Empty;
	public string product_id = string.Empty;
	public int background;
	public int redirect;

	/// <summary>
	/// Numbered None = 0, Home = 1, Present = 2.
	/// </summary>
	public enum ERedirect { None = 0, Home, Present }

	/// <summary>
	/// Static, so its entries are shared by all callers and persist until Clear.
	/// </summary>
	static public Dictionary<string,JALMEVIOSpecialPack> SpecialPackList = new Dictionary<string,JALMEVIOSpecialPack>();
	static public void Clear(){
		SpecialPackList = new Dictionary<string,JALMEVIOSpecialPack>();
	}
	
	/// <summary>
	/// Input without "specialPack_item" is ignored. Integer fields go through ToString and
	/// int.Parse, so both numbers and numeric strings are accepted, and non-numeric text throws
	/// FormatException.
	/// </summary>
	static public void Add(Dictionary<string,object> specialPackItem){
		if(specialPackItem.ContainsKey("specialPack_item")){
			Dictionary<string,object> tempP = specialPackItem["specialPack_item"] as Dictionary<string,object>;
			JALMEVIOSpecialPack specialPack = new JALMEVIOSpecialPack();
			if(tempP.ContainsKey("icon_number")){
				specialPack.icon_number = int.Parse(tempP["icon_number"].ToString());
			}
			if(tempP.ContainsKey("background")){
				specialPack.background = int.Parse(tempP["background"].ToString());
			}
			if(tempP.ContainsKey("url")){
				specialPack.url = tempP["url"].ToString();
			}else{
				specialPack.url = string.Empty;
			}
			if(tempP.ContainsKey("product_id")){
				specialPack.product_id = tempP["product_id"].ToString();
			}
			if(tempP.ContainsKey("redirect")){
				specialPack.redirect = int.Parse(tempP["redirect"].ToString());
			}
			// The key needs "product_id" even though the field above treats it as optional: a
			// missing key throws KeyNotFoundException, and a product ID already in the map throws
			// ArgumentException.
			SpecialPackList.Add(tempP["product_id"].ToString(),specialPack);
		}
	}
}
