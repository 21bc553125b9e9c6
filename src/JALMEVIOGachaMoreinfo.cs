/*
 * Opens a web view with a localized gacha information title, using the URL held by the list node
 * controller two levels above this object.
 */
using UnityEngine;
using DRData;

/// <summary>
/// more detail of gacha
/// </summary>
public class JALMEVIOGachaMoreinfo : MonoBehaviour
{
	public JALMEVIOGachaMoreinfo()
	{
	}

	public void OnShowMoreinfo()
	{
		DRGachaTopTicketGachaListNodeController gachaTop = transform.parent.parent.gameObject.GetComponent<DRGachaTopTicketGachaListNodeController>();
		DRWebViewSceneController.OpenWebViewScene(gachaTop.jalmevioURL, Localization.Get("jalmevio_Gacha_Information"), true);
	}
}
