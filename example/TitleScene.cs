/*
 * Build makes the title scene's objects in code and returns them through the TitleScene fields. It
 * first destroys the roots of the scene held in the static loaded field, then reuses or creates
 * "GARVONO", lays out the UI with Child, and gives each account button a GARVONOViewController
 * through AddView. AddView's six popups are created by Prefab under the prefabs holder, so prefabs
 * must exist before the first AddView call.
 */
using GARVONO;
using UnityEngine;

/// <summary>
/// What the title scene holds, built as the scene file would: the "GARVONO" SDK object, the title root down
/// to TapCollision, TapCollision and the account buttons with GARVONOViewController and its popup prefabs, and the
/// JALMEVIOTitleSceneManager. Prefabs sit under an inactive holder; their copies are the popups shown.
/// Building the scene again unloads the one built before, as loading a scene does; "GARVONO" stays loaded.
/// </summary>
public class TitleScene
{
	private static TitleScene loaded;
	private GameObject[] roots;
	private GameObject prefabs;
	public GameObject Garvono;
	public JALMEVIOCoreSDK Sdk;
	public JALMEVIODataObject Data;
	public GameObject TapCollision;
	public GameObject TapStartUI;
	public GARVONOViewController View;
	public JALMEVIOTitleSceneManager Manager;
	public DRBootTitleCacheClearButton CacheButton;
	public GameObject LoginButton, FacebookButton, GuestButton, BindingButton;

	public static TitleScene Build()
	{
		if (loaded != null)
		{
			foreach (GameObject old in loaded.roots)
			{
				if (old == null) continue;
				// Unity's Object.Destroy takes effect only after the current update, so each old
				// root is deactivated first to stop it acting in the meantime; null entries are
				// skipped because a destroyed object compares equal to null.
				old.SetActive(false);
				Object.Destroy(old);
			}
			Host.Frame(0f);
		}
		TitleScene scene = new TitleScene();
		DRTemporaryGameData.DRSceneNameHistory.NowSceneName = "BootTitleScene";
		// GameObject.Find returns only an active object, so a "GARVONO" left by an earlier Build
		// is reused with its data and SDK, and only the first Build adds them.
		scene.Garvono = GameObject.Find("GARVONO");
		if (scene.Garvono == null)
		{
			scene.Garvono = new GameObject("GARVONO");
			JALMEVIODataObject data = scene.Garvono.AddComponent<JALMEVIODataObject>();
			data.JALMEVIOGameID = "18";
			data.JALMEVIOCountryID = "TH";
			data.JALMEVIOGameVersion = "1.0.0";
			scene.Garvono.AddComponent<JALMEVIOCoreSDK>();
		}
		scene.Data = scene.Garvono.GetComponent<JALMEVIODataObject>();
		scene.Sdk = scene.Garvono.GetComponent<JALMEVIOCoreSDK>();
		loaded = scene;
		GameObject attach = new GameObject("AttachUI");
		scene.prefabs = new GameObject("TitlePrefabs");
		// The holder is deactivated before anything is parented to it, so every prefab is inactive
		// in the hierarchy and, under Unity's rules, its components get no Awake or OnEnable while
		// it stays there.
		scene.prefabs.SetActive(false);

		GameObject root = new GameObject("BootTitleSceneRoot");
		// Only these three roots are destroyed by a later Build; "GARVONO" is not among them.
		scene.roots = new[] { attach, scene.prefabs, root };
		GameObject ui = Child(Child(Child(root, "D01 - X2000 - 2DCommonUI"), "2DUI"), "01_Default");
		scene.TapCollision = Child(ui, "TapCollision");
		scene.TapCollision.AddComponent<DRBootTitleStartTap>();
		// Each AddView makes its own six popup prefabs, so the four calls here leave four
		// same-named copies of each popup under TitlePrefabs.
		scene.AddView(scene.TapCollision);
		scene.TapStartUI = Child(ui, "TapStartLabel");
		scene.CacheButton = Child(ui, "CacheClearButton").AddComponent<DRBootTitleCacheClearButton>();

		scene.LoginButton = Child(ui, "JALMEVIOLoginButton");
		scene.View = scene.AddView(scene.LoginButton);
		scene.FacebookButton = Child(ui, "JALMEVIOFacebookButton");
		scene.GuestButton = Child(ui, "JALMEVIOGuestButton", false);
		scene.AddView(scene.GuestButton);
		scene.BindingButton = Child(ui, "JALMEVIOBindingAccButton", false);
		scene.AddView(scene.BindingButton);

		scene.Manager = Child(root, "TitleSceneManager").AddComponent<JALMEVIOTitleSceneManager>();
		// These fields are set after AddComponent, so they are still unset while the manager's
		// Awake and OnEnable run.
		scene.Manager.TapStartTouchable = scene.TapCollision;
		scene.Manager.TapStartUI = scene.TapStartUI;
		scene.Manager.LoginButton = scene.LoginButton;
		scene.Manager.LoginWithFacebook = scene.FacebookButton;
		scene.Manager.LoginAsGuest = scene.GuestButton;
		scene.Manager.BindingAccButton = scene.BindingButton;
		return scene;
	}

	/// <summary>A view controller with the popup prefabs of the scene.</summary>
	private GARVONOViewController AddView(GameObject button)
	{
		GARVONOViewController view = button.AddComponent<GARVONOViewController>();
		view.LoginPopupObj = Prefab<GARVONOLoginPopup>("PopUpJALMEVIOLogin", (p, o) => { p.userNameInput = Input(o, "UserName"); p.passwordInput = Input(o, "Password"); });
		view.SignupPopupObj = Prefab<GARVONOSignupPopup>("PopUpJALMEVIOSignup", (p, o) =>
		{
			p.userNameInput = Input(o, "UserName"); p.passwordInput = Input(o, "Password"); p.confirmPasswordInput = Input(o, "ConfirmPassword");
			p.emailInput = Input(o, "Email"); p.confirmEmailInput = Input(o, "ConfirmEmail");
		});
		view.ConfirmGuestPopupObj = Prefab<GARVONOConfirmGuestPopup>("PopUpJALMEVIOConfirmGuest", (p, o) => { });
		view.BindingAccountPopupObj = Prefab<GARVONOBindingAccountPopup>("PopUpJALMEVIOBindingAccount", (p, o) =>
		{
			p.userNameInput = Input(o, "UserName"); p.emailInput = Input(o, "Email"); p.confirmEmailInput = Input(o, "ConfirmEmail");
		});
		view.ChooseLanguagesPopupObj = Prefab<GARVONOSelectLanguagesPopup>("PopUpJALMEVIOSelectLanguages", (p, o) =>
		{
			// CacheButton is read when this lambda runs inside AddView, so each popup gets
			// whatever the field holds at that moment.
			p.EngBG = Child(o, "EngBG").AddComponent<UISprite>(); p.ThaiBG = Child(o, "ThaiBG").AddComponent<UISprite>(); p.cacheButton = CacheButton;
			p.EngBG.spriteName = "eng-normal"; p.ThaiBG.spriteName = "th-normal";
		});
		view.JALMEVIOSetting = Prefab<GARVONOSettingPopup>("PopUpJALMEVIOSetting", (p, o) => { p.cacheButton = CacheButton; });
		return view;
	}

	private GameObject Prefab<T>(string name, System.Action<T, GameObject> wire) where T : DRPopUpWindowBase, new()
	{
		GameObject prefab = Child(prefabs, name);
		prefab.AddComponent<UIPanel>();
		wire(prefab.AddComponent<T>(), prefab);
		return prefab;
	}

	private static UIInput Input(GameObject parent, string name)
	{
		return Child(parent, name).AddComponent<UIInput>();
	}

	/// <summary>
	/// Always creates a new object, even if the parent already has a child of that name; active
	/// false deactivates only this object, which also hides anything later parented under it.
	/// </summary>
	private static GameObject Child(GameObject parent, string name, bool active = true)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		if (!active) child.SetActive(false);
		return child;
	}
}
