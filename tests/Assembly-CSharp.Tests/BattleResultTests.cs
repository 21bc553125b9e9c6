/*
 * Checks the battle-result shortcut, its result and upload popups, and the Everyplay recording
 * flow against a small scene built in the constructor. The scene holds two popup prefabs under an
 * inactive "Prefabs" holder, and one GARVONO object carrying JALMEVIOBattleShotcut,
 * JALMEVIOEveryPlay and JALMEVIODataObject. The quest data has two main categories and one special
 * group. Each test calls the shortcut or popup methods directly, lets frames pass with
 * Game.Frames, and then asserts on the scene history, the selected quest, the message shown, the
 * open popups, Everyplay's record and the videos that GameWebServer received. xUnit builds a new
 * instance for every Fact, so each test starts from Game.Reset and this setup.
 */
using System;
using System.Collections.Generic;
using DRData;
using DRTemporaryGameData;
using GARVONO;
using UnityEngine;
using Xunit;

public class BattleResultTests
{
	private readonly JALMEVIOBattleShotcut shortcut;
	private readonly JALMEVIOEveryPlay everyPlay;
	private readonly GameWebServer web;
	private readonly DRDataQuestCategory first, second;
	private readonly DRDataQuestGroup special;

	public BattleResultTests()
	{
		Game.Reset();
		web = GameWebServer.Serve();
		new GameObject("AttachUI");
		GameObject prefabs = new GameObject("Prefabs");
		// The holder is deactivated before anything is added to it. AddComponent therefore skips
		// Activate for every prefab component, and Awake and OnEnable run only on the clones that
		// Instantiate makes. Those clones are roots, so they are active.
		prefabs.SetActive(false);
		GameObject resultPrefab = Game.Child(prefabs, "PopUpJALMEVIOBattleResult");
		resultPrefab.AddComponent<UIPanel>();
		GameObject upload = Game.Child(Game.Child(resultPrefab, "PopUp"), "UploadVideoButton");
		upload.AddComponent<UIButton>();
		Game.Child(upload, "Label").AddComponent<UILabel>();
		GameObject uploadPrefab = Game.Child(prefabs, "PopUpJALMEVIOUploadVideo");
		uploadPrefab.AddComponent<UIPanel>();
		uploadPrefab.AddComponent<JALMEVIOUploadVideoPopup>();
		// UploadPopup points outside the result prefab's own hierarchy. Clone's Remap finds no
		// copy for it, so a cloned result popup still refers to the upload prefab itself.
		resultPrefab.AddComponent<JALMEVIOBattleResultPopup>().UploadPopup = uploadPrefab;

		GameObject garvono = new GameObject("GARVONO");
		shortcut = garvono.AddComponent<JALMEVIOBattleShotcut>();
		shortcut.BattleResultPopup = resultPrefab;
		everyPlay = garvono.AddComponent<JALMEVIOEveryPlay>();
		// This user id "7" is the UserId that the Everyplay test later expects on the uploaded
		// video.
		garvono.AddComponent<JALMEVIODataObject>().JALMEVIOUserID = "7";

		// Quest ids run 101001, 101002 in group 1010, then 101101 in group 1011, then 102001 in
		// category 20003. NextMainQuestWalksGroupsAndCategories steps through them in exactly that
		// order.
		first = Category(20002, Group(1010, 101001, 101002), Group(1011, 101101));
		second = Category(20003, Group(1020, 102001));
		special = Group(3000, 300001, 300002);
		// Group always creates groups as Main, so the special group has its type switched after it
		// is built.
		special.Type = EQuestType.Special;
		DRDataManager.Instance.QuestManager.SpecialQuestGroupList.Add(special);
		// With this cap of 100, a UnitCount of 120 in
		// RepeatMainQuestStopsAtDateUnitsAndClosedQuests is over the limit.
		DRDataManager.Instance.UnitManager.UnitCountMyMax = 100;
		DRSceneNameHistory.NowSceneName = "BattleResultScene";
	}

	private static DRDataQuestGroup Group(long id, params long[] questIds)
	{
		DRDataQuestGroup group = new DRDataQuestGroup { ID = id, Type = EQuestType.Main };
		// Every quest keeps a back reference to the group that holds it.
		foreach (long questId in questIds) group.QuestList.Add(new DRDataQuest { ID = questId, Name = "Quest " + questId, QuestGroup = group });
		return group;
	}

	private static DRDataQuestCategory Category(long id, params DRDataQuestGroup[] groups)
	{
		DRDataQuestCategory category = new DRDataQuestCategory { ID = id, QuestGroupList = new List<DRDataQuestGroup>(groups) };
		// Categories are added to MainQuestCategoryList in call order, so first comes before
		// second.
		DRDataManager.Instance.QuestManager.MainQuestCategoryList.Add(category);
		return category;
	}

	private JALMEVIOBattleResultPopup ResultPopup()
	{
		// GameObject.Find returns only active objects whose name matches exactly. The inactive
		// prefab never matches; only the "(Clone)" that Clone names does. The call throws if no
		// such popup is open.
		return GameObject.Find("PopUpJALMEVIOBattleResult(Clone)").GetComponent<JALMEVIOBattleResultPopup>();
	}

	private void CloseMessage()
	{
		// After the click, one frame is let pass, so that a Destroy the click queued has taken
		// effect before the next assertion.
		Game.MessageBox().OnButton1Click();
		Game.Frames(1);
	}

	/// <summary>
	/// With no quest chosen, opening the main-quest popup is expected to show a message and lead
	/// home. With the request flag set and a Special temp quest, it is expected to go to the friend
	/// scene and remember HomeScene as the way back.
	/// </summary>
	[Fact]
	public void ResultPopupsNeedQuestData()
	{
		shortcut.OpenPopupChangeMainQuest();
		Assert.Equal("The quest could not be found.", Game.Message());
		CloseMessage();
		Assert.Equal("HomeScene", DRSceneNameHistory.NowSceneName);

		DRBattleResultManager.JALMEVIOIsAvailableRequest = true;
		DRBattleResultManager.JALMEVIOTempQuest = EQuestType.Special;
		shortcut.OpenPopupChangeSPQuest();
		CloseMessage();
		Assert.Equal(new[] { "BattleResultFriendScene", "HomeScene" }, new[] { DRSceneNameHistory.NowSceneName, DRQuestSelectData.QuestFinishBackSceneName });
	}

	/// <summary>
	/// Picks the first quest of category 20002 and opens its result popup. Repeating and returning
	/// to the main quest each close the popup. The repeat also records the chosen quest and the
	/// previous scene.
	/// </summary>
	[Fact]
	public void ResultPopupButtonsRunTheirActionAndClose()
	{
		shortcut.mainQuestCatagory = first;
		shortcut.mainQuestData = first.QuestGroupList[0].QuestList[0];
		shortcut.OpenPopupChangeMainQuest();
		// Escape reads as down only during the next frame. ResultPopup() must still find the popup
		// afterwards, so the back key is expected to leave it open.
		Host.PressBack();
		Game.Frames(1);
		Assert.False(ResultPopup().transform.FindChild("PopUp/UploadVideoButton").GetComponent<UIButton>().enabled);
		ResultPopup().RepeatQuest();
		Game.Frames(1);
		Assert.Empty(Game.Popups("PopUpJALMEVIOBattleResult(Clone)"));
		Assert.Equal("QuestHelperSelectScene", DRSceneNameHistory.NowSceneName);
		Assert.Same(first.QuestGroupList[0].QuestList[0], DRQuestSelectData.SelectQuestData);
		Assert.Equal("MainQuestCategoryScene", DRHelperSelectData.PrevSceneName);

		// With recording possible, a reopened popup is expected to offer the upload button.
		JALMEVIOEveryPlay.CanRecord = true;
		shortcut.OnChangeScene();
		Assert.True(ResultPopup().transform.FindChild("PopUp/UploadVideoButton").GetComponent<UIButton>().isEnabled);
		ResultPopup().BackToMainQuest();
		Game.Frames(1);
		Assert.Empty(Game.Popups());
	}

	/// <summary>
	/// Four stops are checked in turn: a loaded date of yesterday, more units than the cap, the
	/// request flag, and a category that ended an hour ago. Each blocking value is put back before
	/// the next case.
	/// </summary>
	[Fact]
	public void RepeatMainQuestStopsAtDateUnitsAndClosedQuests()
	{
		DRDateChangeCheck.Inst.LoadedDate = DRServerTime.Time.Date.AddDays(-1);
		shortcut.RepeatCurrentMainQuest(20002, 101001);
		Assert.Equal("HomeScene", DRSceneNameHistory.NowSceneName);
		Assert.Equal("The date has changed. Returning to the home screen.", Game.Message());
		CloseMessage();

		// 120 units is above UnitCountMyMax of 100. The repeat is expected to stay home and keep
		// QuestHelperSelectScene in TempScene for later.
		DRDataManager.Instance.UnitManager.UnitCount = 120;
		shortcut.RepeatCurrentMainQuest(20002, 101001);
		Assert.Equal("QuestHelperSelectScene", JALMEVIOBattleShotcut.TempScene);
		Assert.Equal("HomeScene", DRSceneNameHistory.NowSceneName);
		CloseMessage();
		DRDataManager.Instance.UnitManager.UnitCount = 0;

		DRBattleResultManager.JALMEVIOIsAvailableRequest = true;
		shortcut.RepeatCurrentMainQuest(20002, 101001);
		Assert.Equal(new[] { "BattleResultFriendScene", "QuestHelperSelectScene" }, new[] { DRSceneNameHistory.NowSceneName, DRQuestSelectData.QuestFinishBackSceneName });
		DRBattleResultManager.JALMEVIOIsAvailableRequest = false;

		// The category's end time is already past, so the quest is expected to be refused, and the
		// stored quest data to be cleared.
		first.DateEnd = DRServerTime.Time.AddHours(-1);
		shortcut.mainQuestData = first.QuestGroupList[0].QuestList[0];
		shortcut.RepeatCurrentMainQuest(20002, 101001);
		Assert.Equal("This quest cannot be played again now.", Game.Message());
		CloseMessage();
		Assert.Equal("MainQuestCategoryScene", DRSceneNameHistory.NowSceneName);
		Assert.False(shortcut.QuestDataHasValue());
	}

	/// <summary>
	/// 101001 goes to 101002 in the same group, 101002 to 101101 in the next group, and 101101 to
	/// 102001 in the next category. 102001 is the last quest, so the call there shows "not open
	/// yet".
	/// </summary>
	[Fact]
	public void NextMainQuestWalksGroupsAndCategories()
	{
		shortcut.NextMainQuest(20002, 101001);
		Assert.Equal(101002, DRQuestSelectData.SelectQuestData.ID);
		shortcut.NextMainQuest(20002, 101002);
		Assert.Equal(101101, DRQuestSelectData.SelectQuestData.ID);
		Assert.Equal("QuestHelperSelectScene", DRSceneNameHistory.NowSceneName);
		shortcut.NextMainQuest(20002, 101101);
		Assert.Equal(102001, DRQuestSelectData.SelectQuestData.ID);
		Assert.Same(second, DRQuestSelectData.SelectQuestCategoryData);
		shortcut.NextMainQuest(20003, 102001);
		Assert.Equal("The next quest is not open yet.", Game.Message());
		CloseMessage();
		Assert.Equal("MainQuestCategoryScene", DRSceneNameHistory.NowSceneName);
	}

	/// <summary>
	/// The special group 3000 has quests 300001 and 300002. Marking 300001 Cleared for the day
	/// stops its repeat, and 300002 has no next quest.
	/// </summary>
	[Fact]
	public void SpecialQuestsRepeatAndAdvanceWhileOpen()
	{
		shortcut.RepeatCurrentSpacialQuest(300001);
		Assert.Equal(new[] { "QuestHelperSelectScene", "SpecialQuestGroupScene" }, new[] { DRSceneNameHistory.NowSceneName, DRHelperSelectData.PrevSceneName });
		shortcut.NextSpecialQuest(300001);
		Assert.Equal(300002, DRQuestSelectData.SelectQuestData.ID);

		special.QuestList[0].DailyStatus = EQuestDailyStatus.Cleared;
		shortcut.RepeatCurrentSpacialQuest(300001);
		Assert.Equal("This quest cannot be played again now.", Game.Message());
		CloseMessage();
		Assert.Equal("SpecialQuestGroupScene", DRSceneNameHistory.NowSceneName);
		shortcut.NextSpecialQuest(300002);
		Assert.Equal("The next quest is not open yet.", Game.Message());
	}

	/// <summary>
	/// BackToMainCallback is expected to go to tempNextScene and empty TempScene. With the request
	/// flag set, a Gate temp quest still goes there, while a Main temp quest goes to the friend
	/// scene.
	/// </summary>
	[Fact]
	public void BackAndResetClearTheShortcut()
	{
		JALMEVIOBattleShotcut.TempScene = "QuestHelperSelectScene";
		shortcut.tempNextScene = "MainQuestCategoryScene";
		shortcut.BackToMainCallback();
		Assert.Equal(new[] { "MainQuestCategoryScene", "" }, new[] { DRSceneNameHistory.NowSceneName, JALMEVIOBattleShotcut.TempScene });
		DRBattleResultManager.JALMEVIOIsAvailableRequest = true;
		DRBattleResultManager.JALMEVIOTempQuest = EQuestType.Gate;
		shortcut.BackToMainCallback();
		Assert.Equal("MainQuestCategoryScene", DRSceneNameHistory.NowSceneName);
		DRBattleResultManager.JALMEVIOTempQuest = EQuestType.Main;
		shortcut.BackToMainCallback();
		Assert.Equal("BattleResultFriendScene", DRSceneNameHistory.NowSceneName);

		JALMEVIOBattleShotcut.TempScene = "QuestHelperSelectScene";
		// Reset is called directly rather than left to a frame. The component is active at the
		// root, so it has already awoken.
		new GameObject("Reset").AddComponent<JALMEVIOBattleShotcutReset>().Reset();
		Assert.Equal(string.Empty, JALMEVIOBattleShotcut.TempScene);
		Assert.False(shortcut.QuestDataHasValue());
		// A special quest alone is enough for QuestDataHasValue to be true.
		shortcut.spQuestData = special.QuestList[0];
		Assert.True(shortcut.QuestDataHasValue());
	}

	/// <summary>
	/// The first upload closes the result popup and asks through the upload popup. Clicking upload
	/// stores the jalmevio_ignoreUpload pref, sets quest_name and opens "last-recording". With that
	/// pref present, a second upload opens straight away, sets no metadata and leaves the result
	/// popup open.
	/// </summary>
	[Fact]
	public void UploadAsksOnceThenSharesTheRecording()
	{
		JALMEVIOEveryPlay.QuestID = "101001";
		JALMEVIOEveryPlay.QuestName = "Forest 1";
		everyPlay.StartRecording();
		shortcut.OnChangeScene();
		ResultPopup().OnUploadVideo();
		// Three frames let the result popup's close and the upload popup's opening both take
		// effect.
		Game.Frames(3);
		Assert.Empty(Game.Popups("PopUpJALMEVIOBattleResult(Clone)"));
		JALMEVIOUploadVideoPopup ask = Assert.Single(Game.Popups("PopUpJALMEVIOUploadVideo(Clone)")).GetComponent<JALMEVIOUploadVideoPopup>();
		ask.OnUploadButtonClick();
		Game.Frames(1);
		Assert.True(DRPlayerPrefs.HasKey("jalmevio_ignoreUpload"));
		Assert.Equal("Forest 1", Everyplay.Metadata["quest_name"]);
		Assert.Equal(new[] { "last-recording" }, Everyplay.Opened);

		Everyplay.SetMetadata(null);
		shortcut.OnChangeScene();
		ResultPopup().OnUploadVideo();
		Assert.Null(Everyplay.Metadata);
		Assert.Equal(2, Everyplay.Opened.Count);
		Assert.Single(Game.Popups("PopUpJALMEVIOBattleResult(Clone)"));
	}

	/// <summary>
	/// Recording toggles Everyplay.IsRecording. Playing before any upload opens "everyplay". A
	/// completed upload posts quest "101001", the new video id and user "7" to the web server.
	/// Later plays open that video's page or, on a server error, fall back to "everyplay".
	/// </summary>
	[Fact]
	public void EveryplayRecordsUploadsAndPlaysQuestVideos()
	{
		everyPlay.StartRecording();
		Assert.True(Everyplay.IsRecording);
		everyPlay.StopRecording();
		Assert.False(Everyplay.IsRecording);

		JALMEVIOEveryPlay.QuestID = "101001";
		everyPlay.PlayCurrentVideo();
		Game.Frames(1);
		Assert.Equal(new[] { "everyplay" }, Everyplay.Opened);
		int videoId = Everyplay.CompleteUpload();
		Game.Frames(1);
		GameWebServer.QuestVideo video = Assert.Single(web.Videos);
		Assert.Equal(new[] { "101001", videoId.ToString(), "7" }, new[] { video.QuestId, video.VideoId, video.UserId });

		// A stubbed WWW is already done when it is built. The wait popup is expected to be up
		// right after the call and gone after one frame.
		everyPlay.PlayCurrentVideo();
		Assert.Single(Game.Popups("PopUpCommunicationWait"));
		Game.Frames(1);
		Assert.Empty(Game.Popups("PopUpCommunicationWait"));
		Assert.Equal("https://api.everyplay.com/videos/" + videoId, Everyplay.Opened[1]);

		// WWW picks the longest registered base that the URL starts with, so only quest_video
		// requests now get 503. WWW turns that status into the error "503 Service Unavailable".
		Host.Serve(WWWTemplete.url + "jalmevio_everyplay/quest_video", (path, form) => new KeyValuePair<int, string>(503, "down"));
		everyPlay.PlayCurrentVideo();
		Game.Frames(1);
		Assert.Equal("everyplay", Everyplay.Opened[2]);
		Assert.Empty(Game.Popups("PopUpCommunicationWait"));

		// Destroy takes effect only at the end of the next frame. Coroutines and invokes owned by
		// the destroyed behaviours are dropped then, so the later upload must add no second video.
		UnityEngine.Object.Destroy(everyPlay.gameObject);
		Game.Frames(1);
		Everyplay.CompleteUpload();
		Game.Frames(1);
		Assert.Single(web.Videos);
	}
}
