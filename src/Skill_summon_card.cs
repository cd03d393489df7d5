// Puts the target cards (from hand or deck) into play; in a network battle unknown opponent cards are swapped first (SkillBase.OnUnknownReplaceCard).
using System.Linq;
using Wizard.Battle.View.Vfx;

public class Skill_summon_card : SkillBaseSummon
{
	public Skill_summon_card(SkillParameter skillPrm, string option) : base(skillPrm, option)
	{
	}

	public override VfxBase Start(CallParameter parameter)
	{
		var player = SkillPrm.selfBattlePlayer;
		int space = BattlePlayerBase.IN_PLAY_MAX - player.InPlayCards.Count();
		var summoned = new SummonedCardsList();
		foreach (var card in parameter.targetCards.Where(c => !c.IsOnField))
		{
			(summoned.summonedCards.Count < space ? summoned.summonedCards : summoned.overflowCards).Add(card);
		}
		if (!summoned.Any())
		{
			return NullVfx.GetInstance();
		}
		var effect = CreateSkillEffect(SkillPrm.resourceMgr, parameter.targetCards);
		var play = SkillPlayCards(SkillPrm.ownerCard.IsPlayer, summoned, SUMMON_TYPE.CARD, parameter.skillProcessor);
		var anime = SkillPlayCardAnime(SkillPrm.ownerCard.IsPlayer, summoned);
		return SequentialVfxPlayer.Create(base.Start(parameter), effect, play, anime);
	}
}
