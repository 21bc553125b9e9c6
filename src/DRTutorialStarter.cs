using UnityEngine;

/// <summary>Base of a screen's tutorial starter.</summary>
public class DRTutorialStarter : MonoBehaviour { }

/// <summary>Base of the quest list managers.</summary>
public class DRQuestDataListManagerBase : MonoBehaviour { }
