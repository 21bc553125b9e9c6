using UnityEngine;

public class JALMEVIOTradeDepot : MonoBehaviour {

	/// <summary>
	/// Static, so another screen can set it before the transition. Values 1, 2 and 3 open the hero,
	/// material and ticket tabs; 0 opens nothing.
	/// </summary>
	public static int JALMEVIODepotTapType = 0;
	public void TransitionCompleted(){
		switch(JALMEVIODepotTapType){
		case 1 :
			// The value is reset before the tab opens, so it applies to one transition only.
			JALMEVIODepotTapType = 0;
			GameObject obj1 = this.transform.FindChild("Buttons/HeroButton").gameObject;
			this.transform.FindChild("Buttons").GetComponent<DRGachaTopExchangeTabButtonMessageReceiver>()._OnClickExchangeTabHeroButton(obj1);
			break;
		case 2 :
			JALMEVIODepotTapType = 0;
			GameObject obj2 = this.transform.FindChild("Buttons/MaterialButton").gameObject;
			this.transform.FindChild("Buttons").GetComponent<DRGachaTopExchangeTabButtonMessageReceiver>()._OnClickExchangeTabMaterialButton(obj2);
			break;
		case 3 :
			JALMEVIODepotTapType = 0;
			GameObject obj3 = this.transform.FindChild("Buttons/TicketButton").gameObject;
			
			this.transform.FindChild("Buttons").GetComponent<DRGachaTopExchangeTabButtonMessageReceiver>()._OnClickExchangeTabTicketButton(obj3);
			break;
		default :
			break;
		}

	}
}
