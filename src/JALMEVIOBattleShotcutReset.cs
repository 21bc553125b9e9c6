using UnityEngine;
using DRData;

public class JALMEVIOBattleShotcutReset : MonoBehaviour
{
	public JALMEVIOBattleShotcutReset()
	{
	}

	/// <summary>
	/// Clears the shared target scene kept statically by JALMEVIOBattleShotcut.
	/// </summary>
	public void Reset()
	{
		JALMEVIOBattleShotcut.TempScene = string.Empty;
	}
}
