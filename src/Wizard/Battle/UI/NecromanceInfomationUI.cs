/*
 * Shows a class info panel with the player's discarded-card count. LoadResources queues a step
 * that builds the panel from a prefab, hidden and reading 0; SetUpEvent hooks the player's discard
 * and necromance events to refresh the count. Events may fire before the panel exists. In that
 * case UpdaateGraveCount only remembers the player, and the load step applies the count once the
 * label is built.
 */
using System.Collections.Generic;
using UnityEngine;
using Extensions;
using Wizard.Battle;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;
using Wizard.Battle.Info;

namespace Wizard.Battle.UI
{
	/// <summary>
	/// ネクロマンス構築物情報UI
	/// </summary>
	public class NecromanceInfomationUI : ClassInfomationUIBase
	{
		private GameObject _infomationUI;
		private int _graveCount;
		private UILabel _label1;
		private GameObject _icon;
		/// <summary>
		/// Set only when an update arrives before the label exists; the load step reads it to catch
		/// up.
		/// </summary>
		private BattlePlayerBase _player;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="battlePlayerBase">Battle player base.</param>
		public NecromanceInfomationUI(BattlePlayerBase battlePlayerBase) : base(battlePlayerBase)
		{
			_graveCount = 0;
		}

		/// <summary>
		/// 表示
		/// </summary>
		public override void Show()
		{
			base.Show();
			_infomationUI.SetActive(true);
		}


		/// <summary>
		/// 非表示
		/// </summary>
		public override void Hide()
		{
			base.Hide();
			_infomationUI.SetActive(false);
		}

		/// <summary>
		/// リソース読み込み
		/// </summary>
		/// <param name="parent">Parent.</param>
		/// <param name="isPlayer">If set to <c>true</c> is player.</param>
		public override VfxBase LoadResources(Transform parent, bool isPlayer)
		{
			SequentialVfxPlayer vfx = new SequentialVfxPlayer();
			vfx.Register(base.LoadResources(parent, isPlayer));
			// The panel is built only when this queued step runs, not when LoadResources is
			// called, so _infomationUI and _label1 stay null until then.
			vfx.Register(InstantVfx.Create(()=>
			{
				GameMgr.PrefabMgrIns().Load("UI/Battle/ClassInfomation_6");
				_infomationUI = NGUITools.AddChild(parent.gameObject, GameMgr.PrefabMgrIns().Get("UI/Battle/ClassInfomation_6"));
				_infomationUI.transform.parent = parent;
				_infomationUI.transform.localPosition = isPlayer ? PLAYER_CLASS_INFOMATION_POSITION : ENEMY_CLASS_INFOMATION_POSITION;
				
				_label1 = _infomationUI.transform.FindChild("Label_1").gameObject.GetComponent<UILabel>();
				_label1.text = "0";
				_label1.gameObject.SetActive(true);
				
				_icon = _infomationUI.transform.FindChild("Icon").gameObject;
				
				// アトラス適用
				List<GameObject> uiObjList = new List<GameObject>();
				uiObjList.Add(_infomationUI);
				UIManager.GetInstance().AttachAtlas(uiObjList);
				
				// Starts hidden whatever the count; Show makes it visible.
				_infomationUI.SetActive(false);
				
				if (_player != null)
				{
					UpdaateGraveCount(_player);
				}
			}));
			
			return vfx;
		}

		/// <summary>
		/// イベント登録
		/// </summary>
		/// <param name="player">Player.</param>
		public override void SetUpEvent(BattlePlayerBase player)
		{
			base.SetUpEvent(player);
			player.OnAddCemeteryAfterEvent += () =>
			{
				UpdaateGraveCount(player);
			};

			player.OnNecromance += (BattleCardBase, SkillProcessor) =>
			{
				UpdaateGraveCount(player);
			};
		}
		/// <summary>
		/// 文字列を更新
		/// </summary>
		/// <param name="player">Player.</param>
		private void UpdaateGraveCount(BattlePlayerBase player)
		{
			if (_label1 == null)
			{
				_player = player;
				return;
			}
			// Reads the live list size each time, e.g. three cards in CemetaryList shows "3".
			_label1.text = player.CemetaryList.Count.ToString();
			_label1.gameObject.SetActive(true);
		}
	}
}
