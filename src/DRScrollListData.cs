using System;
using UnityEngine;

/// <summary>
/// A scroll list whose rows are the children of WrapContent.
/// </summary>
public class DRScrollListData : MonoBehaviour
{
	public enum ListType { Vertical, Horizontal }

	public UIWrapContent WrapContent;
	public UIScrollView ListScrollView;
	public UIWidget DammyElementWidget;

	public bool IsDragNotification { get; private set; }

	public void AddDragNotification() { IsDragNotification = true; }

	public void RemoveDragNotification() { IsDragNotification = false; }

	/// <summary>Sizes the list for count rows and shows the first count rows (real index 0, -1, -2…).</summary>
	public void RefreshList(ListType type, int count, Action<GameObject, int, int> onVisible, bool flag)
	{
		DammyElementWidget.height = count * WrapContent.itemSize;
		Transform content = WrapContent.transform;
		for (int i = 0; i < count && i < content.childCount; i++)
		{
			onVisible(content.GetChild(i).gameObject, i, -i);
		}
	}
}
