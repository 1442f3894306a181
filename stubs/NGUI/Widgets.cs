// Stand-in for NGUI's widgets and panel (UIRect, UIWidget, UILabel, UISprite, UITexture, UIPanel).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	protected float mAlpha = 1f;
	public virtual float alpha { get { return mAlpha; } set { mAlpha = value; } }
}

public class UIWidget : UIRect
{
	protected Color mColor = Color.white;
	protected int mHeight = 100;
	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }
	public virtual Texture mainTexture { get { return null; } set { } }
}

public class UILabel : UIWidget
{
	// Laid-out height of one text line, in pixels.
	public int lineHeight = 20;
	string mText = "";
	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			mHeight = mText.Length == 0 ? 0 : mText.Split('\n').Length * lineHeight;
		}
	}
}

public abstract class UIBasicSprite : UIWidget { }

public class UISprite : UIBasicSprite
{
	public string spriteName;
}

public class UITexture : UIBasicSprite
{
	Texture mTexture;
	public override Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UIPanel : UIRect
{
	// Size of the panel's clip region (NGUI: baseClipRegion z/w).
	public Vector2 clipSize = new Vector2(1280f, 720f);
	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public Vector2 GetViewSize() { return clipSize; }
}
