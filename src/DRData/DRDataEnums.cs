/*
 * Enums that classify quests, time conditions, platforms, talks, quest events and reviews; several
 * are property types of DRData classes.
 */
namespace DRData
{
	public enum ETimeConditionType { Period, Daily, Weekly }

	public enum EQuestType { Main, Special, Gate }

	public enum EQuestDailyStatus { NotCleared, Cleared }

	public enum EPlatformType { iOS, Android }

	public enum ETalkPurposeType { QuestRouteId }

	public enum EQuestEventType { None, Stamina }

	public enum EReviewType { None, BeforeBattle }
}
