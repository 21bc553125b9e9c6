// Stand-in for the NGUI user-interface library: the widgets keep the values the scripts read and write;
// nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour { }

public class UIInput : MonoBehaviour
{
	public string value = string.Empty;
}

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public Color defaultColor = Color.white;
	public State state { get; private set; }

	public virtual void SetState(State state, bool instant) { this.state = state; }
}

public class UIButton : UIButtonColor
{
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	/// <summary>A disabled button shows the disabled state and takes no taps.</summary>
	public bool isEnabled
	{
		get { return enabled && state != State.Disabled; }
		set { SetState(value ? State.Normal : State.Disabled, true); }
	}
}

public class UIScrollBar : MonoBehaviour
{
	public float value;
}

public class UIScrollView : MonoBehaviour
{
	public UIScrollBar verticalScrollBar;
}

public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;
}
