/*
 * Drives the quest sortie confirmation screen from layout through to battle. The constructor seeds
 * one main quest needing 15 stamina, a party, a helper and a two-line talk, then wires the
 * DRQuestSortieBottomMenu references by hand. Start replays scene entry so the menu lays out its
 * buttons from the current prefs and hint pages. Sortie presses the sortie button, which runs the
 * party, slot, time attack, review and stamina checks before spending stamina and changing to
 * BattleScene a few frames later. SortieAgain restores the state that a finished sortie clears.
 */
using System.Collections.Generic;
using DRData;
using DRTemporaryGameData;
using UnityEngine;
using Xunit;

public class QuestSortieTests
{
	private readonly DRQuestSortieBottomMenu menu;
	private readonly DRQuestSortieTalkController talk;
	private readonly JALMEVIOBattleShotcut shortcut;
	private readonly GameObject hints, recButtons, impossibleRec;
	private readonly UISprite normalSprite, noRecSprite, recSprite, micSprite;
	private readonly BoxCollider2D recCollider;
	private readonly DRDataQuest quest;
	private readonly DRDataQuestGroup group;
	private readonly DRDataPlayer player;

	public QuestSortieTests()
	{
		Game.Reset();
		player = DRDataManager.Instance.UserManager.Player;
		player.PartyCostMax = 50;
		player.Stamina = 30;
		player.StaminaMax = 50;
		// A finished tutorial turns the sortie checks on. TutorialSortiesWithoutChecks clears this
		// flag to skip them.
		DRDataManager.Instance.MiscManager.Tutorial.IsFinishedTutorial = true;
		DRDataManager.Instance.UnitManager.UnitCount = 80;
		DRDataManager.Instance.UnitManager.UnitCountMyMax = 100;
		group = new DRDataQuestGroup { ID = 1010, Type = EQuestType.Main, HintPageHash = "hint-1010" };
		quest = new DRDataQuest { ID = 101001, Name = "Forest 1", QuestGroup = group, StaminaRequired = 15 };
		group.QuestList.Add(quest);
		DRDataQuestCategory category = new DRDataQuestCategory { ID = 20002 };
		category.QuestGroupList.Add(group);
		DRDataManager.Instance.QuestManager.MainQuestCategoryList.Add(category);
		DRQuestSelectData.SelectQuestData = quest;
		DRQuestSelectData.SelectQuestCategoryData = category;
		DRHelperSelectData.SelectPlayerData = new HelperPlayerData { ID = 55 };
		DRHelperSelectData.SelectPlayerUnitData = new DRDataPlayerUnitInstance { ID = 501, TotalCost = 10, UnitBase = new DRDataUnitBase { ID = 9 } };
		PartyData party = new PartyData { ID = 3 };
		party.PlayerUnitList.Add(new DRDataPlayerUnitInstance { ID = 1, TotalCost = 20, UnitBase = new DRDataUnitBase { ID = 4 } });
		// The party cost totals 25: the party unit's 20 plus this released support slot's 5. The
		// 24 and 25 limits in SortieStopsAtEachCheck bear this out, so the helper's 10 is not
		// counted.
		party.SupportSlots.Add(new List<SupportSlot> { new SupportSlot { IsReleased = true, DBData = new SupportSlotDBData { PlayerUnit = new DRDataPlayerUnitInstance { Cost = 5 } } } });
		SelectPartyUnitData.FocusPartyData = party;
		// The two talk lines are keyed to the quest's route ID. The first sortie instantiates the
		// talk system, and a repeat sortie does not.
		DRDataManager.Instance.TalkManager.Add(ETalkPurposeType.QuestRouteId, 101001, 900, new List<DRDataTalkTimeline> { new DRDataTalkTimeline { Text = "Go!" }, new DRDataTalkTimeline { Text = "Now!" } });

		GameObject ui = new GameObject("UIRoot");
		new GameObject("AttachUI").transform.parent = ui.transform;
		GameObject helper = Game.Child(ui, "MessageBoxHelper");
		helper.AddComponent<JALMEVIOMessageBoxHelper>();
		helper.AddComponent<DRStaminaRecoveryPopUpButton>();
		shortcut = new GameObject("GARVONO").AddComponent<JALMEVIOBattleShotcut>();

		GameObject obj = new GameObject("QuestSortieBottomMenu");
		// The object stays inactive while its references are wired, so the menu's Awake and
		// OnEnable run only at SetActive(true) below, once everything is assigned.
		obj.SetActive(false);
		menu = obj.AddComponent<DRQuestSortieBottomMenu>();
		menu.RefNormalSortieButtonObj = Button(obj, "NormalSortie", out normalSprite, out menu.RefNormalSortieButtonCollider);
		recButtons = Game.Child(obj, "RecSortieButtons");
		menu.RefActiveLobiRecSortieButtonsObj = recButtons;
		menu.RefNoVideoCapturingSortieButtonObj = Button(recButtons, "NoRecSortie", out noRecSprite, out menu.RefNoVideoCapturingSortieButtonCollider);
		menu.RefNormalSortieButtonSprite = normalSprite;
		menu.RefNoVideoCapturingSortieButtonSprite = noRecSprite;
		menu.SlideFadeUIData = obj.AddComponent<DRUIMoveSceneStart>();
		menu.RefAndroidBackButtonInput = obj.AddComponent<DRAndroidBackButtonInput>();
		menu.RefAndroidBackButtonInput.enabled = false;
		hints = Button(obj, "Hints", out UISprite hintsSprite, out menu.RefHintsAndTipsButtonCollider);
		// These references are set by field name through Game.Inspect rather than assigned
		// directly.
		Game.Inspect(menu, "RefHintsAndTipsButtonObj", hints);
		Game.Inspect(menu, "RefHintsAndTipsButtonSprite", hintsSprite);
		Button(recButtons, "Rec", out recSprite, out recCollider);
		Button(recButtons, "Mic", out micSprite, out BoxCollider2D micCollider);
		Game.Inspect(menu, "RefRecButtonSprite", recSprite);
		Game.Inspect(menu, "RefUseMicButtonSprite", micSprite);
		Game.Inspect(menu, "RefRecButtonCollider", recCollider);
		Game.Inspect(menu, "RefUseMicButtonCollider", micCollider);
		impossibleRec = Game.Child(obj, "ImpossibleRec");
		Game.Inspect(menu, "RefImpossibleRecObj", impossibleRec);
		talk = Game.Child(obj, "Talk").AddComponent<DRQuestSortieTalkController>();
		GameObject prefabs = new GameObject("Prefabs");
		// The prefab holder stays inactive so the talk system template never runs. A sortie clones
		// it under the talk controller as "TalkSystem(Clone)".
		prefabs.SetActive(false);
		Game.Inspect(talk, "prefabTalkSystem", Game.Child(prefabs, "TalkSystem").AddComponent<DRTalkSystemController>());
		Game.Inspect(menu, "refTalkController", talk);
		obj.SetActive(true);
		// The helper select scene is recorded as current before the scene change, which is what
		// lets the back key return there.
		DRSceneNameHistory.NowSceneName = "QuestHelperSelectScene";
		DRCommonUIUtility.ChangeScene("QuestSortieConfirmationScene");
	}

	private static GameObject Button(GameObject parent, string name, out UISprite sprite, out BoxCollider2D collider)
	{
		GameObject button = Game.Child(parent, name);
		sprite = button.AddComponent<UISprite>();
		collider = button.AddComponent<BoxCollider2D>();
		// The collider starts at 100 by 80 so the tests can see layout resize it together with the
		// sprite.
		collider.size = new Vector2(100f, 80f);
		return button;
	}

	/// <summary>
	/// Each call waits a frame, replays OnStartScene and waits again. Calling it several times in
	/// one test therefore re-lays out the menu from the prefs and data at that moment.
	/// </summary>
	private void Start()
	{
		Game.Frames(1);
		menu.SendMessage("OnStartScene");
		Game.Frames(1);
	}

	private void Sortie()
	{
		menu.OnQuestSortieButtonClick();
	}

	/// <summary>Sorties the same quest again as the given type, from the confirmation scene with a party chosen.</summary>
	private void SortieAgain(EQuestType type, int stamina)
	{
		// A finished sortie clears FocusPartyData and leaves BattleScene as the current scene, so
		// both are put back before sortieing again.
		SelectPartyUnitData.FocusPartyData = new PartyData { ID = 3 };
		group.Type = type;
		DRSceneNameHistory.NowSceneName = "QuestSortieConfirmationScene";
		player.Stamina = stamina;
		Sortie();
	}

	[Fact]
	public void StartLaysOutTheSortieButtons()
	{
		Start();
		Assert.True(menu.RefNormalSortieButtonObj.activeSelf && !recButtons.activeSelf && !hints.activeSelf);
		Assert.Equal(484, normalSprite.width);
		Assert.Equal(484f, menu.RefNormalSortieButtonCollider.size.x);
		// With no recording prefs set, recording stays off.
		Assert.False(JALMEVIOEveryPlay.CanRecord);
		Host.PressBack();
		Game.Frames(1);
		Assert.Equal("QuestHelperSelectScene", DRSceneNameHistory.NowSceneName);

		// With a hint page for the group's hash, the hints button appears and both buttons shrink
		// to 284.
		Orca.AddPage("hint-1010");
		Start();
		Assert.Equal(new[] { 284, 284 }, new[] { normalSprite.width, hints.GetComponent<UISprite>().width });
		Assert.True(hints.activeSelf);

		// Turning on all three recording prefs swaps the normal button for the recording button
		// pair.
		DRPlayerPrefs.SetInt(DRCommonUIUtility.VideoCapturingSettingSaveKey, 1);
		DRPlayerPrefs.SetInt(DRCommonUIUtility.JALMEVIOEveryPlayEnableRecord, 1);
		DRPlayerPrefs.SetString(DRCommonUIUtility.LobiSortieRecEnableSaveKey, "True");
		Start();
		Assert.True(!menu.RefNormalSortieButtonObj.activeSelf && recButtons.activeSelf);
		Assert.Equal("Quest_Lobi_Rec01", recSprite.spriteName);
		Assert.True(JALMEVIOEveryPlay.CanRecord);
		Assert.Equal(200, noRecSprite.width);
		Assert.True(recCollider.enabled && !impossibleRec.activeSelf);

		Orca.Reset();
		// A group that forbids recording widens the no-record button to 515, shows the notice and
		// disables the record button. Recording is then off even though the pref is 1.
		group.IsImpossibleRec = true;
		DRPlayerPrefs.SetInt(DRCommonUIUtility.JALMEVIOEveryPlayEnableRecord, 1);
		Start();
		Assert.Equal(515, noRecSprite.width);
		Assert.True(impossibleRec.activeSelf);
		Assert.False(recCollider.enabled);
		Assert.False(JALMEVIOEveryPlay.CanRecord);
	}

	[Fact]
	public void RecordingAndMicButtonsSwitch()
	{
		// With capture enabled but no record pref, the record and mic sprites start in their off
		// states.
		DRPlayerPrefs.SetInt(DRCommonUIUtility.VideoCapturingSettingSaveKey, 1);
		Start();
		Assert.Equal(new[] { "Quest_Lobi_Rec02", "Quest_Lobi_Voice03" }, new[] { recSprite.spriteName, micSprite.spriteName });
		menu.OnActivateRecButtonClick();
		Assert.Equal(new[] { "Quest_Lobi_Rec01", "Quest_Lobi_Voice02", "True" }, new[] { recSprite.spriteName, micSprite.spriteName, DRPlayerPrefs.GetString(DRCommonUIUtility.LobiSortieRecEnableSaveKey) });
		Assert.Equal(1, DRPlayerPrefs.GetInt(DRCommonUIUtility.JALMEVIOEveryPlayEnableRecord));
		Assert.True(JALMEVIOEveryPlay.CanRecord);

		// The mic sprite changes at once, but the stored mic pref and the final sprite appear only
		// after a frame.
		menu.OnActivateUseMicButtonClick();
		Assert.Equal("Quest_Lobi_Voice02", micSprite.spriteName);
		Game.Frames(1);
		Assert.Equal(new[] { "Quest_Lobi_Voice01", "True" }, new[] { micSprite.spriteName, DRPlayerPrefs.GetString(DRCommonUIUtility.LobiSortieMicEnableSaveKey) });

		menu.OnActivateRecButtonClick();
		Assert.Equal(0, DRPlayerPrefs.GetInt(DRCommonUIUtility.JALMEVIOEveryPlayEnableRecord));
		Assert.False(JALMEVIOEveryPlay.CanRecord);
	}

	[Fact]
	public void SortieSpendsStaminaPlaysTheTalkOnceAndGoesToBattle()
	{
		// The event halves the 15 stamina cost. Stamina goes from 10 to 3, so 7 is spent, meaning
		// the halved 7.5 comes out as 7.
		group.EventList.Add(new DRDataQuestEvent { Type = EQuestEventType.Stamina, Factor = 0.5f });
		player.Stamina = 10;
		Start();
		Sortie();
		Assert.Equal(3, player.Stamina);
		// The range allows for a few seconds passing between the sortie and this read.
		Assert.InRange((DRCommonUIUtility.LocalNotificationTime - DRServerTime.Time).TotalSeconds, 14090, 14100);
		Assert.Equal(101001, DRDataManager.Instance.QuestManager.PlayerCurrentQuest.Route.ID);
		Assert.Same(quest, shortcut.mainQuestData);
		Assert.Null(shortcut.spQuestData);
		Assert.Equal(new[] { "101001", "Forest 1" }, new[] { JALMEVIOEveryPlay.QuestID, JALMEVIOEveryPlay.QuestName });
		// A successful sortie clears the chosen party.
		Assert.Null(SelectPartyUnitData.FocusPartyData);
		Game.Frames(1);
		Assert.NotNull(talk.transform.FindChild("TalkSystem(Clone)"));
		Assert.Equal("QuestSortieConfirmationScene", DRSceneNameHistory.NowSceneName);
		// The scene changes to battle only after three more frames, following the talk.
		Game.Frames(3);
		Assert.Equal("BattleScene", DRSceneNameHistory.NowSceneName);
		Assert.Empty(Game.Popups());

		// A Special sortie fills spQuestData instead of mainQuestData and skips the talk already
		// shown. It still pays the halved 7, leaving 0.
		SortieAgain(EQuestType.Special, 7);
		Game.Frames(1);
		Assert.Null(talk.transform.FindChild("TalkSystem(Clone)"));
		Game.Frames(1);
		Assert.Equal("BattleScene", DRSceneNameHistory.NowSceneName);
		Assert.Equal(0, player.Stamina);
		Assert.Same(quest, shortcut.spQuestData);
		Assert.Null(shortcut.mainQuestData);

		// A Gate sortie leaves stamina at 5, so it is not charged here.
		SortieAgain(EQuestType.Gate, 5);
		Game.Frames(2);
		Assert.Equal("BattleScene", DRSceneNameHistory.NowSceneName);
		Assert.Equal(5, player.Stamina);
	}

	[Fact]
	public void SortieStopsAtEachCheck()
	{
		Start();
		// A limit one below the party's cost of 25 is refused, while 25 passes.
		player.PartyCostMax = 24;
		Sortie();
		Assert.Equal("The party cost is over the limit.", Game.Message());
		player.PartyCostMax = 25;
		Host.PressBack();
		Game.Frames(1);
		Assert.Empty(Game.Popups());
		Assert.Equal("QuestSortieConfirmationScene", DRSceneNameHistory.NowSceneName);

		// The party holds only unit base 4, so also requiring 12 fails the condition.
		quest.SortieConditionSet = new DRDataSortieConditionSet { RequiredUnitBaseIDList = { 4, 12 } };
		Sortie();
		Assert.Equal("This party does not meet the sortie condition.", Game.Message());
		quest.SortieConditionSet.RequiredUnitBaseIDList.Remove(12);

		// Holding 101 units against 100 slots blocks the sortie. The Button1 click below first
		// dismisses the previous message.
		DRDataManager.Instance.UnitManager.UnitCount = 101;
		Game.MessageBox().OnButton1Click();
		Sortie();
		Assert.Equal("You hold 101 units, more than your 100 slots. Please sell or expand first.", Game.Message());
		DRDataManager.Instance.UnitManager.UnitCount = 80;

		group.IsTimeAttack = true;
		Game.MessageBox().OnButton1Click();
		Sortie();
		// Button2 declines the time attack entry, so nothing is spent and the scene stays.
		Assert.Equal("Enter the time attack ranking?", Game.Message());
		Game.MessageBox().OnButton2Click();
		Game.Frames(3);
		Assert.Equal(30, player.Stamina);
		Assert.Equal("QuestSortieConfirmationScene", DRSceneNameHistory.NowSceneName);

		// The group is still time attack, so Button1 accepts that prompt first and the review
		// prompt follows. Accepting the review opens the store page and stores the app version,
		// and the sortie still goes ahead, costing 15.
		quest.ReviewType = EReviewType.BeforeBattle;
		Sortie();
		Game.MessageBox().OnButton1Click();
		Assert.Equal("Would you review the game in the store?", Game.Message());
		Game.MessageBox().OnButton1Click();
		Assert.Equal(Application.version, player.ReviewVersion);
		Assert.Equal(new[] { DRCommonUIUtility.StoreReviewURL }, Host.OpenedUrls);
		Game.Frames(4);
		Assert.Equal("BattleScene", DRSceneNameHistory.NowSceneName);
		Assert.Equal(15, player.Stamina);

		player.ReviewVersion = string.Empty;
		quest.SortieConditionSet = null;
		// With the version cleared the review is asked again. Declining with Button2 opens no
		// second page and stores no version, and the sortie spends the remaining 15.
		SortieAgain(EQuestType.Main, 15);
		Game.MessageBox().OnButton1Click();
		Game.MessageBox().OnButton2Click();
		Game.Frames(4);
		Assert.Equal("BattleScene", DRSceneNameHistory.NowSceneName);
		Assert.Equal(0, player.Stamina);
		Assert.Single(Host.OpenedUrls);
		Assert.Equal(string.Empty, player.ReviewVersion);
	}

	[Fact]
	public void StaminaShortOffersRecoveryOnce()
	{
		player.Stamina = 5;
		Start();
		Sortie();
		// 5 stamina against the 15 required fails before any battle starts.
		Assert.Equal("The request failed. (code 22330)", Game.Message());
		JALMEVIOMessageBoxHelper helper = GameObject.Find("MessageBoxHelper").GetComponent<JALMEVIOMessageBoxHelper>();
		helper.OnClick();
		Assert.Equal("Stamina 5/50", Game.Message());
		// A second click straight away adds no popup. Only after the 3.1-second run does a click
		// open another one.
		helper.OnClick();
		Assert.Single(Game.Popups("PopUpCommonMessageBox"));
		Host.Run(3.1f);
		helper.OnClick();
		Assert.Equal(2, Game.Popups("PopUpCommonMessageBox").Count);
		Assert.Equal(5, player.Stamina);
	}

	[Fact]
	public void TutorialSortiesWithoutChecks()
	{
		// With the tutorial unfinished, even a cost limit of 1 raises no popup.
		DRDataManager.Instance.MiscManager.Tutorial.IsFinishedTutorial = false;
		player.PartyCostMax = 1;
		Start();
		Sortie();
		Assert.Empty(Game.Popups());
		Game.Frames(4);
		Assert.Equal("BattleScene", DRSceneNameHistory.NowSceneName);
	}

	[Fact]
	public void HintsAndSortieButtonState()
	{
		Orca.AddPage("hint-1010");
		Start();
		menu.OnHintsAndTipsButtonClick();
		Assert.Equal(new[] { "hint-1010" }, Orca.ShownPages);
		// With the hash cleared and the menu laid out again, clicking hints shows no further page.
		group.HintPageHash = string.Empty;
		Start();
		menu.OnHintsAndTipsButtonClick();
		Assert.Single(Orca.ShownPages);

		// Passing false disables both sortie colliders and grays the sprites to half. Passing true
		// restores them.
		menu.SwitchSortieButton(false);
		Assert.False(menu.RefNormalSortieButtonCollider.enabled || menu.RefNoVideoCapturingSortieButtonCollider.enabled);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), noRecSprite.color);
		menu.SwitchSortieButton(true);
		Assert.True(menu.RefNormalSortieButtonCollider.enabled);
		Assert.Equal(Color.white, normalSprite.color);

		// The tutorial component starts the battle directly, skipping the menu.
		new GameObject("Tutorial").AddComponent<DRQuestSortieTutorial>().SortieBattleScene();
		Assert.Equal("BattleScene", DRSceneNameHistory.NowSceneName);
	}
}
