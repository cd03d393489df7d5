// Stand-in for NGUI's UISprite, UITexture and UI2DSprite: widgets holding a sprite name/atlas, a texture or a Sprite.
using UnityEngine;

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

	[System.NonSerialized] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;
	[SerializeField] float mFillAmount = 1f;

	public Type type = Type.Simple;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

	public override Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : mMat; } set { mMat = value; } }

	public UISpriteData GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }

	// Takes the sprite's own pixel size when the atlas knows the sprite.
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sd = GetAtlasSprite();
		// Sliced and tiled sprites never resize here, while NGUI's UISprite resizes them too when
		// the sprite has no border, and scales by pixel size, rounding up to even numbers.
		if (sd != null && type != Type.Sliced && type != Type.Tiled)
			SetDimensions(sd.width + sd.paddingLeft + sd.paddingRight, sd.height + sd.paddingTop + sd.paddingBottom);
	}
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;
	[SerializeField] Shader mShader;
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public override Texture mainTexture
	{
		get { if (mTexture != null) return mTexture; Material m = material; return m != null ? m.mainTexture : null; }
		set { mTexture = value; }
	}

	public override Shader shader
	{
		get { if (mShader != null) return mShader; Material m = material; return m != null ? m.shader : null; }
		set { mShader = value; }
	}

	public Rect uvRect { get { return mRect; } set { mRect = value; } }

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Texture tex = mainTexture;
		if (tex != null) SetDimensions(tex.width, tex.height);
	}
}

public class UI2DSprite : UIWidget
{
	[SerializeField] Sprite mSprite;

	public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }
}
