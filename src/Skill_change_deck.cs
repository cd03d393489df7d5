/*
 * Replaces the owner's deck. It empties the deck, then builds one new card per token id, switching
 * to foil ids when the owning card is foil. Finally it queues the dummy deck-change and
 * deck-change animations together, sized by the token id count.
 */
using System;
using System.Linq;
using UnityEngine;
using Wizard.Battle;
using Wizard.Battle.View.Vfx;

public class Skill_change_deck : SkillBase
{
	public Skill_change_deck(SkillParameter skillPrm, string option) : base(skillPrm, option)
	{

	}

	/// <summary>
	/// デッキを変更するスキル
	/// 自身のデッキ内のカードの枚数分だけ新しいデッキリストから生成して入れ替える
	/// </summary>
	public override VfxBase Start(CallParameter parameter)
	{
		// デッキを削除
		var board = SkillPrm.selfBattlePlayer;
		board.DeckClear();

		var targetCardIds = SkillPrm.TokenIds;
		// フォイルの時はフォイルIDに置き換える
		if (SkillPrm.ownerCard.BaseParameter.IsFoil)
		{
			var cMaster = Wizard.CardMaster.GetInstance();
			targetCardIds = SkillPrm.TokenIds.Select(id => cMaster.GetCardParameterFromId(id)).Select(param => param.FoilCardId);
		}

		foreach (var id in targetCardIds)
		{
			BattleCardBase card;
			// In online matches outside forecasts, the battle manager creates the card and places
			// it in Stock. Otherwise the player creates it locally with its next index.
			if (GameMgr.GetIns().m_isNetworkBattle && !BattleMgrBase.IsForecast)
			{
				card = BattleMgrBase.GetIns().DynamicCreateCard(id, SkillPrm.ownerCard.IsPlayer, RealTimeNetworkBattleAgent.NetworkCardPlaceState.Stock).Value;
			}
			else
			{
				card = SkillPrm.selfBattlePlayer.CreateNextIndexCard(id);
			}

			board.AddTokenDeck(card);
		};

		var vfx = ParallelVfxPlayer.Create();
		vfx.Register(new DummyDeckChangeCardVfx(SkillPrm.selfBattlePlayer.IsPlayer, targetCardIds.Count()));
		vfx.Register(new DeckChangeVfx(board));

		return vfx;
	}
}
