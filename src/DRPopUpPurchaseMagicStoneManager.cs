/// <summary>
/// The magic-stone list shown in a popup.
/// </summary>
public class DRPopUpPurchaseMagicStoneManager : DRPurchaseMagicStoneListBase
{
	/// <summary>After a fatal purchase error the list is built again from the server's data.</summary>
	public void OnCloseFatalErrorPopUp()
	{
		ReCreateList();
	}
}
