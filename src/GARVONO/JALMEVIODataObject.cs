/*
 * Holds per-device and per-user values passed in from the native Android or iOS side, plus static
 * settings shared by the whole game. The first instance to run Start becomes the singleton and
 * survives scene loads; later copies destroy themselves. When the app resumes, it asks a native
 * Java class for a pending scene name and URL scheme. The answers arrive through GetSceneName and
 * GetURLSchemeCallback, which switch scenes or open the gift box. EvraNexAPIClient keeps the
 * platform base URL and endpoint paths and rotates production hosts on failure.
 * JALMEVIOAuthentication checks sign-up input against fixed rules.
 */
using UnityEngine;
using System;
using System.Text;
using GARVONO;

namespace GARVONO
{
    /// <summary>
    /// Receive Data from user that pass a value from Android / iOS
    /// </summary>
    public class JALMEVIODataObject : MonoBehaviour
    {
        /// <summary>
        /// Raw token bytes; the hex form used by GetDeviceToken is kept separately in
        /// JALMEVIOHexDeviceToken.
        /// </summary>
        [HideInInspector]
        public byte[] JALMEVIODeviceToken;
        [HideInInspector]
        public string JALMEVIOUserID = string.Empty;
        [HideInInspector]
        public string JALMEVIOSessionKey = string.Empty;
        [HideInInspector]
        public string JALMEVIOPlatform = string.Empty;
        /// <summary>
        /// Left visible in the Inspector, unlike most fields here; these four are also cleared by
        /// ResetValue.
        /// </summary>
        public string JALMEVIOGameID = string.Empty;
        public string JALMEVIOLang = string.Empty;
        public string JALMEVIOCountryID = string.Empty;
        public string JALMEVIOGameVersion = string.Empty;
        /// <summary>
        /// Static copy of JALMEVIOLang, set by Start and refilled by Update whenever it is empty.
        /// </summary>
        public static string CurrentLang;
        [HideInInspector]
        public string GARVONOVersion = string.Empty;
        [HideInInspector]
        public string JALMEVIODeviceHash = string.Empty;
        [HideInInspector]
        public int JALMEVIORequestCode;

        /// <summary>
        /// Set only by AddAndroidInAppData and cleared by ResetValue.
        /// </summary>
        public string MBXinapp_data { get; private set; }
        [HideInInspector]
        public string JALMEVIOHexDeviceToken = string.Empty;
        [HideInInspector]
        public string JALMEVIOCarrier = string.Empty;


        /// <summary>
        /// Singleton Object Class
        /// </summary>
        private static JALMEVIODataObject singletonObj;
        [HideInInspector]
        public string JALMEVIOAndroidPackageID;
        [HideInInspector]
        public string IsFacebookEnable;

        /// <summary>
        /// Static and set to true only by SetBindingAccount; nothing in this class turns it back to
        /// false.
        /// </summary>
        [HideInInspector]
        public static bool IsBindingAccount = false;

        /// <summary>
        /// Static values shared by every instance and left untouched by ResetValue.
        /// </summary>
        public static string fullBokkoUserAgent = string.Empty;
        public static string fullBokkoSSID = string.Empty;
        public static string fullBokkoBaseHash = string.Empty;
        public static string fullBokkoDBPath = string.Empty;
        public static int fullBokkoPurchaseRate = 10;
        public static string PushSceneName = string.Empty;
        public static bool IsFullBokkoSessionExpired = false;
        public static bool fullBokkoIsTutorialEnd = true;
        public static string fullBokkoCurrency = string.Empty;
        public static string AIS_URL = string.Empty;

        public GameObject PlaystorePopup;
        private static bool isDestroy = false;

        /// <summary>
        /// Routes a scene name from a notification. BootTitleScene triggers the title tap,
        /// ResourceDownloadScene and BattleScene are only recorded, and any other name is pushed as
        /// a scene.
        /// </summary>
        public void remoteNotificationReceivedAtBackground(string pushSceneName)
        {
            PushSceneName = pushSceneName;

            if ( pushSceneName == "BootTitleScene" )
            {
                JALMEVIONotificationScript.PushSceneName = pushSceneName;
                // Looked up by full hierarchy path, so renaming any parent object makes this
                // return null and the tap is skipped.
                GameObject tapObj= GameObject.Find ("BootTitleSceneRoot/D01 - X2000 - 2DCommonUI/2DUI/01_Default/TapCollision");
                if ( tapObj!=null)
                {
                    tapObj.GetComponent<DRBootTitleStartTap>().TapScreen();
                }
            }
            else if( !( pushSceneName == "ResourceDownloadScene" || pushSceneName == "BattleScene" ) )
            {
                // Pushed with fade type None; the two boolean arguments are passed as true and
                // false.
                DRSceneTransCtrl.Inst.PushScene( pushSceneName, DRFadeManager.FadeType.None, true, false );
            }
        }


        /// <summary>
        /// Runs only on resume (pause false). The GameObject name is passed as a string, and so is
        /// the method name GetURLSchemeCallback, so renaming this object or that method breaks the
        /// match.
        /// </summary>
        private void OnApplicationPause(bool pause) 
        {
            if (!pause) 
            {
                AndroidJavaObject mbxgcm = new AndroidJavaObject("com.jalmevio.furubokkosea.MBXGCM");
                mbxgcm.Call("GetSceneName",gameObject.name);
                mbxgcm.Call("GetURLScheme",gameObject.name,"GetURLSchemeCallback");
                // Dispose releases the Java object reference at once instead of leaving it to
                // garbage collection.
                mbxgcm.Dispose();
            }

        }

        
        /// <summary>
        /// Callback from MBXGCM.
        /// </summary>
        /// <param name="scheme">Scheme.</param>
        private void GetURLSchemeCallback(string scheme)
        {
            // Only the "giftbox" scheme is handled; every other value is ignored.
            if (scheme == "giftbox") 
            {
                // Already on HomeScene, the gift popup is opened directly; from any other scene,
                // the flag is set and the game changes to HomeScene.
                if( DRTemporaryGameData.DRSceneNameHistory.NowSceneName == "HomeScene" )
                {
                    DRPresentListManager.IsForceOpenGiftBox = true;
                    GameObject menuWindow = GameObject.Find("MenuWindow");
                    if(menuWindow!=null)
                    {
                        menuWindow.SendMessage("OnGiftPopUpButtonClick");
                    }
                }   
                else
                {
                    // The flag is set before the scene change so it is already in place when
                    // HomeScene loads.
                    DRPresentListManager.IsForceOpenGiftBox = true;
                    DRCommonUIUtility.ChangeScene("HomeScene");
                }
            }
        }

        /// <summary>
        /// Callback from MBXGCM.
        /// </summary>
        /// <param name="sceneName">Scene name.</param>
        private void GetSceneName(string sceneName)
        {
            // An empty string means nothing is pending, so no scene change happens.
            if(sceneName!=string.Empty)
            {
                remoteNotificationReceivedAtBackground(sceneName);
            }
        }


        /// <summary>
        /// Keeps the first instance as the singleton and preserves it across scene loads; any later
        /// instance destroys its own GameObject.
        /// </summary>
        private void Start()
        {

            
            if (singletonObj == null)
            {
                singletonObj = this;
                DontDestroyOnLoad(gameObject);
                // CurrentLang is taken from the surviving instance's Inspector value.
                CurrentLang = singletonObj.JALMEVIOLang;
            }
            else
            {
                DestorySelf();
            }
        }     

        /// <summary>
        /// Returns the hex string form of the token, not the JALMEVIODeviceToken bytes.
        /// </summary>
        public string GetDeviceToken
        {
            get
            {
                return JALMEVIOHexDeviceToken;
            }
        }

        /// <summary>
        /// Android Data Transfer
        /// </summary>
        /// <param name="inapp_data">InApp data.</param>
        public void AddAndroidInAppData(string inapp_data)
        {
            // Throws FormatException if inapp_data is not valid Base64; the decoded bytes are read
            // as UTF-8.
            byte[] date_from_byte = Convert.FromBase64String(inapp_data);
            MBXinapp_data = Encoding.UTF8.GetString(date_from_byte);

        }

        /// <summary>
        /// Clears the user, session, language and version fields. Device token, hash, carrier and
        /// package values are kept.
        /// </summary>
        public void ResetValue()
        {
            JALMEVIOUserID = string.Empty;
            JALMEVIOSessionKey = string.Empty;
            JALMEVIOPlatform = string.Empty;
            JALMEVIOGameID = string.Empty;
            JALMEVIOLang = string.Empty;
            JALMEVIOCountryID = string.Empty;
            GARVONOVersion = string.Empty;
            JALMEVIOGameVersion = string.Empty;
            // Because JALMEVIOLang is also cleared above, Update keeps CurrentLang empty until
            // JALMEVIOLang is set again.
            CurrentLang = string.Empty;

            JALMEVIORequestCode = 0;
            MBXinapp_data = string.Empty;

        }


        /// <summary>
        /// Refills CurrentLang every frame while it is empty, such as after ResetValue.
        /// </summary>
        private void Update()
        {
            if (CurrentLang == string.Empty)
            {
                CurrentLang = JALMEVIOLang;
            }
        }

        /// <summary>
        /// Destroys the whole GameObject, not only this component.
        /// </summary>
        public void DestorySelf()
        {
            DestroyObject(gameObject);
        }

        public void SetBindingAccount()
        {
            IsBindingAccount = true;
        }
    }

    /// <summary>
    /// Keeps the active platform base URL and the endpoint paths appended to it, and can rotate
    /// among numbered production hosts.
    /// </summary>
    public class EvraNexAPIClient
    {
        private readonly string NO_RESULT_TAG = "No result from sever";


        public const string MODIFY_BASE_TESTSERVER_URL = "https://test.platform.example";
        public const string OTK_PRODCUTION_URL_AIS = "https://portal.platform.example/ais";

        #region Static Data
		/// <summary>
		/// Not readonly, because TryNextPlatformURL rewrites the host number in place.
		/// </summary>
		private static string MODIFY_BASE_PRODUCTION_URL = "https://api1.platform.example";

        public static string CHECK_PLATFORM_STATUS = "/system/status";
        public static bool isTestServer = false;

        /// <summary>
        /// Starts on production; ChangeToTestServer, ChangeToProduction and TryNextPlatformURL are
        /// the only code here that changes it.
        /// </summary>
        private static string URL = MODIFY_BASE_PRODUCTION_URL;
        
        public static string USING_PLATFORM_URL
        {
            get
            {
                return URL;
            }
            // Private, so the active URL can change only through the methods of this class.
            private set
            {
                URL = value;
            }
        }

        private GameObject activity;

        public static readonly string SUPPORT = string.Empty;
        public static readonly string USER_AGREEMENT_URL = "https://www.platform.example";
        public static readonly string FACEBOOK_URL = "https://www.facebook.com/ExampleGamePage/";
        public static readonly string LINE_URL = string.Empty;
        public static readonly string TWITTER_URL = string.Empty;

        public static byte[] UNIQUE_DIVICE_ID;

        #endregion

        #region API URL Endpoint

        public static string LOGIN_URL = "/api/account/login";
        public static string LOGOUT_URL = "/api/account/logout";
        public static string REGISTER_URL = "/api/account/register";
        public static string GET_USER_INFO_URL = "/api/account";
        public static string TRUE_CASH_CARD_URL = "/api/payment/trueMoneyRefill";
        public static string GET_PACKAGE = "/api/packages";
        public static string REQUEST_GUEST_URL = "/api/account/requestGuestAccount";
        public static string REQUEST_TIE_ACC_URL = "/api/account/requestTieAccount";
         public static string TIE_ACC_URL = "/api/account/tieAccountByEmail";
         public static string LOGIN_WITH_FACEBOOK = "/api/account/fb_connect";
         public static string PAYMENT_TRANSACTION_LOG = "/api/payment/transaction";
         public static string UPDATE_TRANSACTION_ANDROID_V3 = "/api/payment/androidIAP";
         public static string UPDATE_TRANSACTION_IOS_V3 = "/api/payment/iosIAP";

        public static string CREATE_TRANSACTION = "/api/payment/mobileCreate";
        public static string PAYMENT_UPDATE = "/api/payment/mobileUpdateV2";
        public static string GET_TRANSACTION_BY_TOKEN = "/api/payment/gettransactionidbytoken";
        private static string PAYMENT_URL = "http://www.platform.example/member";
        #endregion

        #region STATIC API Variable


        public static string HexDeviceTotken = string.Empty;
        public static string JALMEVIOMethodID = "1";

        private static readonly string TAG = "EvraNexAPIClient";

        public static void ChangeToProduction()
        {
            USING_PLATFORM_URL = MODIFY_BASE_PRODUCTION_URL;
        }

        public static void ChangeToTestServer()
        {
            USING_PLATFORM_URL = MODIFY_BASE_TESTSERVER_URL;
        }

        //PLATFORM URL Counter
        private static int currentPlatformURL = 1;
        private static int currentGameURL = 1;

        private static int counting = 1;

        /// <summary>
        /// Steps the production host number 1 to 2 to 3 and back to 1, and reloads URL each time.
        /// For example, "api1" becomes "api2" on the first call and "api3" on the second. The third
        /// call restores "api1" and returns false, meaning every host has been tried.
        /// </summary>
        public static bool TryNextPlatformURL()
        {
            // counting is static, so the rotation position is shared by every caller.
            counting++;
            string bufferStr = string.Empty;

            if(counting == 2)
            {
                //Replace URL
                bufferStr = MODIFY_BASE_PRODUCTION_URL.Replace("1", counting.ToString());
                // Replace swaps every "1" in the string, so the base URL must contain that digit
                // only in the host number.
                MODIFY_BASE_PRODUCTION_URL = bufferStr; 
                ResetURL();
                return true;
            }else if(counting == 3)
            {
                bufferStr = MODIFY_BASE_PRODUCTION_URL.Replace("2", counting.ToString());
                MODIFY_BASE_PRODUCTION_URL = bufferStr;
                ResetURL();
                return true;
            }else{
                //IS max for return false
                counting = 1;
                bufferStr = MODIFY_BASE_PRODUCTION_URL.Replace("3", counting.ToString());
                MODIFY_BASE_PRODUCTION_URL = bufferStr;
                ResetURL();
                // URL is reset to production even if ChangeToTestServer had switched it to the
                // test server.
                return false;
            }
        }

        /// <summary>
        /// Copies the current production base into the active URL, discarding any test-server
        /// choice.
        /// </summary>
        private static void ResetURL()
        {
            URL = MODIFY_BASE_PRODUCTION_URL;
        }

        #endregion
    }

    /// <summary>
    /// Authentication Class (User, Password, Email check)
    /// </summary>
    public class JALMEVIOAuthentication : MonoBehaviour
    {
        /// <summary>
        /// Allows 6 to 20 letters, digits, dashes, dots, @ or underscores.
        /// </summary>
        public const string USER_NAME_PATTERN = "^[a-zA-Z0-9-.@_]{6,20}$";
        /// <summary>
        /// Any 8 to 20 characters except a line break.
        /// </summary>
        public const string PASSWORD_PATTERN = "^.{8,20}$";
        /// <summary>
        /// Upper-case only, so callers must match it with IgnoreCase, as CheckEmail does. The
        /// ending needs at least two letters after the last dot.
        /// </summary>
        public const string EMAIL_PATTERN = @"^[A-Z0-9._%+-]+@[A-Z0-9.-]+\.[A-Z]{2,}$";

        /// <summary>
        /// Returns EMPTY only for an empty string; every other value, including null, returns OK.
        /// </summary>
        public JALMEVIOAuthenState CheckUserName(string userName)
        {
            if (userName == string.Empty)
            {
                return JALMEVIOAuthenState.EMPTY;
            }

            return JALMEVIOAuthenState.OK;
        }

        public JALMEVIOAuthenState CheckPassword(string password)
        {
            if (password == string.Empty)
            {
                return JALMEVIOAuthenState.EMPTY;
            }

            // A 7-character password returns NOT_MATCH_LENGTH, and so does a 21-character one; 8
            // to 20 characters return OK.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(PASSWORD_PATTERN);

            if (regex.IsMatch(password))
            {
                return JALMEVIOAuthenState.OK;
            }

            return JALMEVIOAuthenState.NOT_MATCH_LENGTH;
        }

        public JALMEVIOAuthenState CheckEmail(string email)
        {
            if (email == string.Empty)
            {
                return JALMEVIOAuthenState.EMPTY;
            }

            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(EMAIL_PATTERN, System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            if (regex.IsMatch(email))
            {
                return JALMEVIOAuthenState.OK;
            }

            return JALMEVIOAuthenState.WRONG_EMAIL_FORMAT;
        }
    }
}
