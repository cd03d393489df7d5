// Base of the skills that put new cards onto the field (unite, metamorphose, summon): card creation, placing and the summon animation.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Wizard;
using Wizard.Battle.View.Vfx;

public abstract class SkillBaseSummon : SkillBase
{
	// Created cards split into those that fit on the field and those that overflow it.
	public class SummonedCardsList : IEnumerable<BattleCardBase>
	{
		public readonly List<BattleCardBase> summonedCards = new List<BattleCardBase>();
		public readonly List<BattleCardBase> overflowCards = new List<BattleCardBase>();

		public IEnumerator<BattleCardBase> GetEnumerator()
		{
			return summonedCards.Concat(overflowCards).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	// A card replaced by its metamorphosed form (oldCard leaves, newCard takes its place).
	public class MetamorphoseCardPair
	{
		public BattleCardBase oldCard;
		public BattleCardBase newCard;

		public MetamorphoseCardPair(BattleCardBase oldCard, BattleCardBase newCard)
		{
			this.oldCard = oldCard;
			this.newCard = newCard;
		}

		public static implicit operator MetamorphoseCardPair(Skill_metamorphose.CardPair pair)
		{
			return pair == null ? null : new MetamorphoseCardPair(pair.oldCard, pair.newCard);
		}
	}

	private bool m_isTokenSummon = true;

	protected SkillBaseSummon(SkillParameter skillPrm, string option)
		: base(skillPrm, option)
	{
	}

	// Creates one owner-side card per id; those beyond the free field slots are marked as overflow.
	public SummonedCardsList CreateSummonedCardsList(IEnumerable<int> cardIds)
	{
		var list = new SummonedCardsList();
		var player = SkillPrm.selfBattlePlayer;
		int space = BattlePlayerBase.IN_PLAY_MAX - player.InPlayCards.Count();
		foreach (var id in cardIds)
		{
			var card = player.CreateNextIndexCard(id);
			if (list.summonedCards.Count < space)
			{
				list.summonedCards.Add(card);
			}
			else
			{
				list.overflowCards.Add(card);
			}
		}
		return list;
	}

	// Puts the cards into play (starting their resident skills); PutInPlay sends those that no longer fit to the cemetery.
	public VfxBase SkillPlayCards(bool isPlayer, SummonedCardsList summonedCards, SUMMON_TYPE summonType, SkillProcessor skillProcessor)
	{
		m_isTokenSummon = summonType == SUMMON_TYPE.TOKEN;
		var player = isPlayer == SkillPrm.selfBattlePlayer.IsPlayer ? SkillPrm.selfBattlePlayer : SkillPrm.opponentBattlePlayer;
		var vfx = ParallelVfxPlayer.Create();
		var pair = new BattlePlayerPair(player, player == SkillPrm.selfBattlePlayer ? SkillPrm.opponentBattlePlayer : SkillPrm.selfBattlePlayer);
		foreach (var card in summonedCards)
		{
			bool fits = summonedCards.summonedCards.Contains(card);
			vfx.Register(player.PutInPlay(card));
			if (fits)
			{
				player.SkillSummonedCards.Add(card);
			}
			// A card that entered play starts its resident skills through the skill queue.
			if (fits && card.Skills != null)
			{
				skillProcessor.Register(card.Skills.CreateResidentStartInfo(null, isPlayer, skillProcessor, pair, null));
			}
		}
		return vfx;
	}

	// The summon animation; tokens (the kind given to the last SkillPlayCards) show their card number.
	public VfxBase SkillPlayCardAnime(bool isPlayer, SummonedCardsList summonedCards)
	{
		if (BattleMgrBase.IsForecast || !summonedCards.Any())
		{
			return NullVfx.GetInstance();
		}
		return new StartPickMultiCardVfx(summonedCards, SkillPrm.resourceMgr, isPlayer, m_isTokenSummon);
	}
}
