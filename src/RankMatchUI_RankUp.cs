/*
 * Builds the promotion match display. A BattleChart is sized to the current rank's match_count,
 * filled with a win or loss for each promotion match already played, and marked at the next one.
 * The rank icon is then downloaded and shown the same way as in the gauge panel. The requested
 * paths are kept so RemoveAssets can release them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Wizard;
using CutePackage = Cute;

/// <summary>
/// ランクアップ機能
/// </summary>
public class RankMatchUI_RankUp : MonoBehaviour
{
	/// <summary>
	/// Cell width given to the chart before Create.
	/// </summary>
	private const float ORB_CELL_WIDTH = 85.5f;
	[SerializeField]
	private BattleChartUI BattleChart;	// バトルチャート
	[SerializeField]
	private UITexture RankIcon; // ランクアイコン

	/// <summary>
	/// 状況の更新 読み込み付き
	/// </summary>
	public IEnumerator UpdateStatusWithLoad()
	{
		// ランク情報を取得
		RankInfo matchInfo = Data.Load.data.rank_info_list[PlayerStaticData.UserRank - 1];

		// バトルチャート作成
		int current = PlayerStaticData.UserPromotionMatchCount;
		// The rank info comes from rank_info_list[UserRank - 1], so rank 1 reads element 0. Its
		// match_count sets how many chart cells are built.
		this.BattleChart.MatchCount = matchInfo.match_count;
		this.BattleChart.CellWidth = ORB_CELL_WIDTH;
		this.BattleChart.Create();
		// Waits one frame after Create before any results are written.
		yield return null;

		// チャートに結果を表示する
		for (int i = 0; i < current; ++i)
		{
			// Indices below current are the matches already played. With current 2, slots 0 and 1
			// get WIN or LOSE from UserPromotionIsWin, and SetCurrent(2) marks the third slot.
			this.BattleChart.SetMatch(i, PlayerStaticData.UserPromotionIsWin(i) ? BattleChartUI.eRESULT.WIN : BattleChartUI.eRESULT.LOSE);
		}
		// 現在行われたマッチの表示
		this.BattleChart.SetCurrent(current);

		// ランクアイコン更新
		this.RankIcon.mainTexture = null;
		
		// ユーザーのランクアイコンテクスチャのURL
		int currentRank = PlayerStaticData.UserRank;
		// Two-digit rank string used for both the download path and the load path.
		string iconPath = currentRank.ToString("00");
		// Replaced on each call. RemoveAssets releases only this latest list.
		resourcePathList = new List<string>
		{
			Cute.Toolbox.ResourcesManager.GetAssetTypePath(iconPath, Cute.ResourcesManager.AssetLoadPathType.RankIcon_256_256, false)
		};

		// テクスチャを読み込む
		yield return StartCoroutine(Cute.Toolbox.ResourcesManager.LoadAssetGroupAsync(resourcePathList));
		// Rebuilds the path with true for LoadObject, pairing with the false path that was
		// downloaded.
		System.Func<string, CutePackage.ResourcesManager.AssetLoadPathType, Object> load =
			(string path, Cute.ResourcesManager.AssetLoadPathType type) =>
			{
				return Cute.Toolbox.ResourcesManager.LoadObject(Cute.Toolbox.ResourcesManager.GetAssetTypePath(path, type, true), true);
			};
		this.RankIcon.mainTexture = load(iconPath, CutePackage.ResourcesManager.AssetLoadPathType.RankIcon_256_256) as Texture;
	}
		
	/// <summary>
	/// Null until UpdateStatusWithLoad runs, so RemoveAssets is a no-op before that.
	/// </summary>
	private List<string> resourcePathList;
	/// <summary>
	/// 子供のアセットを削除
	/// </summary>
	public void RemoveAssets()
	{
		if(resourcePathList != null)
		{
			// Releases the rank icon group from the last update.
			Cute.Toolbox.ResourcesManager.RemoveAssetGroup(resourcePathList);
		}
	}
}
