/*
 * Quest master data comes in three nested levels, category to group to quest, and each level has a
 * start-inclusive, end-exclusive open period. Each level checks only its own period, so finding a
 * quest that is playable now takes testing the category, the group and the quest in turn. Groups
 * pick their running event by time, and sortie condition sets check a lineup of player units
 * against required base IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRData
{
	public class DRDataQuestCategory
	{
		public long ID { get; set; }
		public List<DRDataQuestGroup> QuestGroupList { get; set; } = new List<DRDataQuestGroup>();
		/// <summary>
		/// The default period, MinValue to MaxValue, leaves an object open at every time except
		/// exactly DateTime.MaxValue, because the end is exclusive.
		/// </summary>
		public DateTime DateStart { get; set; } = DateTime.MinValue;
		public DateTime DateEnd { get; set; } = DateTime.MaxValue;

		public bool IsAvailable(DateTime time) { return DateStart <= time && time < DateEnd; }
	}

	public class DRDataQuestGroup
	{
		public long ID { get; set; }
		public EQuestType Type { get; set; }
		public List<DRDataQuest> QuestList { get; set; } = new List<DRDataQuest>();
		public List<DRDataQuestEvent> EventList { get; set; } = new List<DRDataQuestEvent>();
		public bool IsImpossibleRec { get; set; }
		public bool IsTimeAttack { get; set; }
		/// <summary>The hash of the group's hint page.</summary>
		public string HintPageHash { get; set; } = string.Empty;
		public DateTime DateStart { get; set; } = DateTime.MinValue;
		public DateTime DateEnd { get; set; } = DateTime.MaxValue;

		public bool IsAvailable(DateTime time) { return DateStart <= time && time < DateEnd; }
		public bool IsTimeAttackQuest() { return IsTimeAttack; }

		/// <summary>The event running at the time, or null.</summary>
		public DRDataQuestEvent GetActiveEvent(DateTime time)
		{
			// When event periods overlap, the first event in EventList wins, and none running
			// gives null; an event ending at 12:00 is no longer running at 12:00.
			return EventList.FirstOrDefault(e => e.DateStart <= time && time < e.DateEnd);
		}
	}

	public class DRDataQuest
	{
		public long ID { get; set; }
		public string Name { get; set; } = string.Empty;
		public DRDataQuestGroup QuestGroup { get; set; }
		public DRDataSortieConditionSet SortieConditionSet { get; set; }
		public bool IsEntriedRanking { get; set; }
		public EReviewType ReviewType { get; set; }
		public int StaminaRequired { get; set; }
		public EQuestDailyStatus DailyStatus { get; set; }
		public DateTime DateStart { get; set; } = DateTime.MinValue;
		public DateTime DateEnd { get; set; } = DateTime.MaxValue;

		/// <summary>Whether the quest's open period holds the time.</summary>
		public bool IsAvailable(DateTime time) { return DateStart <= time && time < DateEnd; }
	}

	/// <summary>Units that a lineup must hold to sortie.</summary>
	public class DRDataSortieConditionSet
	{
		public List<long> RequiredUnitBaseIDList { get; set; } = new List<long>();

		public bool IsMetCondition(List<DRDataPlayerUnitInstance> units)
		{
			// Each required base ID must match at least one non-null unit, and one unit can
			// satisfy a repeated ID; an empty requirement list is met by any lineup, even an empty
			// one.
			return RequiredUnitBaseIDList.All(id => units.Any(u => u != null && u.UnitBase.ID == id));
		}
	}

	public class DRDataQuestEvent
	{
		public EQuestEventType Type { get; set; }
		public float Factor { get; set; }
		public DateTime DateStart { get; set; } = DateTime.MinValue;
		public DateTime DateEnd { get; set; } = DateTime.MaxValue;
	}

	public class DRDataTalkTimeline
	{
		public string Text { get; set; } = string.Empty;
	}

	public class DRDataUnitBase
	{
		public long ID { get; set; }
	}

	public class DRDataPlayerUnitInstance
	{
		public long ID { get; set; }
		public int Cost { get; set; }
		public int TotalCost { get; set; }
		public DRDataUnitBase UnitBase { get; set; } = new DRDataUnitBase();
	}
}
