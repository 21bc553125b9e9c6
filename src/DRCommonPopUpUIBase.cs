using UnityEngine;

/// <summary>
/// Base of the common popups: the close callback, the button, back-key and priority kinds, and the
/// settings every popup is opened with.
/// </summary>
public class DRCommonPopUpUIBase : MonoBehaviour
{
	public delegate void OnCloseDelegateType();

	public enum EButtonNumber { One, Two }
	public enum EBackKeyButtonType { None, Button1, Button2 }
	public enum EPriorityLevel { Game, Communication, System }
	public enum EButtonType { Button1, Button2 }

	/// <summary>
	/// Settings shared by every popup; Popup is the object shown for them while they are open.
	/// </summary>
	public class Settings
	{
		public EPriorityLevel PriorityLevel = EPriorityLevel.Game;
		public OnCloseDelegateType OnCloseDelegate;
		public GameObject Popup;
	}
}

/// <summary>
/// A popup made from a prefab of the scene; only its settings are used.
/// </summary>
public class DRPopUpOriginalBox
{
	public class Settings : DRCommonPopUpUIBase.Settings
	{
		public UIPanel Panel;
		public bool CenterPanel = true;
		public Vector2 Location;
	}
}
