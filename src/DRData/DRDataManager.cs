using System;
using System.Collections.Generic;
using System.Linq;

namespace DRData
{
	/// <summary>
	/// What the game server sent, by manager.
	/// </summary>
	public class DRDataManager
	{
		public static DRDataManager Instance { get; set; } = new DRDataManager();

		public DRDataQuestManager QuestManager { get; set; } = new DRDataQuestManager();
		public DRDataEconomyManager EconomyManager { get; set; } = new DRDataEconomyManager();
		public DRDataUnitManager UnitManager { get; set; } = new DRDataUnitManager();
		public DRDataTalkManager TalkManager { get; set; } = new DRDataTalkManager();
		public DRDataUserManager UserManager { get; set; } = new DRDataUserManager();
		public DRDataMiscManager MiscManager { get; set; } = new DRDataMiscManager();
	}

	public class DRDataQuestManager
	{
		public List<DRDataQuestCategory> MainQuestCategoryList { get; set; } = new List<DRDataQuestCategory>();
		public List<DRDataQuestGroup> SpecialQuestGroupList { get; set; } = new List<DRDataQuestGroup>();
		public DRDataPlayerQuest PlayerCurrentQuest { get; set; }

		/// <summary>The main quest categories open now, by server time.</summary>
		public List<DRDataQuestCategory> GetActiveMainQuestCategoryList()
		{
			return MainQuestCategoryList.Where(c => c.IsAvailable(DRServerTime.Time)).ToList();
		}

		/// <summary>The special quest groups open now, by server time.</summary>
		public List<DRDataQuestGroup> GetActiveSpecialQuestGroupList()
		{
			return SpecialQuestGroupList.Where(g => g.IsAvailable(DRServerTime.Time)).ToList();
		}
	}

	public class DRDataQuestRoute
	{
		public long ID { get; set; }
	}

	/// <summary>The quest the player has prepared.</summary>
	public class DRDataPlayerQuest
	{
		public DRDataQuestRoute Route { get; set; }
	}

	public class DRDataShopPaidCurrency
	{
		public Dictionary<EPlatformType, List<DRDataShopProduct>> ProductListDict { get; set; } = new Dictionary<EPlatformType, List<DRDataShopProduct>>();
	}

	public class DRDataEconomyManager
	{
		public DRDataShopPaidCurrency ShopPaidCurrency { get; set; } = new DRDataShopPaidCurrency();
		public Dictionary<EPlatformType, DRDataShopProduct> ProductExpansionUnitsDict { get; set; } = new Dictionary<EPlatformType, DRDataShopProduct>();
		public long MagicStones { get; set; }
		/// <summary>Products bought with magic stones, such as return stones.</summary>
		public List<DRDataShopProduct> ExchangeProductList { get; set; } = new List<DRDataShopProduct>();
		/// <summary>How many the player holds of each item, by item ID.</summary>
		public Dictionary<long, long> ItemCounts { get; set; } = new Dictionary<long, long>();
	}

	public class DRDataUnitManager
	{
		public int UnitCount { get; set; }
		public int UnitCountMyMax { get; set; }
		public int UnitCountServerMax { get; set; }
	}

	/// <summary>Talks by purpose and id, each with its managed id and timeline.</summary>
	public class DRDataTalkManager
	{
		private readonly Dictionary<Tuple<ETalkPurposeType, long>, Tuple<long, List<DRDataTalkTimeline>>> talks =
			new Dictionary<Tuple<ETalkPurposeType, long>, Tuple<long, List<DRDataTalkTimeline>>>();

		public void Add(ETalkPurposeType type, long id, long managedId, List<DRDataTalkTimeline> timeline)
		{
			talks[Tuple.Create(type, id)] = Tuple.Create(managedId, timeline);
		}

		public bool HasKey(ETalkPurposeType type, long id) { return talks.ContainsKey(Tuple.Create(type, id)); }
		public List<DRDataTalkTimeline> GetTalkTimelineData(ETalkPurposeType type, long id) { return talks[Tuple.Create(type, id)].Item2; }
		public long GetTalkManagedID(ETalkPurposeType type, long id) { return talks[Tuple.Create(type, id)].Item1; }
	}

	public class DRDataPlayer
	{
		public int PartyCostMax { get; set; }
		public int Stamina { get; set; }
		public int StaminaMax { get; set; }
		/// <summary>Seconds for one point of stamina to come back.</summary>
		public int StaminaRecoverySeconds { get; set; } = 300;
		/// <summary>The app version the player last reviewed in the store.</summary>
		public string ReviewVersion { get; set; } = string.Empty;
	}

	public class DRDataUserManager
	{
		public DRDataPlayer Player { get; set; } = new DRDataPlayer();
	}

	public class DRDataTutorial
	{
		public bool IsFinishedTutorial { get; set; }
	}

	public class DRDataMiscManager
	{
		public DRDataTutorial Tutorial { get; set; } = new DRDataTutorial();
	}
}
