// Stand-in for EZ GUI: buttons, a two-state toggle, packed sprites, sprite text and a scroll list.
using UnityEngine;

public class AutoSpriteControlBase : MonoBehaviour
{
	public bool controlIsEnabled = true;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";

	// Host-facing: a tap. A disabled or hidden control ignores it; else the handler is invoked.
	public virtual void Tap()
	{
		if (controlIsEnabled && gameObject.active && scriptWithMethodToInvoke != null)
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0f);
	}
}

public class UIButton : AutoSpriteControlBase
{
	public string Text { get; set; } = "";
}

public class UIStateToggleBtn : AutoSpriteControlBase
{
	public int StateNum { get; private set; }

	public void SetToggleState(int stateNum) { StateNum = stateNum; }

	public override void Tap()
	{
		if (controlIsEnabled && gameObject.active)
			StateNum = (StateNum + 1) % 2;
		base.Tap();
	}
}

public class PackedSprite : MonoBehaviour
{
	public Color color;
	internal string anim;

	public void PlayAnim(string name) { anim = name; }
	public void SetColor(Color c) { color = c; }
}

public class SpriteText : MonoBehaviour
{
	internal bool hidden;

	public string Text { get; set; } = "";

	public void Hide(bool tf) { hidden = tf; }
}

// The list's items are the children of its object.
public class UIScrollList : MonoBehaviour
{
	internal Transform snapped;

	public Transform SnappedItem { get { return snapped; } }

	public void ScrollToItem(int index, float scrollTime) { snapped = transform.children[index]; }
}
