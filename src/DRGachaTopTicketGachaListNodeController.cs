using UnityEngine;

/// <summary>
/// A gacha of the gacha top list, with the page that tells more of it.
/// </summary>
public class DRGachaTopTicketGachaListNodeController : MonoBehaviour
{
	public string jalmevioURL = string.Empty;
}
