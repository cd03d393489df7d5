/*
 * Adds a spell boost counter to the class information UI. Loading builds a button panel after the
 * base resources. Pressing the button shows a label with its charge count on every hand card that
 * has a spell charge, and releasing hides those labels. The button handlers need the player set by
 * SetUpEvent, and Show and Hide need the panel built by the loading Vfx, so both must have run
 * before either is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cute;
using UnityEngine;
using Wizard.Battle.Command;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.UI
{
	public class WitchInfomationUI : ClassInfomationUIBase
	{
		private GameObject _infomationUI;
		private GameObject _spellBoostLabel;
		private BattlePlayerBase _player;

		/// <summary>
		/// Local offset given to each newly created count label object.
		/// </summary>
		readonly private Vector3 SPELL_CHARGE_COUNT_POSITION = new Vector3(-15f, 38f, -0.8f);

		public WitchInfomationUI(BattlePlayerBase battlePlayerBase) : base(battlePlayerBase)
		{
		}

		public override void Show()
		{
			base.Show();
			_infomationUI.SetActive(true);
		}

		public override void Hide()
		{
			base.Hide();
			_infomationUI.SetActive(false);
		}

		public override VfxBase LoadResources(Transform parent, bool isPlayer)
		{
			// The panel is built only after the base loading Vfx finishes, because both are steps
			// of one sequential player.
			var sequential = new SequentialVfxPlayer();
			sequential.Register(base.LoadResources(parent, isPlayer));

			sequential.Register(InstantVfx.Create(() =>
			{
				// ビルド後にリソースが存在しないので、ロードしておく
				GameMgr.PrefabMgrIns().Load("UI/Battle/ClassInfomation_3");

				_infomationUI = NGUITools.AddChild(parent.gameObject, GameMgr.PrefabMgrIns().Get("UI/Battle/ClassInfomation_3"));
				_infomationUI.transform.parent = parent;
				_infomationUI.transform.localPosition = isPlayer ? PLAYER_CLASS_INFOMATION_POSITION : ENEMY_CLASS_INFOMATION_POSITION;

				_infomationUI.transform.FindChild("Label").GetComponent<UILabel>().text = Data.SystemText.Get("Battle_0436");

				// Pressing runs ShowCount and releasing runs HideCount, so the counts are visible
				// only while the button is held.
				_infomationUI.GetComponent<WizardUIButton>().onPress.Add(new EventDelegate(ShowCount));
				_infomationUI.GetComponent<WizardUIButton>().onRelease.Add(new EventDelegate(HideCount));

				// カードの枚数を表示するUIの生成
				GameMgr.PrefabMgrIns().Load("UI/Battle/SpellBoostCount");

				var boxCollider = _infomationUI.GetComponent<BoxCollider>();
				UISprite sprite = _infomationUI.GetComponent<UISprite>();
				// The collider takes the sprite's width and height with a depth of 500 and is
				// centred on the panel.
				boxCollider.size = new Vector3(sprite.localSize.x, sprite.localSize.y, 500);
				boxCollider.center = new Vector3(0.0f, 0.0f, 0.0f);
				List<GameObject> objectList = new List<GameObject>();
				objectList.Add(_infomationUI);

				// アトラスを共有設定する
				UIManager.GetInstance().AttachAtlas(objectList);

				// アタッチしたゲームオブジェクトが残った状態だったら隠しておく
				_infomationUI.SetActive(false);
			}));
			return sequential;
		}

		public override void SetUpEvent(BattlePlayerBase player)
		{
			base.SetUpEvent(player);
			_player = player;
		}

		private void ShowCount()
		{
			// Counts are shown only while the battle view accepts touches; HideCount has no such
			// check.
			if (_player.BattleView.IsTouchable())
			{
				IEnumerable<BattleCardBase> temp = SelectSpellBoostCard(_player.HandCardList);

				List<BattleCardBase> cardList = temp.ToList<BattleCardBase>();

				if (_player.IsPlayer)
				{
					cardList.AddRange(temp.ToList());
				}

				List<GameObject> m_tmpObject = new List<GameObject>();

				for (int i = 0; i < cardList.Count; i++)
				{
					// A label object is created and attached only once per card view; later
					// presses reuse it through GetChild.
					if (cardList[i].BattleCardView.HasChild("SpellBoostCount") == false)
					{
						GameObject _SpellBoostCountObject = UnityEngine.Object.Instantiate(GameMgr.PrefabMgrIns().Get("UI/Battle/SpellBoostCount"));
						_SpellBoostCountObject.transform.localPosition = SPELL_CHARGE_COUNT_POSITION;
						m_tmpObject.Add(_SpellBoostCountObject);
						cardList[i].BattleCardView.AttachChild("SpellBoostCount", _SpellBoostCountObject);
					}

					SpellBoostCountChange(cardList[i].SpellChargeCount, cardList[i].BattleCardView.GetChild("SpellBoostCount").GetComponent<UILabel>());
				}

				// アトラスを共有設定する
				UIManager.GetInstance().AttachAtlas(m_tmpObject);
			}
		}

		private void HideCount()
		{
			IEnumerable<BattleCardBase> temp = SelectSpellBoostCard(_player.HandCardList);

			List<BattleCardBase> cardList = temp.ToList<BattleCardBase>();

			for (int i = 0; i < cardList.Count; i++)
			{
				// Cards that never had a label return null here and are skipped.
				GameObject cardCountLabel = cardList[i].BattleCardView.GetChild("SpellBoostCount");

				if (cardCountLabel != null)
				{
					cardCountLabel.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Sets the text, resets the rotation to zero and activates the label, undoing the
		/// deactivation done by HideCount.
		/// </summary>
		private void SpellBoostCountChange(int count, UILabel SpellBoostCount)
		{
			SpellBoostCount.text = count.ToString();
			SpellBoostCount.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
			SpellBoostCount.gameObject.SetActive(true);
		}

		private IEnumerable<BattleCardBase> SelectSpellBoostCard(IEnumerable<BattleCardBase> cardList)
		{
			// Where is deferred, so each enumeration of the result reads the hand again.
			return cardList.Where(s => s.HasSpellCharge);
		}
	}
}
