using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a talk: one timeline entry a frame, then it has ended.
/// </summary>
public class DRTalkSystemController : MonoBehaviour
{
	public UILabel TextLabel;

	public List<DRData.DRDataTalkTimeline> TalkTimeLineList { get; private set; } = new List<DRData.DRDataTalkTimeline>();
	public bool IsEnd { get; private set; }
	private int index;

	public void Initialize(List<DRData.DRDataTalkTimeline> list)
	{
		TalkTimeLineList = list;
		index = 0;
		IsEnd = list.Count == 0;
	}

	private void Update()
	{
		if (IsEnd) return;
		if (TextLabel != null) TextLabel.text = TalkTimeLineList[index].Text;
		index++;
		IsEnd = index >= TalkTimeLineList.Count;
	}
}
