/// <summary>
/// The web view scene: it shows the page kept here.
/// </summary>
public class DRWebViewSceneController
{
	public static string Url { get; private set; } = string.Empty;
	public static string Title { get; private set; } = string.Empty;

	public static void OpenWebViewScene(string url, string title, bool flag)
	{
		Url = url;
		Title = title;
		DRCommonUIUtility.ChangeScene("WebViewScene");
	}
}
