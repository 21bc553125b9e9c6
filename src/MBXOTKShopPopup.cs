/*
 * Offers two routes for buying: a one-time key through the platform API, or the Play Store. The
 * key request sends user, session, game and language values taken from the "GARVONO" object's
 * data. It shows a wait popup and sends the reply to OnRequestOTKCallback. Each failure passes a
 * dictionary holding an empty "error" entry to RequestOTKCallback and closes the window. Success
 * builds a web URL carrying the key and opens it.
 */
using System;
using System.Collections.Generic;
using GARVONO;
using UnityEngine;

public class MBXOTKShopPopup : DRPopUpWindowBase
{
	public bool IsDataSend { get; protected set; }
	public bool IsSupportOpen { get; protected set; }
	
    private void Update()
    {
        if (this.IsPushingAndroidBackButton())
        {
            this.OnCloseButtonClick();
        }
    }
	
	public Action Cancel;
	public Action<Dictionary<string, object>> RequestOTKCallback;
	
	private void OnCloseButtonClick()
	{
		// Because close clears the callback, every path invokes RequestOTKCallback before closing;
		// invoking it afterwards would throw on a null delegate.
		RequestOTKCallback = null;
		this.ClosePopUpWindow();
	}
	
	public void OnClickAISOTK()
	{
		DRCommunicationPopUpUtility.Inst.CreateCommunicationWaitPopUp(Localization.Get("Communication_Wait_Title"));
		
		string reqURL = EvraNexAPIClient.USING_PLATFORM_URL + "/api/account/reqOTK";
		JALMEVIODataObject sdkDB = GameObject.Find("GARVONO").GetComponent<JALMEVIODataObject>();
		
		WWWForm webForm = new WWWForm();
		webForm.AddField("user_id", sdkDB.JALMEVIOUserID);
		webForm.AddField("session_key", sdkDB.JALMEVIOSessionKey);
		webForm.AddField("game_id", sdkDB.JALMEVIOGameID);
		webForm.AddField("lang", sdkDB.JALMEVIOLang);
		
		// The connection component must sit on this same object; its reply arrives in
		// OnRequestOTKCallback.
		base.GetComponent<JALMEVIOConnection>().Connection(reqURL, webForm, OnRequestOTKCallback);
	}
	
	public void OnRequestOTKCallback(string message)
    {
        // Any reply containing "error" anywhere, even inside a value, counts as failure before
        // parsing.
        if (message.Contains("error"))
        {
            Dictionary<string, object> error = new Dictionary<string, object>();
            error.Add("error", string.Empty);
            this.RequestOTKCallback(error);
            this.OnCloseButtonClick();
            return;
        }
        Dictionary<string, object> json = GARVONO.Json.Deserialize(message) as Dictionary<string, object>;
        if (json == null)
        {
            Dictionary<string, object> error = new Dictionary<string, object>();
            error.Add("error", string.Empty);
            this.RequestOTKCallback(error);
            this.OnCloseButtonClick();
            return;
        }
        if (json.ContainsKey("error"))
        {
            Dictionary<string, object> error = new Dictionary<string, object>();
            error.Add("error", string.Empty);
            this.RequestOTKCallback(error);
            this.OnCloseButtonClick();
			return;
        }

        // データ通信成功
        Dictionary<string, object> data = json["data"] as Dictionary<string, object>;
		// The key is read from the "ota" entry of the "data" object.
		string otk = data["ota"].ToString();
		
		// The query starts with "?" followed by "&otk=", giving a URL shaped like
		// base?&otk=K&callback_url=...&lang=...&redirect=giftbox&game_id=18.
		string url = JALMEVIODataObject.AIS_URL + "?";
		url += "&otk="+otk;
		url += "&callback_url="+"mbxfairyhero3948394";
		url += "&lang="+JALMEVIODataObject.CurrentLang;
		url += "&redirect="+"giftbox";
		url += "&game_id="+"18";
		
			// The wait popup opened by the request is closed before the browser opens.
			DRCommunicationPopUpUtility.Inst.OnNowPopUpClose(); 
			Application.OpenURL(url);
        
	}

	public void OnClickPlaystore()
	{
        var dict = new Dictionary<string, object>();
        dict.Add("playstore", string.Empty);
        // Play Store is signalled with an empty "playstore" entry before close clears the
        // callback.
        this.RequestOTKCallback(dict);
        this.OnCloseButtonClick();
	}

	public void OnCancel()
	{
		OnCloseButtonClick();
	}
}
