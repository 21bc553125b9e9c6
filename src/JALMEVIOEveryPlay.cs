using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Wraps Everyplay recording, sharing and playback, and sends uploaded video IDs to the game
/// server.
/// </summary>
public class JALMEVIOEveryPlay : MonoBehaviour
{
	public string Quest_ID = "100201";
	public static string QuestID = string.Empty;
	public static string QuestName = string.Empty;
	public static bool CanRecord;
	bool isShared;

	/// <summary>
	/// Event handlers are attached once per object.
	/// </summary>
	void Awake()
	{
		Everyplay.RecordingStarted += StartRecording;
		Everyplay.RecordingStopped += StopRecording;
		Everyplay.ReadyForRecording += ReadyForRecording;
		Everyplay.UploadDidComplete += UploadCallback;
	}
	
	private void OnDestroy()
	{
		// Unsubscribe to events
		Everyplay.RecordingStarted -= StartRecording;
		Everyplay.RecordingStopped -= StopRecording;
		Everyplay.ReadyForRecording -= ReadyForRecording;
		Everyplay.UploadDidComplete -= UploadCallback;
	}
	
	public void StartRecording()
	{
		Everyplay.StartRecording();
		// A new recording resets the share flag so its metadata is sent again.
		isShared = false;
	}
	
	public void StopRecording()
	{
		Everyplay.StopRecording();
	}
	
	// Callback invoked when Everyplay determines that there's either enough or not enough memory to perform video recording.
	private void ReadyForRecording(bool enabled)
	{
	}
	
	public void ShareVideo()
	{
		
			// Quest metadata is attached only on the first share of each recording.
			if (!isShared)
			{
				
				Everyplay.SetMetadata(new Dictionary<string, object>() {
					{"quest_id", QuestID},
					{"quest_name", QuestName}
				});
				
				Everyplay.PlayLastRecording();
				isShared = true;
			}
			else
			{
				Everyplay.PlayLastRecording();
			}
	}
	
	/// <summary>
	/// play current quest's video
	/// </summary>
	public void PlayCurrentVideo()
	{
        // The wait popup stays up until the response, whether it succeeds or fails.
        string url = WWWTemplete.url + "jalmevio_everyplay/quest_video?quest_id=" + QuestID;
		DRCommunicationPopUpUtility.Inst.CreateCommunicationWaitPopUp(Localization.Get("Communication_Wait_Title"));
		StartCoroutine(connectionRequest(url));
	}
	
	/// <summary>
	/// callback when the video upload to everyplay
	/// </summary>
	/// <param name="videoID">Video ID.</param>
	public void UploadCallback(int videoID)
	{
		string url = WWWTemplete.url + "jalmevio_everyplay/create";
		WWWForm form = new WWWForm();
		form.AddField("quest_id", QuestID);
		form.AddField("video_id", videoID);
		// Needs an GARVONO object with JALMEVIODataObject in the scene, or this throws.
		form.AddField("user_id", GameObject.Find("GARVONO").GetComponent<GARVONO.JALMEVIODataObject>().JALMEVIOUserID);
		StartCoroutine(connectionCreate(url, form));
	}
	
	/// <summary>
	/// save video infomation to db
	/// </summary>
	/// <returns>The request.</returns>
	/// <param name="url">URL.</param>
	/// <param name="form">Form.</param>
	private IEnumerator connectionCreate(string url, WWWForm form)
	{
		WWW www = new WWW(url, form);
			
		yield return www;
	}
	
	/// <summary>
	/// request the current quest's video and play it
	/// </summary>
	/// <returns>The request.</returns>
	/// <param name="url">URL.</param>
	private IEnumerator connectionRequest(string url)
	{
		WWW www = new WWW(url);
		
		yield return www;
		
		if (www.error == null)
		{
			DRCommunicationPopUpUtility.Inst.OnNowPopUpClose();
			Dictionary<string, object> json = GARVONO.Json.Deserialize(www.text) as Dictionary<string, object>;
			if (json != null && json.ContainsKey("result"))
			{
				Dictionary<string, object> result = json["result"] as Dictionary<string, object>;
				if (result != null && result.ContainsKey("video_id"))
				{
					string videoID = result["video_id"].ToString();
					// Plays the server-listed video; a missing result or video_id falls back to
					// the Everyplay home screen.
					Everyplay.PlayVideoWithURL("https://api.everyplay.com/videos/" + videoID);
					yield break;
				}
			}
			Everyplay.Show();
		}
		else
		{
			DRCommunicationPopUpUtility.Inst.OnNowPopUpClose();
			Everyplay.Show();
		}
	}
	
	/// <summary>
	/// open everyplay 
	/// </summary>
	public void OpenEveryplay()
	{
        Everyplay.Show();
	}
	
	private void EditVideo()
	{
		Everyplay.PlayLastRecording();
	}
}
