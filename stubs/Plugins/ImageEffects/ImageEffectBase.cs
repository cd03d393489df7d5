// Stand-in for Unity Standard Assets' image-effect base (ImageEffectBase), its ImageEffects.RenderDistortion helper
// and the BloomOptimized component: the effect material is made from the shader on first use and dropped on disable;
// a component without a shader turns itself off; drawing hands the parameters to the material and blits.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class ImageEffectBase : MonoBehaviour
	{
		public Shader shader;
		Material m_Material;

		protected virtual void Start()
		{
			if (shader == null) enabled = false;
		}

		protected Material material
		{
			get
			{
				if (m_Material == null)
				{
					m_Material = new Material(shader);
					m_Material.hideFlags = HideFlags.HideAndDontSave;
				}
				return m_Material;
			}
		}

		protected virtual void OnDisable()
		{
			if (m_Material != null) DestroyImmediate(m_Material);
		}
	}

	public static class ImageEffects
	{
		// Angle in degrees; center and radius in screen fractions.
		public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
		{
			material.SetFloat("_CenterX", center.x);
			material.SetFloat("_CenterY", center.y);
			material.SetFloat("_RadiusX", radius.x);
			material.SetFloat("_RadiusY", radius.y);
			material.SetFloat("_Angle", angle * Mathf.Deg2Rad);
			Graphics.Blit(source, destination, material);
		}
	}

	// Bloom over the frame the bloom camera renders into sourceRT; without a renderer it only holds that texture.
	public class BloomOptimized : MonoBehaviour
	{
		public RenderTexture sourceRT;
	}
}
