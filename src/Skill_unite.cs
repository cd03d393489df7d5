/*
 * Banishes one living sacrifice from the targets together with the owner card, then summons the
 * skill's tokens onto the field. Removals, the skill effect, token summoning and the summon
 * animation form one sequence, and if no target is alive nothing happens.
 */
using System.Linq;

using Wizard;
using Wizard.Battle.View.Vfx;

// ユナイトを行う
public class Skill_unite : SkillBaseSummon
{
    public Skill_unite(SkillParameter skillPrm, string option)
        : base(skillPrm, option)
    {
    }

    // 効果の処理を開始する
    public override VfxBase Start(CallParameter parameter)
    {
        ParallelVfxPlayer removePlayer = new ParallelVfxPlayer();

        bool isDestroyed = false;
        // 生け贄１枚を破壊する
        var tokenIds = SkillPrm.TokenIds;
        // Only the first living target is banished; the break leaves any further targets in play.
        foreach (BattleCardBase card in parameter.targetCards)
        {
            if (card.IsDead == false)
            {
                removePlayer.Register(card.Banish(parameter.skillProcessor));
                card.FlagCardAsDestroyedBySkill();
                removePlayer.Register(card.SelfBattlePlayer.CardToBanishZone(card));
                isDestroyed = true;
                break;
            }
        }

        // For a foil owner each token id becomes its FoilCardId; the Select chain is lazy and runs
        // when the summon list is built.
        if (SkillPrm.ownerCard.BaseParameter.IsFoil)
        {
            var cardMaster = CardMaster.GetInstance();
            tokenIds = SkillPrm.TokenIds.Select(id => cardMaster.GetCardParameterFromId(id))
                                        .Select(param => param.FoilCardId);
        }

        if (isDestroyed)
        {
            removePlayer.Register(SkillPrm.ownerCard.Banish(parameter.skillProcessor));
            SkillPrm.ownerCard.FlagCardAsDestroyedBySkill();
            removePlayer.Register(SkillPrm.ownerCard.SelfBattlePlayer.CardToBanishZone(SkillPrm.ownerCard));

            VfxBase SkillEffectVfx = CreateSkillEffect(SkillPrm.resourceMgr, parameter.targetCards);
            SummonedCardsList summonedCards = CreateSummonedCardsList(tokenIds);
            VfxBase processTokenUniteVfx = SkillPlayCards(SkillPrm.ownerCard.IsPlayer, summonedCards, SUMMON_TYPE.TOKEN, parameter.skillProcessor);

            SkillPrm.selfBattlePlayer.UpdateHandCardsPlayability();

            // SP召喚表現
            VfxBase playCardsAnimeVfx = SkillPlayCardAnime(SkillPrm.ownerCard.IsPlayer, summonedCards);
            
            if (!BattleMgrBase.IsForecast)
            {
                Wizard.Battle.UI.BattleLogManager.GetInstance().CreateSkillSummon(summonedCards.Where(s => s.IsOnField).ToList());
            }

            // The skill effect plays first, then both banishments together, then token placement
            // and the summon animation.
            return SequentialVfxPlayer.Create(SkillEffectVfx, removePlayer, processTokenUniteVfx, playCardsAnimeVfx);
        }
        else
        {
            // With no living sacrifice the owner stays in play and no tokens appear.
            return NullVfx.GetInstance();
        }
    }
}
