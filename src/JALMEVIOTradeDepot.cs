/*
 * Opens an exchange tab once a transition completes. The tab is chosen by a static value that must
 * be set beforehand: 1 opens hero, 2 material and 3 ticket, while any other value does nothing.
 */
using UnityEngine;

public class JALMEVIOTradeDepot : MonoBehaviour {

	/// <summary>
	/// Static, so it is shared by all instances and outlives any one depot object.
	/// </summary>
	public static int JALMEVIODepotTapType = 0;
	public void TransitionCompleted(){
		switch(JALMEVIODepotTapType){
		case 1 :
			// Reset to 0 before the click, so a later transition does nothing unless the value is
			// set again.
			JALMEVIODepotTapType = 0;
			GameObject heroButton = this.transform.FindChild("Buttons/HeroButton").gameObject;
			this.transform.FindChild("Buttons").GetComponent<DRGachaTopExchangeTabButtonMessageReceiver>()._OnClickExchangeTabHeroButton(heroButton);
			break;
		case 2 :
			JALMEVIODepotTapType = 0;
			GameObject materialButton = this.transform.FindChild("Buttons/MaterialButton").gameObject;
			this.transform.FindChild("Buttons").GetComponent<DRGachaTopExchangeTabButtonMessageReceiver>()._OnClickExchangeTabMaterialButton(materialButton);
			break;
		case 3 :
			JALMEVIODepotTapType = 0;
			GameObject ticketButton = this.transform.FindChild("Buttons/TicketButton").gameObject;
			
			this.transform.FindChild("Buttons").GetComponent<DRGachaTopExchangeTabButtonMessageReceiver>()._OnClickExchangeTabTicketButton(ticketButton);
			break;
		default :
			break;
		}

	}
}
