// Replacement for NGUI (not available): widgets (rect, widget, label, sprites, panel, font) that keep their state.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[SerializeField] protected float mAlpha = 1f;
	public virtual float alpha { get { return mAlpha; } set { mAlpha = value; } }
}

public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }

	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
	}
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;
}

public class UIBasicSprite : UIWidget
{
	[SerializeField] float mFillAmount = 1f;
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
}

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D;
	public Sprite nextSprite { get { return sprite2D; } set { sprite2D = value; } }
}

public class UIDrawCall
{
	public enum Clipping { None, SoftClip }
}

public class UIPanel : UIRect
{
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector2 clipSoftness = new Vector2(4f, 4f);
}

public class UIFont : MonoBehaviour
{
	public UIFont replacement;
}
