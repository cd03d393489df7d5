/*
 * Fills one replay plate with a past battle's opponent, description and result, then waits for the
 * emblem and flag textures to be loaded elsewhere before applying them. Setup is a coroutine: the
 * caller fills the shared loadedTextures list, and Setup checks it once per frame. Calling Setup
 * again with another battle on the same plate ends the earlier wait. Pressing the replay button
 * runs the optional handler, plays a sound and requests the replay details for the stored battle
 * id. On response it stores the win flag and installs a new replay controller.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Wizard
{
	/// <summary>
	/// リプレイプレートのダイアログ
	/// </summary>
	public class ReplayDialogContent : MonoBehaviour
	{
		[SerializeField]
		private UITexture _emblemTexture;
		[SerializeField]
		private UITexture _countoryTexture;
		[SerializeField]
		private UILabel _nameLabel;
		[SerializeField]
		private UILabel _descriptionLabel;
		[SerializeField]
		private UILabel _classNameLabel;
		[SerializeField]
		private UISprite _classIconSprite;
		[SerializeField]
		private UILabel _winLabel;
		[SerializeField]
		private UILabel _loseLabel;

		/// <summary>
		/// リプレイポタン押下時に呼ぶデリゲード
		/// </summary>
		public Action OnClickReplayButton;

		/// <summary>
		/// バトルID
		/// </summary>
		private long _battle_id;
		/// <summary>
		/// Win flag of the shown battle, copied in Setup and published to the replay battle info
		/// when the detail request returns.
		/// </summary>
		private bool _is_win;

		public void ReplayButtonClicked()
		{
			// The external handler is optional and runs before the sound and the request.
			if (OnClickReplayButton != null) OnClickReplayButton();
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE_TRANS);
			var task = new ReplayDetailTask();
			task.SetParameter(
				PlayerStaticData.UserViewerID,
				this._battle_id
				);
			// The detail request uses the stored battle id, so it always refers to the battle last
			// passed to Setup.
			StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task
				, (result) =>
				{
					Wizard.Data.ReplayBattleInfo.is_win = this._is_win;
					GameMgr.GetIns()._ReplayControl = new Wizard.Replay.ReplayController();
				}
				, null, null, true, false));
		}

		/// <summary>
		/// 各アイテムの情報を登録
		/// </summary>
		public IEnumerator Setup(ReplayInfoItem item, List<string> loadedTextures)
		{
			// The id is stored first; the wait loop compares it with item.battle_id, so a later
			// Setup call for a different battle on this plate makes this coroutine stop.
			this._battle_id = item.battle_id;
			this._is_win= item.is_win;
			this._classNameLabel.text = GameMgr.GetIns().GetDataMgrIns().GetClanNameByKey(item.opponent_class_id);
			ClassCharaPrm.SetClassLabelSetting(this._classNameLabel, (CardBasePrm.ClanType)item.opponent_class_id);
			this._classIconSprite.spriteName = ClassCharaPrm.GetIconSpriteName((CardBasePrm.ClanType)item.opponent_class_id);
			this._nameLabel.text = item.opponent_name;
			{
				var descBattleType = GameMgr.GetIns().GetDataMgrIns().GetBattleNameFromMatchType(item.battle_type);
				var descClass = GameMgr.GetIns().GetDataMgrIns().GetClanNameByKey(item.class_id);
				var descDate = ConvertTime.ToLocal(item.battle_start_time, ConvertTime.FORMAT.TIME_DATE_SHORT);
				this._descriptionLabel.text = Wizard.Data.SystemText.Get(
					"Dia_Replay_002",
					descBattleType,
					descClass,
					descDate);
			}
			// Exactly one of the win and lose labels is left visible.
			if (item.is_win)
			{
				this._winLabel.gameObject.SetActive(true);
				this._loseLabel.gameObject.SetActive(false);
			}
			else
			{
				this._winLabel.gameObject.SetActive(false);
				this._loseLabel.gameObject.SetActive(true);
			}
			// Textures are cleared so the previous battle's emblem and flag don't stay visible
			// while the new ones are awaited.
			this._emblemTexture.mainTexture = null;
			this._countoryTexture.mainTexture = null;
			// Yields one frame at a time until loadedTextures holds the emblem path and, when
			// there is one, the country path.
			while (true)
			{
				if(item.battle_id != this._battle_id)
				{
					yield break;
				}
				// Paths built here with false are the keys looked up in loadedTextures; the paths
				// used to fetch the textures further down are built from the same ids with true.
				var emblemPath = Cute.Toolbox.ResourcesManager.GetAssetTypePath(item.opponent_emblem_id, Cute.ResourcesManager.AssetLoadPathType.Emblem_S, false);
				var countryPath = Cute.Toolbox.ResourcesManager.GetAssetTypePath(item.opponent_country_code, Cute.ResourcesManager.AssetLoadPathType.Country_S, false);
				if (!loadedTextures.Contains(emblemPath))
				{
					yield return null;
					continue;
				}
				// An empty country path means there is no flag to wait for.
				if (!string.IsNullOrEmpty(countryPath)
					&& !loadedTextures.Contains(countryPath))
				{
					yield return null;
					continue;
				}
				break;
			}
			{
				// エンブレム
				var emblemFetchPath = Cute.Toolbox.ResourcesManager.GetAssetTypePath(item.opponent_emblem_id, Cute.ResourcesManager.AssetLoadPathType.Emblem_S, true);
				// By this point the emblem's key path is in loadedTextures, so the texture is
				// fetched straight away.
				this._emblemTexture.mainTexture = Cute.Toolbox.ResourcesManager.LoadObject<Texture>(emblemFetchPath);
			}
			// Without a country code the flag texture stays empty, as cleared above.
			if (!string.IsNullOrEmpty(item.opponent_country_code))
			{
				// 国旗の設定
				var countryFetchPath = Cute.Toolbox.ResourcesManager.GetAssetTypePath(item.opponent_country_code, Cute.ResourcesManager.AssetLoadPathType.Country_S, true);
				this._countoryTexture.mainTexture = Cute.Toolbox.ResourcesManager.LoadObject<Texture>(countryFetchPath);
			}
		}
	}
}
