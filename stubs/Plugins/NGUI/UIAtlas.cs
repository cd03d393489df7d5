// Stand-in for NGUI's UIAtlas and UISpriteData: a named list of sprite rectangles on one material.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int x, y, width, height;
	public int paddingLeft, paddingRight, paddingTop, paddingBottom;
}

public class UIAtlas : MonoBehaviour
{
	[SerializeField] Material material;
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

	public Material spriteMaterial { get { return material; } set { material = value; } }

	public List<UISpriteData> spriteList { get { return mSprites; } set { mSprites = value ?? new List<UISpriteData>(); } }

	/// <summary>
	/// Searches only its own list. NGUI's UIAtlas first defers to a replacement atlas.
	/// </summary>
	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData s in mSprites) if (s.name == name) return s;
		return null;
	}
}
