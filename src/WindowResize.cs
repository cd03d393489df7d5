/*
 * Clamps a requested window size to an aspect ratio between the 4:3 and 16:9 limits and to a
 * minimum height, then applies it. The clamped size goes to the quality manager, and the ratio
 * goes to the game camera and, in the battle scene, to the battle camera's field of view. Every
 * NGUI label is then re-laid out. Each manager is null-checked, so the call is harmless before
 * they exist.
 */
using UnityEngine;

public class WindowResize
{
	private static int _windowLastWidth = 0;
	private static int _windowLastHeight;

	#region Aspect
	private const int WINDOW_WIDTH_MIN = 128;
	private const int WINDOW_HEIGHT_MIN = 72;
	/// <summary>最大アスペクト比(これ以上横に広げられない)</summary>
	private const float ASPECT_RATIO_MAX = 1.7777778f;
	/// <summary>最小アスペクト比(これ以上横に狭くできない)</summary>
	private const float ASPECT_RATIO_MIN = 1.333f;
	#endregion

	/// <summary>
	/// 高さ設定から、本当に設定できる大きさと設定できるアスペクト比を取得
	/// </summary>
	private static Vector3 getFixedSize(int width, int height)
	{
		// 高さの最小値
		if (height < WINDOW_HEIGHT_MIN)
		{
			// Height is raised first so the ratio below never divides by zero. For example, (100,
			// 50) becomes (100, 72) with ratio 1.389, which is inside the limits.
			height = WINDOW_HEIGHT_MIN;
		}

		// 一旦アスペクト比を取得。
		var FixedAspectRatio = (float)width / (float)height;

		// アスペクト比を横広げるのを制限(4:3以下にできない)
		if (FixedAspectRatio < ASPECT_RATIO_MIN)
		{
			FixedAspectRatio = ASPECT_RATIO_MIN;

			if (width < WINDOW_WIDTH_MIN)
			{
				width = WINDOW_WIDTH_MIN;
			}

			// The narrow case keeps the width and derives the height: (1000, 1000) gives 1000 /
			// 1.333 = 750.2, truncated to 750. A width of 0 becomes 128, giving a height of 96.
			height = (int)(width / FixedAspectRatio);
		}

		// アスペクト比を横をつくるのを制限(16:9以上にできない)
		else if (FixedAspectRatio > ASPECT_RATIO_MAX)
		{
			FixedAspectRatio = ASPECT_RATIO_MAX;

			// The wide case keeps the height and derives the width: (3000, 1000) gives 1777.
			width = (int)(height * FixedAspectRatio);
		}

		return new Vector3(width, height, FixedAspectRatio);
	}

	public static void SetResolution(int newWidth, int newHeight)
	{
		// コードでの指定ができない解像度に切り詰める
		var FixedSize = getFixedSize(newWidth, newHeight);
		newWidth = (int)FixedSize.x;
		newHeight = (int)FixedSize.y;
		float FixedAspectRatio = FixedSize.z;

		// 設定
		if (Cute.Toolbox.QualityManager != null)
		{
			Cute.Toolbox.QualityManager.ChangeResolution(newWidth, newHeight, Screen.fullScreen);
		}

		// アスペクト比によるカメラ設定
		if (GameMgr.GetIns() != null)
		{
			GameMgr.GetIns().ChangeAspectRatio(FixedAspectRatio);
		}
		// バトルカメラの調整
		if (UIManager.GetInstance() != null && UIManager.GetInstance().GetCurrentScene() == UIManager.ViewScene.Battle)
		{
			if (BattleMgrBase.GetIns() != null)
			{
				BattleMgrBase.GetIns().ChangeCameraFieldOfView(FixedAspectRatio);
			}
		}

		// 更新
		var al = Object.FindObjectsOfType<UILabel>();
		for (int i = 0; i < al.Length; ++i)
		{
			al[i].UpdateNGUIText();
		}

		_windowLastWidth = Screen.width;
		_windowLastHeight = Screen.height;
	}

	public void Update()
	{
	}
}
