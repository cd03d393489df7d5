/*
 * Creates token cards straight into the owner's hand and builds the effect sequence that shows
 * them arriving. Start makes one card per token id, registering each draw in a parallel player
 * while each card's resource loading queues in a sequential player. The first token's class then
 * picks a spawn effect through CreateTokenSpawnEffectInfo. The drawn cards are also written to the
 * call's result info.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Wizard;
using Wizard.Battle.View.Vfx;
using Wizard.Battle.UI;

// トークンにする効果
public class Skill_token_draw : SkillBaseDraw
{
    public Skill_token_draw(SkillParameter skillPrm, string option)
        : base(skillPrm, option)
    {
    }

    // 効果の処理を開始する
    public override VfxBase Start(CallParameter parameter)
    {
        base.Start(parameter);

        // With no limit_count option the limit is int.MaxValue, so Take keeps every id; with
        // limit_count 2 and ids [a, b, c] only a and b are made.
        int limitCount = OptionValue.GetInt("limit_count", int.MaxValue);
        IEnumerable<int> tokenIds = SkillPrm.TokenIds.Take(limitCount);

        List<BattleCardBase> drawCards = new List<BattleCardBase>();
        SequentialVfxPlayer vfx = new SequentialVfxPlayer();
        ParallelVfxPlayer tokenSpawnPlayer = new ParallelVfxPlayer();
        // A foil owner makes foil tokens: each card uses the FoilCardId of the master entry found
        // by the plain token id.
        bool isFoil = SkillPrm.ownerCard.BaseParameter.IsFoil;

        foreach (int tokenId in tokenIds)
        {
            int cardId = tokenId;
            var param = CardMaster.GetInstance().GetCardParameterFromId(tokenId);
            if (isFoil)
            {
                cardId = param.FoilCardId;
            }

            BattleCardBase card;
            // In a network battle outside forecast the battle manager makes the card and places it
            // in the hand; otherwise the owner's player makes it with its next card index.
            if (GameMgr.GetIns().m_isNetworkBattle == true && !BattleMgrBase.IsForecast)
            {
                card = BattleMgrBase.GetIns().DynamicCreateCard(cardId, parameter.isPlayer, RealTimeNetworkBattleAgent.NetworkCardPlaceState.Hand).Value;
            }
            else
            {
                card = SkillPrm.selfBattlePlayer.CreateNextIndexCard(cardId);
            }
            VfxBase loadVfx = card.LoadResource();

            card.SetOnDraw(true);

            // Only a real card view has a template to show; the null view and a missing view are
            // skipped.
            if(!(card.BattleCardView is Wizard.Battle.View.NullBattleCardView) && card.BattleCardView != null)
			{
				CardTemplate template = card.BattleCardView.GameObject.GetComponent<CardTemplate>();
				template.CardNormalTemp.gameObject.SetActive(true);
			}
			
            // Draw animations of all tokens play together inside the DrawTokenVfx registered
            // below.
            tokenSpawnPlayer.Register(card.SelfBattlePlayer.DrawTokenCard(card, parameter.skillProcessor));

            vfx.Register(loadVfx);
            drawCards.Add(card);
        }

        parameter.calledSkillResultInfo.drawCards = drawCards.ToArray();

        // 効果エフェクトの作成
        if (PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.SHOW_BATTLE_EFFECT) &&
            !string.IsNullOrEmpty(SkillPrm.buildInfo.effectPath))
        {
            vfx.Register(CreateSkillEffect(SkillPrm.resourceMgr, parameter.targetCards));
        }

        // The first token alone decides the spawn effect, so at least one token id is needed, and
        // tokens of other classes share that effect.
        var tokenEffectInfo = CreateTokenSpawnEffectInfo(drawCards.First (), parameter);

        vfx.Register(new DrawTokenVfx(drawCards, tokenEffectInfo.tokenSpawnVfx, tokenEffectInfo.drawCardEffect, SkillPrm.selfBattlePlayer, tokenSpawnPlayer));

        vfx.Register(InstantVfx.Create(() =>
            {
                SkillPrm.selfBattlePlayer.UpdateHandCardsPlayability();
            }));

        if (!BattleMgrBase.IsForecast)
        {
            BattleLogManager.GetInstance().CreateSkillOpenInHand(drawCards.Where(s => s.IsInHand).ToList());
        }

        return vfx;
    }
    
	class TokenSpawnEffectInfo
	{
		public TokenSpawnEffectInfo(VfxBase tokenSpawnVfx, EffectMgr.EffectType drawCardEffect)
		{
			this.tokenSpawnVfx = tokenSpawnVfx;
			this.drawCardEffect = drawCardEffect;    
		}
		public VfxBase tokenSpawnVfx;
		public EffectMgr.EffectType drawCardEffect;
	}
	
	/// <summary>
	/// ELF, WITCH and NECRO get a downloadable spawn effect paired with draw effects 4, 5 and 6;
	/// every other class gets an empty spawn effect with draw effect 4 and a debug log line.
	/// </summary>
	TokenSpawnEffectInfo CreateTokenSpawnEffectInfo(BattleCardBase firstToken, CallParameter parameter)
	{
		TokenSpawnEffectInfo tokenEffectInfo = null;
		switch (firstToken.BaseParameter.Clan) {
			case CardBasePrm.ClanType.ELF:
				return CreateTokenSpawnEffectInfoFromPath("btl_fairy_draw_1", () => { return firstToken.transform.position; }, parameter, EffectMgr.EffectType.CMN_CARD_DRAW_4);
			case CardBasePrm.ClanType.ROYAL:
			
				break;
			case CardBasePrm.ClanType.WITCH:
				return CreateTokenSpawnEffectInfoFromPath("btl_golem_draw_1", () => { return firstToken.transform.position; }, parameter, EffectMgr.EffectType.CMN_CARD_DRAW_5);
			case CardBasePrm.ClanType.DRAGON:
			
				break;
			case CardBasePrm.ClanType.NECRO:
				return CreateTokenSpawnEffectInfoFromPath("btl_necromance_draw_1", () => { return firstToken.transform.position; }, parameter, EffectMgr.EffectType.CMN_CARD_DRAW_6);
			case CardBasePrm.ClanType.VAMPIRE:
				
				break;
			case CardBasePrm.ClanType.BISHOP:
			
				break;
			case CardBasePrm.ClanType.GATE:
				break;
			default:
				break;
        }
		if(tokenEffectInfo == null)
		{
			Cute.Toolbox.DebugManager.Log("Could not create token spawn effect for clan type "+firstToken.BaseParameter.Clan);
		}
        return new TokenSpawnEffectInfo(NullVfx.GetInstance (), EffectMgr.EffectType.CMN_CARD_DRAW_4);
	}
	
	TokenSpawnEffectInfo CreateTokenSpawnEffectInfoFromPath(string effectPath, Func<UnityEngine.Vector3> getEffectSpawnPoint, CallParameter parameter, EffectMgr.EffectType drawCardEffect)
	{
		// The effect is built only after its 2D asset and matching sound bank, both named from
		// effectPath, are downloaded; the spawn point is a function, so the token's position is
		// read when it is called.
		VfxBase tokenSpawnVfx = new WaitAssetDownloadAndPlayVfx(new string[] { Cute.Toolbox.ResourcesManager.GetAssetTypePath(effectPath, Cute.ResourcesManager.AssetLoadPathType.Effect2D), "s/se_" + effectPath + ".acb" }, () =>
		{
			return CreateSkillEffectFromPath(effectPath, "se_" + effectPath, SkillPrm.resourceMgr, EffectMgr.EngineType.SHURIKEN, EffectMgr.MoveType.DIRECT, getEffectSpawnPoint, getEffectSpawnPoint, 0f);
		});
		return new TokenSpawnEffectInfo(tokenSpawnVfx, drawCardEffect);
	}
}
