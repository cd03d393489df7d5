/*
 * Fills the rank gauge panel. IsMasterRank decides whether the title and value show master points
 * or battle points, and the gauge and next-rank label are hidden for master rank. The gauge
 * fraction is the points earned in the current rank divided by those points plus the points still
 * needed: 300 earned and 700 needed give 0.3. The float cast makes this a real division. The rank
 * icon is then downloaded, and the paths are kept so RemoveAssets can release the same group.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Wizard;
using CutePackage = Cute;

/// <summary>
/// ランクゲージ機能
/// </summary>
public class RankMatchUI_RankGage : MonoBehaviour
{
	[SerializeField]
	private UILabel BattlePointTitleLabel; // バトルポイント名ラベル
	[SerializeField]
	private UILabel BattleRateLabel; // バトルポイントラベル
	[SerializeField]
	private UIProgressBar RankMatchGage; // ランクゲージ
	[SerializeField]
	private UILabel NextNumLabel; // ねくすと
	[SerializeField]
	private UITexture RankIcon; // ランクアイコン

	[SerializeField]
	private UISprite NextIsRankUpMatch;	//次の試合がランクアップマッチならON

	/// <summary>
	/// 状況の更新 読み込み付き
	/// </summary>
	public IEnumerator UpdateStatusWithLoad()
	{
		// バトルポイントタイトルラベル
		this.BattlePointTitleLabel.text = Data.SystemText.Get(PlayerStaticData.IsMasterRank() ? "Common_0048" : "Common_0047");

		// バトルポイントラベル更新
		this.BattleRateLabel.text = (PlayerStaticData.IsMasterRank() ? PlayerStaticData.UserMasterPoint : PlayerStaticData.UserBattlePoint).ToString();
			
		// マスターランクならゲージを非表示
		this.RankMatchGage.gameObject.SetActive(!PlayerStaticData.IsMasterRank());
		// ゲージ進行度を設定
		this.RankMatchGage.value = (float)PlayerStaticData.UserBattlePointEachRank / (PlayerStaticData.UserBattlePointEachRank + PlayerStaticData.UserNextRankExp);
		
		// 次の段位のラベル更新
		// 最大ランクならなら "-" を表示させる
		string next = PlayerStaticData.IsMaxRank() ? "-" : PlayerStaticData.UserNextRankExp.ToString();
		// ランクマスターならラベルを非表示
		this.NextNumLabel.gameObject.SetActive(!PlayerStaticData.IsMasterRank());
		// At max rank the "-" string goes into the Battle_0012 text as its argument instead of the
		// remaining points.
		this.NextNumLabel.text = Data.SystemText.Get("Battle_0012", new string[] { next });

		// ランクアイコン更新
		this.RankIcon.mainTexture = null;
		// Hides the rank-up-match marker. Nothing in this method turns it back on.
		this.NextIsRankUpMatch.gameObject.SetActive(false);

		// ユーザーのランクアイコンテクスチャのURL
		int currentRank = PlayerStaticData.UserRank;
		// The rank is padded to two digits, so rank 5 becomes "05". The same string is used for
		// the download path and for LoadObject.
		string iconPath = currentRank.ToString("00");
		// Replaced on every call, so RemoveAssets releases only the most recent request.
		resourcePathList = new List<string>
		{
			Cute.Toolbox.ResourcesManager.GetAssetTypePath(iconPath, Cute.ResourcesManager.AssetLoadPathType.RankIcon_256_256, false)
		};

		// テクスチャを読み込む
		yield return StartCoroutine(Cute.Toolbox.ResourcesManager.LoadAssetGroupAsync(resourcePathList));
		// Rebuilds the path with true before LoadObject, matching the false path used for the
		// download.
		System.Func<string, CutePackage.ResourcesManager.AssetLoadPathType, Object> load =
			(string path, Cute.ResourcesManager.AssetLoadPathType type) =>
			{
				return Cute.Toolbox.ResourcesManager.LoadObject(Cute.Toolbox.ResourcesManager.GetAssetTypePath(path, type, true), true);
			};
		this.RankIcon.mainTexture = load(iconPath, CutePackage.ResourcesManager.AssetLoadPathType.RankIcon_256_256) as Texture;
	}

	/// <summary>
	/// Null until UpdateStatusWithLoad first builds it. RemoveAssets does nothing before then.
	/// </summary>
	private List<string> resourcePathList;
	/// <summary>
	/// 子供のアセットを削除
	/// </summary>
	public void RemoveAssets()
	{
		if(resourcePathList != null)
		{
			// Releases the rank icon group requested by the last update.
			Cute.Toolbox.ResourcesManager.RemoveAssetGroup(resourcePathList);
		}
	}
}
