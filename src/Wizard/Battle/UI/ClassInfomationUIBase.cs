/*
 * Shows a hand-size counter for one battle player. LoadResources returns an effect whose action
 * loads the HandCount prefab, places it on the player or enemy side, sets the opening count and
 * hides it. SetUpEvent hooks the player's play, hand and cemetery events, so each of them rewrites
 * the label from HandCardList.Count. Show refreshes the count and reveals the widget, so Show and
 * Hide need the load effect to have run first.
 */
using System.Collections.Generic;
using UnityEngine;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.UI
{
	/// <summary>
	/// Class infomation user interface base.
	/// UIの表示が必要なクラス情報が故、UIに依存する。
	/// Viewとしてもよいが直接UIを表示を担当する。
	/// </summary>
	public class ClassInfomationUIBase:IClassInfomationUI
	{
		/// <summary>
		/// The bus.
		/// </summary>
		protected readonly BattlePlayerBase bus;
		GameObject _handCount;
		UILabel _handCountLabel;
		protected readonly Vector3 PLAYER_HANDCOUNT_POSITION = new Vector3 (100, 40, 0);
		protected readonly Vector3 PLAYER_CLASS_INFOMATION_POSITION = new Vector3 (100, 100, 0);
		protected readonly Vector3 ENEMY_HANDCOUNT_POSITION = new Vector3 (-100, -40, 0);
		protected readonly Vector3 ENEMY_CLASS_INFOMATION_POSITION = new Vector3 (-100, -100, 0);

		protected readonly int FIRST_HAND_COUNT = 3;

		public ClassInfomationUIBase (BattlePlayerBase battlePlayerBase)
		{
			bus = battlePlayerBase;
		}


		/// <summary>
		/// Show this instance.
		/// </summary>
		public virtual void Show ()
		{
			UpdateHandCardCount (bus);
			_handCount.SetActive (true);
		}

		/// <summary>
		/// Hide this instance.
		/// </summary>
		public virtual void Hide ()
		{
			_handCount.SetActive (false);
		}
		/// <summary>
		/// Loads the resources.
		/// </summary>
		/// <param name="parent">Parent.</param>
		/// <param name="isPlayer">If set to <c>true</c> is player.</param>
		public virtual VfxBase LoadResources(Transform parent, bool isPlayer)
		{
			return InstantVfx.Create(
				()=>{
					GameMgr.PrefabMgrIns().Load("UI/Battle/HandCount");
					_handCount = NGUITools.AddChild(parent.gameObject, GameMgr.PrefabMgrIns().Get("UI/Battle/HandCount"));
					// The player and enemy positions mirror each other: (100, 40) for the player
					// and (-100, -40) for the enemy.
					_handCount.transform.localPosition = isPlayer?PLAYER_HANDCOUNT_POSITION:ENEMY_HANDCOUNT_POSITION;
					_handCountLabel = _handCount.transform.FindChild("Label").gameObject.GetComponent<UILabel>();
					// The label shows 3 before any event arrives, and the first count update
					// replaces it.
					_handCountLabel.text = FIRST_HAND_COUNT.ToString();

					// アタッチ
					List<GameObject> handCountList = new List<GameObject>();
					handCountList.Add(_handCount);
					UIManager.GetInstance().AttachAtlas (handCountList, null);
					// アクティブにしておくとアトラスロードが実行されません。
					// したがってアトラスロード実施後、Showされるまでは非表示にしておきます。
					_handCount.SetActive (false);
				}
			);


		}
		/// <summary>
		/// Sets up event.
		/// </summary>
		/// <param name="player">プレイヤー</param>
		public virtual void  SetUpEvent( BattlePlayerBase player)
		{
			// Each call adds new handlers, so calling this twice updates the label twice for every
			// event.
			player.OnAddPlayCardAfterEvent  += ()=>UpdateHandCardCount(player);
			player.OnAddHandCardAfterEvent  += ()=>UpdateHandCardCount(player);
			player.OnAddCemeteryAfterEvent  += ()=>UpdateHandCardCount(player);
		}

		void UpdateHandCardCount(BattlePlayerBase battlePlayer)
		{
			// Events that fire before the prefab exists are skipped; Show later reads the count
			// again from bus.
			if (_handCount != null) {
				_handCountLabel.text = battlePlayer.HandCardList.Count.ToString ();
			}
		}

	}
}
