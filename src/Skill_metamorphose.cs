/*
 * Turns each target card into a token card. The token id is the first of the skill's token ids,
 * switched to its foil id when the owner card is foil. In a network battle outside a forecast, the
 * new card comes from BattleMgrBase, and otherwise the target's own player creates it locally. The
 * returned sequence first loads every new card's resources and then plays one parallel group per
 * target: move the new model into the old card's place, swap it in hand or on the field, and
 * reactivate it. Apply builds the same token as a virtual card for the AI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cute;
using Wizard;
using Wizard.Battle;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

/// <summary>
/// スキル解説:
/// 対象のカードをトークンのカードに変身させる。
/// </summary>
public class Skill_metamorphose : SkillBaseSummon
{
	/// <summary>
	/// Links a replaced card to its replacement, for the hand and field metamorphose visuals.
	/// </summary>
	public class CardPair
	{
		public BattleCardBase oldCard;
		public BattleCardBase newCard;

		public CardPair(BattleCardBase _oldCard, BattleCardBase _newCard)
		{
			this.oldCard = _oldCard;
			this.newCard = _newCard;
		}
	}
	
	public Skill_metamorphose(SkillParameter skillPrm, string option)
		: base(skillPrm, option)
	{
	}

	public override VfxBase Start(CallParameter parameter)
	{
		base.Start(parameter);
		
		// With no targets, nothing is created and an empty visual is returned.
		if (parameter.targetCards.Count() <= 0)
		{
			Cute.Toolbox.DebugManager.Log("No target to metamorphose in targetCards", DebugManager.LOG_LEVEL.VERY_HIGH);
			return NullVfx.GetInstance();
		}

		var metamorphoseList = new List<CardPair>();
		var seq = new SequentialVfxPlayer();
		var itr = new ParallelVfxPlayer();

		// First() needs at least one token id; an empty list throws.
		int tokenId = SkillPrm.TokenIds.First();
		// Only Start switches to the foil id; Apply uses the plain token id.
		if (SkillPrm.ownerCard.BaseParameter.IsFoil)
			tokenId = CardMaster.GetInstance().GetCardParameterFromId(tokenId).FoilCardId;
		
		foreach (var card in parameter.targetCards)
		{
			// カードを変身させる

			BattleCardBase metamorphosedCard;
			// ネットワークバトルの場合、カードIDの決定はサーバサイドで行われる
			var originalCard = card;
			// Both branches put the new card at the original card's index.
			if (GameMgr.GetIns().m_isNetworkBattle && !BattleMgrBase.IsForecast)
				metamorphosedCard = BattleMgrBase.GetIns().MetamorphoseCard(tokenId, card.IsPlayer, card.Index).Value;
			else
				metamorphosedCard = card.SelfBattlePlayer.CreateCard(tokenId, card.Index);
			
			// モデルの作成
			seq.Register(metamorphosedCard.LoadResource());
			
			// モデルが変わるので事前に登録
			var cardPair = new CardPair(originalCard, metamorphosedCard);
			metamorphoseList.Add(cardPair);

			// まずモデルを対象位置にうまくもってきて、入れ替わっているような見た目にする
			itr.Register(InstantVfx.Create(() =>
			{
				// This runs when the group plays, after the loads in the sequence. It hides the
				// wrapper object and copies position, rotation, parent and sibling index, so the
				// token appears exactly where the old card was.
				var metamoTmp = metamorphosedCard.BattleCardView.GameObject.GetComponent<CardTemplate>();
				metamoTmp.CardWrapObjTemp.SetActive(false);
				
				var metamorphosedTransform = metamorphosedCard.BattleCardView.Transform;
				var originalTransform = originalCard.BattleCardView.Transform;
				metamorphosedTransform.position = originalTransform.position;
				metamorphosedTransform.rotation = originalTransform.rotation;
				metamorphosedTransform.parent = originalTransform.parent;
				metamorphosedTransform.SetSiblingIndex(originalTransform.GetSiblingIndex());
			}));

			// A target that is in neither the hand nor the field only gets the positioning and
			// reactivation steps.
			if (card.IsInHand)
			{
				float rearrangeTime = 0f; // 整理演出の待機時間
				// Only the local user's hand shows the skill effect and waits 0.2 s before
				// rearranging; the opponent's hand uses an empty effect and no wait.
				if (originalCard.IsPlayer)
				{
					// 変身演出を出す
					originalCard.BattleCardView.HideCanPlayEffect();
					// The model swap in hand happens at once, while the hand view is rearranged
					// only when the instant visual below plays.
					metamorphosedCard.SelfBattlePlayer.ReplaceInHand(originalCard, metamorphosedCard);
					itr.Register (new MetamorphoseHandCardVfx(cardPair,
						CreateSkillEffect(this.SkillPrm.resourceMgr, new BattleCardBase[]{originalCard})));
					rearrangeTime = 0.2f;
				}
				else
				{
					metamorphosedCard.SelfBattlePlayer.ReplaceInHand(originalCard, metamorphosedCard);
					itr.Register (new MetamorphoseHandCardVfx(cardPair,
						NullVfx.GetInstance()));
				}

				itr.Register(
					InstantVfx.Create(() => {
						originalCard.SelfBattlePlayer.BattleView.HandView.Replacement(
							originalCard.BattleCardView,
							metamorphosedCard.BattleCardView,
							rearrangeTime);
					})
				);
				
			}
			else if (card.IsOnField)
			{

				// The old card's running skill effects are stopped before it is swapped out of
				// play.
				itr.Register(originalCard.AllSkillEffectStop());

				metamorphosedCard.SelfBattlePlayer.ReplaceInPlay(originalCard, metamorphosedCard);
				metamorphosedCard.SetUpInplay();

				// 変身元の回転が変身先に引き継がれるので修正
				metamorphosedCard.BattleCardView.GameObject.transform.rotation = UnityEngine.Quaternion.identity;
				
				// 常世/追跡または
				// 台座強化(except 弱化の特訓式(解除効果は除く))はコピーするがレベルカウントはコピーしない
				var ownerCards = new BattlePlayerPair(metamorphosedCard.SelfBattlePlayer, metamorphosedCard.OpponentBattlePlayer);
				// The resident start info receives both the live player pair and a clone of
				// in-play and hand cards, and is registered on the same skill processor as this
				// skill.
				var subPartnerCards = ownerCards.VirtualClone(CloneActualFlags.InPlayAndHand);
				parameter.skillProcessor.Register(metamorphosedCard.Skills.CreateResidentStartInfo(
						null,
						metamorphosedCard.IsPlayer,
						parameter.skillProcessor,
						ownerCards,
						subPartnerCards),
					false
				);

				itr.Register(new MetamorphoseInPlayCardVfx(cardPair, 
					CreateSkillEffect(this.SkillPrm.resourceMgr, new BattleCardBase[]{originalCard})));

				// The card is flagged as destroyed by a skill before its removal from play is
				// queued.
				originalCard.FlagCardAsDestroyedBySkill();
				itr.Register(originalCard.RemoveFromInPlay());
			}

			// カード入れ替えのタイミングでカードのSetActiveを変えているので、ここで再度Activeにする
			itr.Register(InstantVfx.Create(() => {
				// Replacement changes the active state of the card objects, so the token is
				// reactivated after every swap step in its group.
				metamorphosedCard.BattleCardView.GameObject.SetActive(true);
				metamorphosedCard.SetOnDraw(false);
			}));
		}
		// The swap group is registered after all LoadResource calls, so no swap plays before every
		// model is loaded.
		seq.Register(itr);
		return seq;
	}
	
	/// <summary>
	/// Replaces the AI card's data with a fresh virtual token card built with index -1 and the
	/// original card's side and players.
	/// </summary>
	public override void Apply(AIVirtualCard card)
	{
		int tokenId = SkillPrm.TokenIds.First();

		BattleCardBase virtualCard = CardCreatorBase.CreateVirtualCard(
			tokenId, -1, card.originCard.IsPlayer,
			card.originCard.SelfBattlePlayer, card.originCard.OpponentBattlePlayer, NullInnerOptionsBuilder.GetInstance());
		
		card.Init(virtualCard, false, null);
	}

}
