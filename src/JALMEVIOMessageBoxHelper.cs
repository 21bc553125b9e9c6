/*
 * On click in the quest sortie confirmation scene, reads the common error popup's description
 * under the parent. When that text contains "22330", it opens the stamina recovery window through
 * the button component on the same object. A flag reset after three seconds ignores repeated
 * clicks.
 */
using UnityEngine;

public class JALMEVIOMessageBoxHelper : MonoBehaviour {

	bool staminaClicked;

	public void OnClick() {
        if (DRTemporaryGameData.DRSceneNameHistory.NowSceneName == "QuestSortieConfirmationScene" && !this.staminaClicked) {
            // Set before the lookup, so a second click within three seconds is ignored even when
            // no window opens.
            this.staminaClicked = true;
            StartCoroutine(resetStaminaClick());
            Transform parent = this.transform.parent;
            Transform desciption = parent.FindChild("AttachUI/PopUpCommonError(Clone)/DescriptionLabel");
            if (desciption != null) {
				string text = desciption.GetComponent<UILabel>().text;

                if (text.Contains("22330")) {
                    DRStaminaRecoveryPopUpButton staminaRecoveryButton = base.GetComponent<DRStaminaRecoveryPopUpButton>();
                    staminaRecoveryButton.OnStaminaRecoverysWindowButtonClick();
                }
            }
        }
	}

	System.Collections.IEnumerator resetStaminaClick()
	{
		yield return new WaitForSeconds (3.0f);
		this.staminaClicked = false;
	}
}
