/*
 * Sets up the title screen on Start from the SDK's status. A logged-out user sees the three login
 * buttons and no tap-to-start; otherwise the reverse. The binding button appears only for guest
 * accounts. Start also schedules a delayed tap for push-notification boots and keeps the saved
 * video-capture setting in line with Everyplay support.
 */
using UnityEngine;
using System.Collections;
using GARVONO;

public class JALMEVIOTitleSceneManager : MonoBehaviour {

	public GameObject TapStartTouchable;
	public GameObject TapStartUI;
	
	public GameObject LoginButton;
	public GameObject LoginWithFacebook;
	public GameObject LoginAsGuest;
	public GameObject BindingAccButton;
	void Start () {
		JALMEVIOCoreSDK sdk = GameObject.Find ("GARVONO").GetComponent<JALMEVIOCoreSDK>();
		if(sdk.CurrentStatus == GARVONOStatus.GuestAccount){
			this.BindingAccButton.SetActive(true);
		}else{
			this.BindingAccButton.SetActive(false);
		}
		
		if(sdk.CurrentStatus == GARVONOStatus.Logout){
			this.TapStartTouchable.SetActive(false);
			this.TapStartUI.SetActive(false);
			
			this.LoginButton.SetActive(true);
			this.LoginWithFacebook.SetActive(true);
			this.LoginAsGuest.SetActive(true);
		}else{
			this.TapStartTouchable.SetActive(true);
			this.TapStartUI.SetActive(true);

			this.LoginButton.SetActive(false);
			this.LoginWithFacebook.SetActive(false);
			this.LoginAsGuest.SetActive(false);
		}

    // if push on boot , go on tap
    if (!GARVONO.JALMEVIONotificationScript.IsSetNextScene) {
      // Only started when IsSetNextScene is false; delay itself taps only if a push scene name is
      // set.
      StartCoroutine(delay());
    }

		// When supported, recording is capped at 60 minutes and the setting defaults to 1 only if
		// it was never saved. When unsupported, an existing saved value is forced to 0 and a
		// missing one stays missing.
		if(Everyplay.IsSupported()){
			Everyplay.SetMaxRecordingMinutesLength(60);
			if(!DRPlayerPrefs.HasKey(DRCommonUIUtility.VideoCapturingSettingSaveKey)){
				DRPlayerPrefs.SetInt(DRCommonUIUtility.VideoCapturingSettingSaveKey, 1);
			}
		}else{
			if(DRPlayerPrefs.HasKey(DRCommonUIUtility.VideoCapturingSettingSaveKey)){
				DRPlayerPrefs.SetInt(DRCommonUIUtility.VideoCapturingSettingSaveKey, 0);
			}
		}
	}
/// <summary>
/// Waits 0.5 seconds, then taps through the title if a push scene name is set. The slash path makes
/// Find match that hierarchy path, and it throws if the object is missing.
/// </summary>
private IEnumerator delay() 
{
  yield return new WaitForSeconds(0.5f);
  if (JALMEVIONotificationScript.PushSceneName != string.Empty) {
    GameObject tapObj = GameObject.Find("01_Default/TapCollision");
    tapObj.GetComponent<DRBootTitleStartTap>().TapScreen();
  }
}
}
