// Stand-in for the NGUI UI toolkit: widgets hold their state, buttons and checkboxes answer the
// touch messages (OnPress, OnClick) that the host sends. Plain: nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UISlicedSprite : UISprite { }

public class UIFilledSprite : UISprite
{
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Material material;
}

/// <summary>Sends functionName to target (its own object where none is set) on its trigger.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
	}
	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) Send();
	}
	void Send()
	{
		(target != null ? target : gameObject).SendMessage(functionName, gameObject);
	}
}

/// <summary>A click toggles it; a change sends functionName to eventReceiver with the new state.</summary>
public class UICheckbox : MonoBehaviour
{
	[SerializeField] bool isCheckedState;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	public bool isChecked
	{
		get { return isCheckedState; }
		set
		{
			if (isCheckedState == value) return;
			isCheckedState = value;
			if (eventReceiver != null) eventReceiver.SendMessage(functionName, value);
		}
	}

	void OnClick() { if (enabled) isChecked = !isChecked; }
}

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
	public int depthOffset;
}

public class UIPanel : MonoBehaviour { }

public class UIDraggablePanel : MonoBehaviour
{
	public void ResetPosition() { }
}

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;
}

public class UIGrid : MonoBehaviour
{
	public void Reposition() { }
}

public class TweenColor : MonoBehaviour
{
	public void Play(bool forward) { }
}

public class UIAtlas : MonoBehaviour { }

public class UIFont : MonoBehaviour { }
