// Stand-in for the Everyplay video recording service: recording state, metadata and the pages it opens are
// kept in memory; the host completes an upload with CompleteUpload.
using System;
using System.Collections.Generic;

public class Everyplay
{
	public static event Action RecordingStarted;
	public static event Action RecordingStopped;
	public static event Action<bool> ReadyForRecording;
	public static event Action<int> UploadDidComplete;

	private static bool supported = true;
	private static int lastVideoId = 1000;

	public static bool IsRecording { get; private set; }
	public static int MaxRecordingMinutesLength { get; private set; }
	public static Dictionary<string, object> Metadata { get; private set; }
	/// <summary>What was opened: "last-recording", a video URL, or "everyplay" for the service's own page.</summary>
	public static readonly List<string> Opened = new List<string>();

	public static void Reset()
	{
		RecordingStarted = null; RecordingStopped = null; ReadyForRecording = null; UploadDidComplete = null;
		supported = true; IsRecording = false; MaxRecordingMinutesLength = 0; Metadata = null; Opened.Clear();
	}

	/// <summary>The host's call: whether this device supports recording.</summary>
	public static void SetSupported(bool value) { supported = value; }

	public static bool IsSupported() { return supported; }

	public static void SetMaxRecordingMinutesLength(int minutes) { MaxRecordingMinutesLength = minutes; }

	public static void StartRecording()
	{
		if (IsRecording) return;
		IsRecording = true;
		if (RecordingStarted != null) RecordingStarted();
	}

	public static void StopRecording()
	{
		if (!IsRecording) return;
		IsRecording = false;
		if (RecordingStopped != null) RecordingStopped();
	}

	public static void SetMetadata(Dictionary<string, object> dict) { Metadata = dict; }

	public static void PlayLastRecording() { Opened.Add("last-recording"); }

	public static void PlayVideoWithURL(string url) { Opened.Add(url); }

	public static void Show() { Opened.Add("everyplay"); }

	/// <summary>The host's call: the player uploaded the last recording; answers its new video id.</summary>
	public static int CompleteUpload()
	{
		lastVideoId++;
		if (UploadDidComplete != null) UploadDidComplete(lastVideoId);
		return lastVideoId;
	}
}
