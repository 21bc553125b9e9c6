/*
 * The values sit in static members, so they last for the whole process and are shared by every
 * scene that uses them. Nothing here clears them except the explicit reset methods. PartyData,
 * SupportSlot and HelperPlayerData are the instance shapes these statics point to.
 */
using System.Collections.Generic;
using DRData;

// What the game keeps between scenes: the scene history and the player's selections.
namespace DRTemporaryGameData
{
	public static class DRSceneNameHistory
	{
		public static string NowSceneName { get; set; } = string.Empty;
		public static string PrevSceneName { get; set; } = string.Empty;
	}

	public static class DRQuestSelectData
	{
		public static DRDataQuest SelectQuestData { get; set; }
		public static DRDataQuestCategory SelectQuestCategoryData { get; set; }
		public static string QuestFinishBackSceneName = string.Empty;
	}

	public class HelperPlayerData
	{
		public long ID { get; set; }
	}

	public static class DRHelperSelectData
	{
		public static DRDataPlayerUnitInstance SelectPlayerUnitData { get; set; }
		public static HelperPlayerData SelectPlayerData { get; set; }
		/// <summary>The scene the helper selection goes back to.</summary>
		public static string PrevSceneName { get; private set; } = string.Empty;
		public static bool IsPrevSceneQuestSelect { get; private set; }

		public static void UpdatePrevSceneName(string sceneName, bool isQuestSelect)
		{
			PrevSceneName = sceneName;
			IsPrevSceneQuestSelect = isQuestSelect;
		}
	}

	public class SupportSlotDBData
	{
		public DRDataPlayerUnitInstance PlayerUnit { get; set; }
	}

	public class SupportSlot
	{
		public bool IsReleased { get; set; }
		public SupportSlotDBData DBData { get; set; } = new SupportSlotDBData();
	}

	public class PartyData
	{
		public long ID { get; set; }
		public List<DRDataPlayerUnitInstance> PlayerUnitList { get; set; } = new List<DRDataPlayerUnitInstance>();
		public List<List<SupportSlot>> SupportSlots { get; set; } = new List<List<SupportSlot>>();
	}

	public static class SelectPartyUnitData
	{
		public static PartyData FocusPartyData { get; set; }

		public static void ResetPartyUnitData()
		{
			// Only the focus reference is cleared; the PartyData it pointed to is left unchanged
			// for any other holder.
			FocusPartyData = null;
		}
	}

	public class BattleStatusData
	{
		public enum CapturingType { NoCapturing, VideoCapturing, VideoCapturingUseMic }

		/// <summary>
		/// A static field on a class whose instances hold nothing, so it acts as one global setting
		/// that starts as NoCapturing.
		/// </summary>
		public static CapturingType VideoCapturingType;
	}

	public class PreviousScrollData
	{
		public enum ScrollType { UnitDetail, QuestSelect, Mission }

		/// <summary>Scroll positions kept to restore a list when the player comes back to it.</summary>
		public static readonly Dictionary<ScrollType, float> ScrollPositions = new Dictionary<ScrollType, float>();

		public static void ResetPreviousScrollData(ScrollType type)
		{
			// Removing a type that has no saved position does nothing, since Dictionary.Remove
			// then just returns false.
			ScrollPositions.Remove(type);
		}
	}

	public static class SupportData
	{
		public static string PreviousSceneName = string.Empty;
	}
}
