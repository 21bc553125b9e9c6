/// <summary>Opens the gift box when the home scene starts.</summary>
public class DRPresentListManager
{
	public static bool IsForceOpenGiftBox;
}

/// <summary>What the battle result knows of the quest just played.</summary>
public class DRBattleResultManager
{
	/// <summary>Whether a friend request can be sent to the helper.</summary>
	public static bool JALMEVIOIsAvailableRequest { get; set; }
	public static DRData.EQuestType JALMEVIOTempQuest { get; set; }
}

/// <summary>The game's web server.</summary>
public class WWWTemplete
{
	public static string url = "https://game.example/";
}
