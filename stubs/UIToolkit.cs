// Stand-in for prime31's UIToolkit, not the real library: each element keeps its image name, hidden,
// disabled, selected, text, parent and the last position call; a tap fires onTouchUpInside or flips a toggle.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIToolkit : MonoBehaviour
{
	public string texturePackerConfigName = "";
	public Material material;
	public List<UIObject> elements = new List<UIObject>();

	/// <summary>
	/// x, y and depth are ignored, so the sprite keeps no position until a positionFrom call,
	/// unlike UIToolkit, which places it at those coordinates.
	/// </summary>
	public UISprite addSprite(string imageName, int x = 0, int y = 0, int depth = 0)
	{
		return Add(new UISprite(), imageName);
	}

	internal T Add<T>(T element, string imageName) where T : UIObject
	{
		element.imageName = imageName;
		elements.Add(element);
		return element;
	}
}

public struct UIEdgeOffsets
{
	public int top, left, bottom, right;
	public UIEdgeOffsets(int offset) { top = left = bottom = right = offset; }
}

public class UIObject
{
	public string imageName;
	public bool hidden;
	public UIObject parentUIObject;
	public string position = "";

	/// <summary>What a tap on this element does; hidden or disabled elements take none.</summary>
	public virtual void tap() { }
	public virtual string description() { return imageName; }
	/// <summary>
	/// Does nothing here, whereas UIToolkit resizes the element.
	/// </summary>
	public void setSize(float width, float height) { }
	void At(string call) { position = call; }
	public void positionFromTop(float top) { At("top " + top); }
	public void positionFromBottom(float bottom) { At("bottom " + bottom); }
	public void positionFromLeft(float left) { At("left " + left); }
	public void positionFromTopLeft(float top, float left) { At("top-left " + top + " " + left); }
	public void positionFromTopRight(float top, float right) { At("top-right " + top + " " + right); }
	public void positionFromBottomLeft(float bottom, float left) { At("bottom-left " + bottom + " " + left); }
	public void positionFromBottomRight(float bottom, float right) { At("bottom-right " + bottom + " " + right); }
	public void positionFromCenter(float top, float left) { At("center " + top + " " + left); }
	public void positionCenter() { At("center"); }
}

public class UISprite : UIObject { }

public class UIButton : UISprite
{
	public bool disabled;
	public UIEdgeOffsets normalTouchOffsets, highlightedTouchOffsets;
	public event Action<UIButton> onTouchUpInside;

	/// <summary>
	/// highlightedFilename and the coordinates are ignored; only filename is kept.
	/// </summary>
	public static UIButton create(UIToolkit toolkit, string filename, string highlightedFilename, int x = 0, int y = 0)
	{
		return toolkit.Add(new UIButton(), filename);
	}
	public override void tap() { if (onTouchUpInside != null) onTouchUpInside(this); }
	public override string description() { return imageName + (disabled ? " [disabled]" : ""); }
}

public class UIToggleButton : UIButton
{
	public bool selected;
	public event Action<UIToggleButton, bool> onToggle;

	public static UIToggleButton create(UIToolkit toolkit, string filename, string selectedFilename, string highlightedFilename, int x = 0, int y = 0)
	{
		return toolkit.Add(new UIToggleButton(), filename);
	}
	public override void tap()
	{
		selected = !selected;
		if (onToggle != null) onToggle(this, selected);
	}
	public override string description() { return imageName + (selected ? " [selected]" : ""); }
}

public class UIText
{
	UIToolkit toolkit;
	public UIText(UIToolkit toolkit, string fontFilename, string textureFilename) { this.toolkit = toolkit; }
	public UITextInstance addTextInstance(string text, float x = 0, float y = 0)
	{
		return toolkit.Add(new UITextInstance { text = text }, "text");
	}
}

public class UITextInstance : UIObject
{
	public string text;
	public override string description() { return "text \"" + text + "\""; }
}
