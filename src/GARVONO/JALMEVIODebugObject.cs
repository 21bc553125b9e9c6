/*
 * A debug-only component for switching language and server, which stores its choice in PlayerPrefs
 * and then quits the app. On Start it records the device locale and sets the server to "1" if none
 * is saved yet. ChangeLang toggles between en and th only after repeated calls. Each server-change
 * method saves a new server code, wipes the stored account keys and quits. The new choice
 * therefore takes effect on the next launch.
 */
using UnityEngine;
using System.Collections;

namespace GARVONO
{
    /// <summary>
    /// JALMEVIO debug object.(For change server)
    /// </summary>
    public class JALMEVIODebugObject : MonoBehaviour
    {

        private JALMEVIODataObject jalmevioDataObj;

        private GUIStyle style;

        /// <summary>
        /// Counts ChangeLang calls; the language flips only after the 20th call has been counted.
        /// </summary>
        private int counter = 0;

        private string currentLang = string.Empty;

        private string skipTutorial = "Skip Tutorial";

        private void Start()
        {
            currentLang = JALMEVIOUtilities.GetLocaleLanguages();
            // Rewritten from the device locale on every Start, so a language chosen by ChangeLang
            // lasts only until the next Start.
            PlayerPrefs.SetString("lang", currentLang);

            // Sets the server to "1" only when the key is absent, so a saved choice survives
            // restarts.
            if (!PlayerPrefs.HasKey ("server")) {
                PlayerPrefs.SetString ("server", "1"); //Production server
            }

            PlayerPrefs.Save();
        }

        public void ChangeLang()
        {
            // The first 20 calls only increment the counter. The 21st resets it to 0 and toggles
            // the language, so a tap gesture needs 21 taps.
            if (counter < 20)
            {
                counter ++;
                return;
            }
            else
            {
                // Any current value other than "en", such as one taken from the locale, becomes
                // "en".
                counter =  0;
            //Do Change lang
                if(currentLang == "en")
                    currentLang = "th";
                else
                    currentLang = "en";

                PlayerPrefs.SetString("lang",currentLang);
                PlayerPrefs.Save();
            
                // Quits after a 0.5-second delay; the coroutine runs only while this component's
                // GameObject is active.
                StartCoroutine(WaitForCloseApp());
            }
        }

        IEnumerator WaitForCloseApp()
        {
            yield return new WaitForSeconds(0.5f);
            Application.Quit();
        }

        /// <summary>
        /// Looks up each named object and destroys it only if it is present, so missing objects are
        /// skipped.
        /// </summary>
        private void DestroyOtherObject()
        {
            GameObject otherObj = GameObject.Find("__BgmObject");
            if(otherObj!=null)
            {
                GameObject.Destroy(otherObj);
            }
            otherObj = GameObject.Find("__SeObject");
            if(otherObj!=null)
            {
                GameObject.Destroy(otherObj);
            }

            otherObj = GameObject.Find("AppDriverObject");
            if(otherObj!=null)
            {
                GameObject.Destroy(otherObj);
            }
            otherObj = GameObject.Find("ButtonManager");
            if(otherObj!=null)
            {
                GameObject.Destroy(otherObj);
            }
            otherObj = GameObject.Find("PaymentObject");
            if(otherObj!=null)
            {
                GameObject.Destroy(otherObj);
            }

            otherObj = GameObject.Find("SystemLog");
            if(otherObj!=null)
            {
                GameObject.Destroy(otherObj);
            }

            otherObj = GameObject.Find("GAv4");
            if(otherObj!=null)
            {
                GameObject.Destroy(otherObj);
            }

        }

        /// <summary>
        /// Destroies the Account key is cookies clear.
        /// </summary>
         public void DeleteJALMEVIOAccount()
        {
            // These PlayerPrefs deletions are not saved here; the server-change methods call
            // PlayerPrefs.Save before reaching this point.
            PlayerPrefs.DeleteKey("crv");
            PlayerPrefs.DeleteKey("avo");
            PlayerPrefs.DeleteKey("mbxfb");
            PlayerPrefs.DeleteKey("playNow");

            // This key is removed through DRPlayerPrefs, not PlayerPrefs, and is saved there.
            DRPlayerPrefs.DeleteKey("jalmevio_ignoreUpload");
            DRPlayerPrefs.Save();
            
            Application.Quit();
        }


        /// <summary>
        /// Change next api create  to staging server
        /// </summary>
        public void ChangeStagingServer()
        {
            // Server codes are "1" production, "2" dev, "3" test and "4" staging. The value is
            // saved before the account wipe and quit.
            PlayerPrefs.SetString("server","4");
            PlayerPrefs.Save();
            DeleteJALMEVIOAccount();
            Application.Quit();
        }

        /// <summary>
        /// Change next api create  to production server
        /// </summary>
        public void ChangeProductionServer()
        {
            PlayerPrefs.SetString("server","1");
            PlayerPrefs.Save();
            DeleteJALMEVIOAccount();
            Application.Quit();
        }

        /// <summary>
        /// Change next api create to dev server
        /// </summary>
        public void ChangeDevServer()
        {
            PlayerPrefs.SetString("server","2");
            PlayerPrefs.Save();
            DeleteJALMEVIOAccount();
            Application.Quit();
        }

        /// <summary>
        /// Change next api create to test server
        /// </summary>
        public void ChagneTestServer()
        {
            PlayerPrefs.SetString("server","3");
            PlayerPrefs.Save();
            DeleteJALMEVIOAccount();
            Application.Quit();
        }
    }
}
