using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Slides a scene's UI in when it starts and out when it ends. There is no animation here: each UI goes
/// straight to its end position.
/// </summary>
public class DRUIMoveSceneStart : MonoBehaviour
{
	private class MoveUI
	{
		public GameObject Obj; public Vector3 From, To; public GameObject Target; public string Message; public float PosY;
	}

	private List<MoveUI> moveUIList = new List<MoveUI>();
	private bool isMovedIn;

	public int MoveFinishedUICount { get; private set; }

	public void InitializeMoveUI()
	{
		moveUIList = new List<MoveUI>();
		MoveFinishedUICount = 0;
		isMovedIn = false;
	}

	public void AddMoveUI(GameObject obj, bool flag, Vector3 from, Vector3 to, GameObject target, string message, float posY)
	{
		moveUIList.Add(new MoveUI { Obj = obj, From = from, To = to, Target = target, Message = message, PosY = posY });
	}

	public void AddMoveUI(GameObject obj, bool flag, Vector3 from, Vector3 to, float posY)
	{
		AddMoveUI(obj, flag, from, to, null, null, posY);
	}

	/// <summary>Puts each UI at its end position and sends its message to its target.</summary>
	public void StartMoveUI()
	{
		isMovedIn = true;
		foreach (MoveUI move in moveUIList)
		{
			move.Obj.transform.localPosition = move.To;
			if (move.Target != null && move.Message != null)
			{
				move.Target.SendMessage(move.Message);
			}
		}
	}

	public void StartTempMoveUIDataMove(string s)
	{
		StartMoveUI();
	}

	/// <summary>Orders the UIs from the top of the screen down.</summary>
	public void SortingAdditionalUIDataHeight()
	{
		moveUIList = moveUIList.OrderByDescending(m => m.PosY).ToList();
	}

	/// <summary>A UI that a list shows again after the move in is put back at its end position.</summary>
	public void RefreshAdditionalUIDataPosition(GameObject obj)
	{
		if (!isMovedIn) return;
		foreach (MoveUI move in moveUIList.Where(m => m.Target == obj))
		{
			move.Obj.transform.localPosition = move.To;
		}
	}

	/// <summary>Moves every UI back out.</summary>
	public void FinishScene()
	{
		isMovedIn = false;
		foreach (MoveUI move in moveUIList)
		{
			move.Obj.transform.localPosition = move.From;
		}
		MoveFinishedUICount = moveUIList.Count;
	}

	public int GetMoveUIListNum()
	{
		return moveUIList.Count;
	}
}
