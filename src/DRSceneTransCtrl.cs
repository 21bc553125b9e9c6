/// <summary>
/// Pushes the next scene with a fade.
/// </summary>
public class DRSceneTransCtrl
{
	private static DRSceneTransCtrl inst;

	public static DRSceneTransCtrl Inst
	{
		get { return inst ?? (inst = new DRSceneTransCtrl()); }
	}

	public void PushScene(string sceneName, DRFadeManager.FadeType fadeType, bool a, bool b)
	{
		DRCommonUIUtility.ChangeScene(sceneName);
	}
}

public class DRFadeManager
{
	public enum FadeType { None, CircleFade }
}
