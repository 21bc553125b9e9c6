using UnityEngine;

/// <summary>
/// The trade depot's tab buttons: each shows its list and hides the others.
/// </summary>
public class DRGachaTopExchangeTabButtonMessageReceiver : MonoBehaviour
{
	public GameObject HeroList;
	public GameObject MaterialList;
	public GameObject TicketList;

	public void _OnClickExchangeTabHeroButton(GameObject button) { SelectTab(HeroList); }

	public void _OnClickExchangeTabMaterialButton(GameObject button) { SelectTab(MaterialList); }

	public void _OnClickExchangeTabTicketButton(GameObject button) { SelectTab(TicketList); }

	private void SelectTab(GameObject list)
	{
		HeroList.SetActive(list == HeroList);
		MaterialList.SetActive(list == MaterialList);
		TicketList.SetActive(list == TicketList);
	}
}
