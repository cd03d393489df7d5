/*
 * Applies a gradation-map colour post effect to the camera it sits on, limited by a stencil
 * reference. OnPreRender points the camera at a private screen-sized render texture with a 24-bit
 * depth buffer and remembers the previous target. OnRenderImage sets the gradation texture, U
 * offset and stencil value on the effect material, restores the remembered target and blits the
 * frame into it. OnDisable releases the private texture and restores the target.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	// 色調補正
	[ExecuteInEditMode]
	[AddComponentMenu("Image Effects/Color Adjustments/Selective Tone")]
	public class SelectiveTone : ImageEffectBase
	{
		public Texture	gradationMap;
		public float	uOffset;

		Camera m_PostEffectCamera = null;
		RenderTexture m_PrevRT = null;
		RenderTexture m_LocalRT = null;
		/// <summary>
		/// This stencil value is sent to the material as _StencilRef every frame.
		/// </summary>
		public int	markedRef = 1;

		protected override void Start()
		{
			base.Start();
			m_PostEffectCamera = GetComponent<Camera>();
		}

		protected override void OnDisable()
		{
			if(null != m_LocalRT) {
				// RTを戻す
				m_LocalRT.Release();
				m_LocalRT = null;
				m_PostEffectCamera.targetTexture = m_PrevRT;
			}
			base.OnDisable ();
		}

		// RTを設定
		void OnPreRender()
		{
			if(null == m_LocalRT) {
				// 専用のRT作成
				m_LocalRT = new RenderTexture(Screen.width, Screen.height, 24);
				m_LocalRT.name = "SelectiveToneRT";
				m_LocalRT.Create();
			}

			// ローカルRTを設定
			m_PrevRT = m_PostEffectCamera.targetTexture;
			m_PostEffectCamera.targetTexture = m_LocalRT;
		}

		// Renders the post process
		void OnRenderImage(RenderTexture source, RenderTexture destination)
		{
			// テクスチャ類を設定
			material.SetTexture("_GradationTex", gradationMap);
			material.SetFloat("_GradationOffsetU", uOffset);
			material.SetInt("_StencilRef", markedRef);	// ステンシルの値

			// RTを戻す
			m_PostEffectCamera.targetTexture = m_PrevRT;

			// 適用したものをポストエフェクト適用先のRTへ転送
			Graphics.Blit(source, m_PrevRT, material);
		}
	}
}
