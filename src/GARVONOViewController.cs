/*
 * Runs the account-login UI of a title screen. Button handlers open popups from the prefab fields,
 * and the popup callbacks read what the user typed and send login, guest, signup, Facebook and
 * account-binding requests to the core SDK. Awake initialises the SDK from the data component and
 * then registers this object as its delegate, so the SDK's replies arrive in the callback methods
 * here. Most requests first show a communication wait popup; each listed error code closes it and
 * shows an error popup. A successful login or Facebook login activates the title scene's tap
 * object and calls its JALMEVIOTapScreen, while guest and binding successes carrying a "data"
 * object, and any signup success, chain into a credentialed Login.
 */
using UnityEngine;
using System.Collections.Generic;
using GARVONO;

/// <summary>
/// Acts as the receiver for both popup button callbacks and SDK results, so the methods here split
/// into user-triggered requests and SDK replies.
/// </summary>
public class GARVONOViewController : MonoBehaviour, GARVONOInterface, JALMEVIOCoreSDKInterface
{
	/// <summary>
	/// Prefab cloned under this object by OnLoginButtonClick and by the code-101 retry in
	/// LoginCallback.
	/// </summary>
	public GameObject LoginPopupObj;
	public GameObject SignupPopupObj;
	public GameObject ConfirmGuestPopupObj;
	public GameObject ChooseLanguagesPopupObj;
	public GameObject BindingAccountPopupObj;
	public GameObject JALMEVIOSetting;
	/// <summary>
	/// Shared by every popup opener and by the code-101 retry; each one overwrites it with fresh
	/// defaults, so it only describes the most recently opened popup.
	/// </summary>
	private DRPopUpOriginalBox.Settings JALMEVIOLoginPopupSettings;
	/// <summary>
	/// Cached once in Awake and used for every request and status check below.
	/// </summary>
	private JALMEVIOCoreSDK sdk;
	/// <summary>
	/// Cached in Awake; it supplies the values passed to InitSDK.
	/// </summary>
	private JALMEVIODataObject sdkData;

	// Use this for initialization
	void Awake(){
		// Needs a scene object named "GARVONO" carrying both components; if it is absent, Find
		// returns null and Awake throws.
		this.sdk = GameObject.Find ("GARVONO").GetComponent<JALMEVIOCoreSDK>();
		this.sdkData = GameObject.Find("GARVONO").GetComponent<JALMEVIODataObject>();
		// The language is written into the data component before InitSDK, so initialisation uses
		// the current language rather than a stored one.
		this.sdkData.JALMEVIOLang = JALMEVIOFullBokkoUtils.GetLang();
		// Arguments are read from the data component in this order: game ID, language, country ID,
		// game version.
		this.sdk.InitSDK(this.sdkData.JALMEVIOGameID,this.sdkData.JALMEVIOLang, this.sdkData.JALMEVIOCountryID,this.sdkData.JALMEVIOGameVersion);
		//通知登録
		this.sdk.CoreSDKDelegate = this;
	}

	/// <summary>
	/// Opens the guest-confirmation popup as a child of this object. The default popup settings get
	/// the clone's UIPanel and a fixed placement, are handed to the popup component, and are then
	/// registered with DRPopUpUtility.Add.
	/// </summary>
	public void OnGuestButtonClick(){
		GameObject ConfirmGuestPopupobj = DRUtility.Instantiate(this.ConfirmGuestPopupObj,this.gameObject.transform);
		
		//OriginalBoxの設定
		JALMEVIOLoginPopupSettings = DRPopUpUtility.GetDefaultOriginalPopupSettings();
		DRCommonPopUpUIBase.OnCloseDelegateType onCloseDelegate = () => {
			OnConfirmPlayAsGuestClick();
		};
		JALMEVIOLoginPopupSettings.Panel = ConfirmGuestPopupobj.GetComponent< UIPanel >();
		
		// Uncentred at offset (0, 5); every popup opened by this class uses this same placement.
		JALMEVIOLoginPopupSettings.CenterPanel = false;
		JALMEVIOLoginPopupSettings.Location = new Vector2( 0f, 5f );
		//OriginalBoxの適用
		ConfirmGuestPopupobj.GetComponent< GARVONOConfirmGuestPopup >().Settings = JALMEVIOLoginPopupSettings;
		// OriginalBoxを登録
		DRPopUpUtility.Add( JALMEVIOLoginPopupSettings );
	}

	/// <summary>
	/// Starts guest login: shows the wait popup, refreshes the SDK language and calls LoginAsGuest.
	/// </summary>
	public void OnConfirmPlayAsGuestClick(){
		DRCommunicationPopUpUtility.Inst.CreateCommunicationWaitPopUp("Waiting for connecting...");
		// The language is refreshed right before each SDK request, so a language change made after
		// Awake is sent with the request.
		this.sdk.Lang = JALMEVIOFullBokkoUtils.GetLang();
		this.sdk.LoginAsGuest ();
	}
	/// <summary>
	/// Same popup setup as OnGuestButtonClick, applied to the language-selection popup.
	/// </summary>
	public void OnChooseLanguagesClick(){
		GameObject ChooseLanguagesPopupobj = DRUtility.Instantiate(this.ChooseLanguagesPopupObj,this.gameObject.transform);
		
		//OriginalBoxの設定
		JALMEVIOLoginPopupSettings = DRPopUpUtility.GetDefaultOriginalPopupSettings();
		DRCommonPopUpUIBase.OnCloseDelegateType onCloseDelegate = () => {
		};
		JALMEVIOLoginPopupSettings.Panel = ChooseLanguagesPopupobj.GetComponent< UIPanel >();
		
		JALMEVIOLoginPopupSettings.CenterPanel = false;
		JALMEVIOLoginPopupSettings.Location = new Vector2( 0f, 5f );
		//OriginalBoxの適用
		ChooseLanguagesPopupobj.GetComponent< GARVONOSelectLanguagesPopup >().Settings = JALMEVIOLoginPopupSettings;
		// OriginalBoxを登録
		DRPopUpUtility.Add( JALMEVIOLoginPopupSettings );
	}
	/// <summary>
	/// Same popup setup as OnGuestButtonClick, applied to the settings popup.
	/// </summary>
	public void OnOpenSetting(){
		GameObject settingPopupobj = DRUtility.Instantiate(this.JALMEVIOSetting,this.gameObject.transform);
		
		//OriginalBoxの設定
		JALMEVIOLoginPopupSettings = DRPopUpUtility.GetDefaultOriginalPopupSettings();
		DRCommonPopUpUIBase.OnCloseDelegateType onCloseDelegate = () => {
		};
		JALMEVIOLoginPopupSettings.Panel = settingPopupobj.GetComponent< UIPanel >();
		
		JALMEVIOLoginPopupSettings.CenterPanel = false;
		JALMEVIOLoginPopupSettings.Location = new Vector2( 0f, 5f );
		//OriginalBoxの適用
		settingPopupobj.GetComponent< GARVONOSettingPopup >().Settings = JALMEVIOLoginPopupSettings;
		// OriginalBoxを登録
		DRPopUpUtility.Add( JALMEVIOLoginPopupSettings );
	}
	
	/// <summary>
	/// Same popup setup as OnGuestButtonClick, applied to the login popup; the credentials are sent
	/// later by OnPressLoginCallback.
	/// </summary>
	public void OnLoginButtonClick ()
	{
		GameObject loginPopupobj = DRUtility.Instantiate(this.LoginPopupObj,this.gameObject.transform);
		
		//OriginalBoxの設定
		JALMEVIOLoginPopupSettings = DRPopUpUtility.GetDefaultOriginalPopupSettings();
		DRCommonPopUpUIBase.OnCloseDelegateType onCloseDelegate = () => {
			GARVONOSignupPopup jalmevioLogin = loginPopupobj.GetComponent<GARVONOSignupPopup>();
			string mailaddress = jalmevioLogin.GetUserMailAddress();
			string password = jalmevioLogin.GetPassword();
			this.sdk.Lang = JALMEVIOFullBokkoUtils.GetLang();
			this.sdk.Login(mailaddress, password);
		};
		JALMEVIOLoginPopupSettings.Panel = loginPopupobj.GetComponent< UIPanel >();
		
		JALMEVIOLoginPopupSettings.CenterPanel = false;
		JALMEVIOLoginPopupSettings.Location = new Vector2( 0f, 5f );
		//OriginalBoxの適用
		loginPopupobj.GetComponent< GARVONOLoginPopup >().Settings = JALMEVIOLoginPopupSettings;
		// OriginalBoxを登録
		DRPopUpUtility.Add( JALMEVIOLoginPopupSettings );
	}
	
	/// <summary>
	/// Same popup setup as OnGuestButtonClick, applied to the account-binding popup.
	/// </summary>
	public void OnBindingAccountClick(){
		GameObject bindingPopupobj = DRUtility.Instantiate(this.BindingAccountPopupObj,this.gameObject.transform);
		
		//OriginalBoxの設定
		JALMEVIOLoginPopupSettings = DRPopUpUtility.GetDefaultOriginalPopupSettings();
		DRCommonPopUpUIBase.OnCloseDelegateType onCloseDelegate = () => {
		};
		JALMEVIOLoginPopupSettings.Panel = bindingPopupobj.GetComponent< UIPanel >();
		
		JALMEVIOLoginPopupSettings.CenterPanel = false;
		JALMEVIOLoginPopupSettings.Location = new Vector2( 0f, 5f );
		//OriginalBoxの適用
		bindingPopupobj.GetComponent< GARVONOBindingAccountPopup >().Settings = JALMEVIOLoginPopupSettings;
		// OriginalBoxを登録
		DRPopUpUtility.Add( JALMEVIOLoginPopupSettings );
	}
	
	/// <summary>
	/// Chooses the login route from stored SDK state: when IsFBAccountStatus is true it goes
	/// through the Facebook login, otherwise it calls Login with no credentials.
	/// </summary>
	public void OnAutoLogin(){
		DRCommunicationPopUpUtility.Inst.CreateCommunicationWaitPopUp("Waiting for connecting...");
		this.sdk.Lang = JALMEVIOFullBokkoUtils.GetLang();
		if(this.sdk.IsFBAccountStatus){
			this.OnFacebookLoginButtonClick();
		}else{
			this.sdk.Lang = JALMEVIOFullBokkoUtils.GetLang();
			this.sdk.Login();
		}
	}
	
	/// <summary>
	/// Facebook login: shows the wait popup, refreshes the language and calls LoginWithFacebook.
	/// </summary>
	public void OnFacebookLoginButtonClick ()
	{
		DRCommunicationPopUpUtility.Inst.CreateCommunicationWaitPopUp("Waiting for conecting...");
		this.sdk.Lang = JALMEVIOFullBokkoUtils.GetLang();
		this.sdk.LoginWithFacebook();
	}
	
	/// <summary>
	/// Same popup setup as OnGuestButtonClick, applied to the signup popup.
	/// </summary>
	public void OnSignupButtonClick ()
	{
		GameObject signupPopupobj = DRUtility.Instantiate(this.SignupPopupObj,this.gameObject.transform);
		
		//OriginalBoxの設定
		JALMEVIOLoginPopupSettings = DRPopUpUtility.GetDefaultOriginalPopupSettings();
		DRCommonPopUpUIBase.OnCloseDelegateType onCloseDelegate = () => {

		};
		JALMEVIOLoginPopupSettings.Panel = signupPopupobj.GetComponent< UIPanel >();
		
		JALMEVIOLoginPopupSettings.CenterPanel = false;
		JALMEVIOLoginPopupSettings.Location = new Vector2( 0f, 5f );
		//OriginalBoxの適用
		signupPopupobj.GetComponent< GARVONOSignupPopup >().Settings = JALMEVIOLoginPopupSettings;
		// OriginalBoxを登録
		DRPopUpUtility.Add( JALMEVIOLoginPopupSettings );
	}
	
	// About from Login Button
	public void OnPressLoginCallback(GARVONOLoginPopup loginPopup){
		
		// Reads the credentials from the popup passed in, not from a looked-up object, and then
		// sends them to Login.
		string mailAddr = loginPopup.GetUserMailAddress();
		string password = loginPopup.GetPassword ();
		DRCommunicationPopUpUtility.Inst.CreateCommunicationWaitPopUp("Waiting for conecting...");
		this.sdk.Lang = JALMEVIOFullBokkoUtils.GetLang();
		this.sdk.Login (mailAddr, password);
	}
	
	// Press from singup button
	public void OnPressSignupCallback(GARVONOSignupPopup signupPopup){
		// The popup's mail-address field is read here as the user name.
		string username = signupPopup.GetUserMailAddress();
		string password = signupPopup.GetPassword ();
		string password_confirmation = signupPopup.GetConfirmPassword ();
		string email = signupPopup.GetEmail ();
		string email_confirmation = signupPopup.GetConfirmEmail();
		DRCommunicationPopUpUtility.Inst.CreateCommunicationWaitPopUp("Waiting for conecting...");
		this.sdk.Lang = JALMEVIOFullBokkoUtils.GetLang();
		// Signup takes its arguments in the order email, email confirmation, password, password
		// confirmation, which is not the order they are read above.
		this.sdk.Signup (email, email_confirmation, password, password_confirmation);
	}
	
	/// <summary>
	/// Sends the user name, the email and its confirmation, and the data component to
	/// BindingAccount.
	/// </summary>
	public void OnPressBindingAccountCallback(GARVONOBindingAccountPopup bindingAccountPopup){
		string username = bindingAccountPopup.GetUserName();
		string email = bindingAccountPopup.GetEmail ();
		string email_confirmation = bindingAccountPopup.GetConfirmEmail();
		DRCommunicationPopUpUtility.Inst.CreateCommunicationWaitPopUp("Waiting for conecting...");
		this.sdk.Lang = JALMEVIOFullBokkoUtils.GetLang();
		// The data component is looked up again here instead of using the one cached in Awake;
		// both come from the same "GARVONO" object.
		JALMEVIODataObject sdkData = GameObject.Find("GARVONO").GetComponent<JALMEVIODataObject>();
		this.sdk.BindingAccount(username, email, email_confirmation, sdkData);
	}
	
	/// <summary>
	/// Any non-empty Error closes the wait popup and shows a fixed connection-failure text instead
	/// of result.Message; an empty Error does nothing.
	/// </summary>
	public void HealthCheckCallback ( JALMEVIOCoreSDKResult result)
	{
		if(result.Error != string.Empty)
		{
			DRCommunicationPopUpUtility.Inst.OnNowPopUpClose();
			DRCommunicationPopUpUtility.Inst.CreateCommonErrorPopUp("Failed to connect to Game Server\nPlease try again later.");
		}
	}
	
	//ログインのレスポンス
	
	public void LoginCallback (JALMEVIOCoreSDKResult result)
	{
		// An empty Error is success. It sets the analytics tracker ID to the returned user name,
		// logs the account kind, closes any open login popup and triggers the title tap. The four
		// listed error codes close the wait popup and show an error; an Error matching none of
		// them takes no branch.
		if(result.Error == string.Empty)
		{
			// Finds the login popup by the name Unity gives a clone of the prefab; the result is
			// null when no login popup is open.
			GameObject jalmevioPopup = GameObject.Find("PopUpJALMEVIOLogin(Clone)");
			JALMEVIOAnalytic.setTrackerID(result.UserName);
			
			// The log label comes from IsShowBindingJALMEVIOAccountButton: true logs guest play,
			// false logs play with an account.
			if(sdk.IsShowBindingJALMEVIOAccountButton){
				// Apsalarを送る
				JALMEVIOAnalytic.Log(JALMEVIOAnalytic.TITLE_MAIN, "Play as Guest account");
			}else{
				// Apsalarを送る
				JALMEVIOAnalytic.Log(JALMEVIOAnalytic.TITLE_MAIN, "Play with jalmevio account");
			}
			if(jalmevioPopup != null){
				jalmevioPopup.GetComponent<GARVONOLoginPopup>().OnCloseButtonClick();
			}
			
			// Needs BootTitleSceneRoot and the exact child path below. If either is missing, Find
			// or FindChild returns null and the next member access throws.
			GameObject bootObj = GameObject.Find("BootTitleSceneRoot");
			DRBootTitleStartTap tapStart = bootObj.transform.FindChild("D01 - X2000 - 2DCommonUI/2DUI/01_Default/TapCollision").GetComponent<DRBootTitleStartTap>();
			
			// An inactive tap object is activated first; either way JALMEVIOTapScreen is called
			// exactly once.
			if(!tapStart.gameObject.activeSelf){
				tapStart.gameObject.SetActive(true);
				tapStart.JALMEVIOTapScreen();
			}else{
				tapStart.JALMEVIOTapScreen();
			}
		}else if(result.Error == "sdk-error"){
			DRCommunicationPopUpUtility.Inst.OnNowPopUpClose();
			DRCommunicationPopUpUtility.Inst.CreateCommonErrorPopUp(result.Message);
		}else if(result.Error == "network-error"){
			DRCommunicationPopUpUtility.Inst.OnNowPopUpClose();
			DRCommunicationPopUpUtility.Inst.CreateCommonErrorPopUp(result.Message);
		}else if(result.Error == "platform-error"){
			DRCommunicationPopUpUtility.Inst.OnNowPopUpClose();
			// For platform-error, JsonStr must parse to an object holding an "error" object;
			// otherwise the indexer or the following access throws.
			Dictionary<string, object> messageObject = Json.Deserialize(result.JsonStr) as Dictionary<string, object>;
			
			Dictionary<string, object> bodyObject = messageObject["error"] as Dictionary<string, object>;
			if(bodyObject.ContainsKey("code")){
				// The code is compared after ToString, so a numeric 101 in the JSON matches as
				// well as the string "101".
				if(bodyObject["code"].ToString() == "101"){
					//もう一度ログインPOPUPを表示する
					if(this.sdk.IsExistingUserStatus){
						DRCommunicationPopUpUtility.Inst.CreateCommonErrorPopUp(result.Message);
						if(GameObject.Find("PopUpJALMEVIOLogin(Clone)") == null){
							// Rebuilds the login popup with the same placement as
							// OnLoginButtonClick.
							GameObject loginPopupobj = DRUtility.Instantiate(this.LoginPopupObj,this.gameObject.transform);
							JALMEVIOLoginPopupSettings = DRPopUpUtility.GetDefaultOriginalPopupSettings();
							
							JALMEVIOLoginPopupSettings.Panel = loginPopupobj.GetComponent< UIPanel >();
							
							JALMEVIOLoginPopupSettings.CenterPanel = false;
							JALMEVIOLoginPopupSettings.Location = new Vector2( 0f, 5f );
							//OriginalBoxの適用
							loginPopupobj.GetComponent< GARVONOLoginPopup >().Settings = JALMEVIOLoginPopupSettings;
							// OriginalBoxを登録
							DRPopUpUtility.Add( JALMEVIOLoginPopupSettings );
						}
					}else{
						DRCommunicationPopUpUtility.Inst.CreateCommonErrorPopUp(result.Message);
					}
				}else{
					DRCommunicationPopUpUtility.Inst.CreateCommonErrorPopUp(result.Message);
				}
			}else{
				DRCommunicationPopUpUtility.Inst.CreateCommonErrorPopUp(result.Message);
			}
		}else if(result.Error == "servcie-unavailable-error"){
			DRCommunicationPopUpUtility.Inst.OnNowPopUpClose();
			DRCommunicationPopUpUtility.Inst.CreateCommonErrorPopUp(result.Message);
		}	
	}
	
	//ゲストアカウントでログインするやつ
	public void LoginAsGuestCallback( JALMEVIOCoreSDKResult result)
	{
		// On success the JSON is read from Message, not JsonStr. Its "data" object's username and
		// password go straight into a credentialed Login. Without "data" nothing further happens.
		if(result.Error == string.Empty)
		{
			Dictionary<string, object> messageObject = Json.Deserialize(result.Message) as Dictionary<string, object>;
			
			if(messageObject.ContainsKey("data")){
				Dictionary<string, object> bodyObject = messageObject["data"] as Dictionary<string, object>;
				// Both keys must be present in "data"; the dictionary indexer throws
				// KeyNotFoundException otherwise.
				string username = bodyObject["username"].ToString();
				string password = bodyObject["password"].ToString();
				this.sdk.Lang = JALMEVIOFullBokkoUtils.GetLang();
				this.sdk.Login(username, password);
			}
		}else if(result.Error == "sdk-error"){
			DRCommunicationPopUpUtility.Inst.OnNowPopUpClose();
			DRCommunicationPopUpUtility.Inst.CreateCommonErrorPopUp(result.Message);
		}else if(result.Error == "network-error"){
			DRCommunicationPopUpUtility.Inst.OnNowPopUpClose();
			DRCommunicationPopUpUtility.Inst.CreateCommonErrorPopUp(result.Message);
		}else if(result.Error == "platform-error"){
			DRCommunicationPopUpUtility.Inst.OnNowPopUpClose();
			DRCommunicationPopUpUtility.Inst.CreateCommonErrorPopUp(result.Message);
		}else if(result.Error  == "servcie-unavailable-error"){
			DRCommunicationPopUpUtility.Inst.OnNowPopUpClose();
			DRCommunicationPopUpUtility.Inst.CreateCommonErrorPopUp(result.Message);
		}
	}
	
	//サインアップのレスポンス
	public void SignupCallback (JALMEVIOCoreSDKResult result)
	{
		// Success closes the signup popup if one is found, then logs in.
		if(result.Error == string.Empty)
		{
			GameObject jalmevioPopup = GameObject.Find("PopUpJALMEVIOSignup(Clone)");
			if(jalmevioPopup != null){
				jalmevioPopup.GetComponent<GARVONOSignupPopup>().OnCloseButtonClick();
			}
			// Logs in with the UserName and Password carried by the result, not the values typed
			// into the popup.
			this.sdk.Login(result.UserName, result.Password);
		}else if(result.Error == "sdk-error"){
			DRCommunicationPopUpUtility.Inst.OnNowPopUpClose();
			DRCommunicationPopUpUtility.Inst.CreateCommonErrorPopUp(result.Message);
		}else if(result.Error == "network-error"){
			DRCommunicationPopUpUtility.Inst.OnNowPopUpClose();
			DRCommunicationPopUpUtility.Inst.CreateCommonErrorPopUp(result.Message);
		}else if(result.Error == "platform-error"){
			DRCommunicationPopUpUtility.Inst.OnNowPopUpClose();
			DRCommunicationPopUpUtility.Inst.CreateCommonErrorPopUp(result.Message);
		}else if(result.Error == "servcie-unavailable-error"){
			DRCommunicationPopUpUtility.Inst.OnNowPopUpClose();
			DRCommunicationPopUpUtility.Inst.CreateCommonErrorPopUp(result.Message);
		}
	}
	
	//アカウント連携のレスポンス
	public void BindingAccountCallback(JALMEVIOCoreSDKResult result)
	{
		// Success closes the binding popup if one is found, then logs in with the username and
		// password from the JSON "data" object in Message, as LoginAsGuestCallback does.
		if(result.Error == string.Empty)
		{
			GameObject jalmevioPopup = GameObject.Find("PopUpJALMEVIOBindingAccount(Clone)");
			if(jalmevioPopup != null){
				jalmevioPopup.GetComponent<GARVONOBindingAccountPopup>().OnCloseButtonClick();
			}
			
			Dictionary<string, object> messageObject = Json.Deserialize(result.Message) as Dictionary<string, object>;
			
			if(messageObject.ContainsKey("data")){
				Dictionary<string, object> bodyObject = messageObject["data"] as Dictionary<string, object>;
				string username = bodyObject["username"].ToString();
				string password = bodyObject["password"].ToString();
				this.sdk.Lang = JALMEVIOFullBokkoUtils.GetLang();
				this.sdk.Login(username, password);
			}
		}else if(result.Error == "sdk-error"){
			DRCommunicationPopUpUtility.Inst.OnNowPopUpClose();
			DRCommunicationPopUpUtility.Inst.CreateCommonErrorPopUp(result.Message);
		}else if(result.Error == "network-error"){
			DRCommunicationPopUpUtility.Inst.OnNowPopUpClose();
			DRCommunicationPopUpUtility.Inst.CreateCommonErrorPopUp(result.Message);
		}else if(result.Error == "platform-error"){
			DRCommunicationPopUpUtility.Inst.OnNowPopUpClose();
			DRCommunicationPopUpUtility.Inst.CreateCommonErrorPopUp(result.Message);
		}else if(result.Error == "servcie-unavailable-error"){
			DRCommunicationPopUpUtility.Inst.OnNowPopUpClose();
			DRCommunicationPopUpUtility.Inst.CreateCommonErrorPopUp(result.Message);
		}
	}
	
	//Facebookのレスポンス
	public void FacebookLoginCallback ( JALMEVIOCoreSDKResult result)
	{
		// Success is handled like LoginCallback with a fixed Facebook label and no login popup to
		// close. The error handling adds an "fb-error" branch.
		if(result.Error == string.Empty)
		{

			JALMEVIOAnalytic.setTrackerID(result.UserName);

			// Apsalarを送る
			JALMEVIOAnalytic.Log(JALMEVIOAnalytic.TITLE_MAIN, "Play with facebook");

			GameObject bootObj = GameObject.Find("BootTitleSceneRoot");
			DRBootTitleStartTap tapStart = bootObj.transform.FindChild("D01 - X2000 - 2DCommonUI/2DUI/01_Default/TapCollision").GetComponent<DRBootTitleStartTap>();
			
			if(!tapStart.gameObject.activeSelf){
				tapStart.gameObject.SetActive(true);
				tapStart.JALMEVIOTapScreen();
			}else{
				tapStart.JALMEVIOTapScreen();
			}
		}else if(result.Error == "sdk-error"){
			DRCommunicationPopUpUtility.Inst.OnNowPopUpClose();
			DRCommunicationPopUpUtility.Inst.CreateCommonErrorPopUp(result.Message);
		}else if(result.Error == "network-error"){
			DRCommunicationPopUpUtility.Inst.OnNowPopUpClose();
			DRCommunicationPopUpUtility.Inst.CreateCommonErrorPopUp(result.Message);
		}else if (result.Error == "fb-error") {
			DRCommunicationPopUpUtility.Inst.OnNowPopUpClose();
			if(sdk.IsFBAccountStatus){
				DRCommunicationPopUpUtility.Inst.OnNowPopUpClose();
				DRCommunicationPopUpUtility.Inst.CreateCommonErrorPopUp(result.Message);
			}else{
				DRCommunicationPopUpUtility.Inst.OnNowPopUpClose();
				DRCommunicationPopUpUtility.Inst.CreateCommonErrorPopUp(result.Message);
			}
		}else if(result.Error == "platform-error"){
			DRCommunicationPopUpUtility.Inst.OnNowPopUpClose();
			DRCommunicationPopUpUtility.Inst.CreateCommonErrorPopUp(result.Message);
		}else if(result.Error == "servcie-unavailable-error"){
			DRCommunicationPopUpUtility.Inst.OnNowPopUpClose();
			DRCommunicationPopUpUtility.Inst.CreateCommonErrorPopUp(result.Message);
		}
	}
}
