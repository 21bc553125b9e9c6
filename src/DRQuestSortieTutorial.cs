/*
 * Changes straight to the battle scene, without the normal sortie checks, requests or talk.
 */
using UnityEngine;

using DRConstant;
using DRData;
using DRTemporaryGameData;

public class DRQuestSortieTutorial : DRTutorialStarter
{
	public DRQuestDataListManagerBase RefQuestGroupManager;
	
	public void SortieBattleScene()
	{
		DRCommonUIUtility.ChangeScene("BattleScene");
	}
}
