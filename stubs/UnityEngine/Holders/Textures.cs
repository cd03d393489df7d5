// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture and Sprite: sizes and settings held, pixels kept in memory; nothing is drawn.
namespace UnityEngine
{
	public class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;

		protected Texture() { }

		public virtual int width { get { return m_Width; } }
		public virtual int height { get { return m_Height; } }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] m_Pixels;

		Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) { m_Width = width; m_Height = height; m_Pixels = new Color[width * height]; }

		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length != m_Width * m_Height) throw new System.ArgumentException("Texture2D.SetPixels: array size does not match the texture");
			m_Pixels = (Color[])colors.Clone();
		}
		public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }
		public void Apply() { /* the pixels live in memory only: nothing to upload */ }
	}

	public class RenderTexture : Texture
	{
		bool m_Created;

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { m_Width = width; m_Height = height; this.depth = depth; this.format = format; }

		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		/// <summary>
		/// Only a flag is set, and success is always reported; no texture memory is allocated.
		/// </summary>
		public bool Create() { m_Created = true; return true; }
		public void Release() { m_Created = false; }
		public bool IsCreated() { return m_Created; }
	}

	public sealed class Sprite : Object
	{
		/// <summary>
		/// A sprite here has no texture, rect or pivot, and it has no Sprite.Create to build one,
		/// unlike Unity.
		/// </summary>
		Sprite() { }
	}
}
