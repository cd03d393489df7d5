/*
 * Skills use these classes to pay costs before they resolve, and to set up timed removal of
 * effects. For each class, IsRight checks whether the acting player can meet the cost. Start then
 * pays the cost or sets up the later removal, and returns the visual effect to play. The costs
 * that are paid here discard the whole hand, consume a number of graveyard cards, or destroy the
 * first own in-play card of one tribe. The removal classes do nothing at once. Each subscribes a
 * handler that calls the skill's Stop a single time, when the chosen player's turn ends, when
 * their turn starts before the draw, or when the owner card leaves play, and the handler then
 * unsubscribes itself.
 */
using System;
using System.Linq;
using static Cute.Toolbox;
using Wizard.Battle.View.Vfx;
using Wizard;
using Wizard.Battle;

/// <summary>
/// Callers ask IsRight (or IsRightPrePlay, which gives the same answer) before calling Start.
/// </summary>
public abstract class SkillPreprocessBase : ISkillConditionChecker
{
    public virtual bool IsRightPrePlay(Wizard.BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
    {
        return IsRight(playerInfoPair, option);
    }
    public abstract bool IsRight(Wizard.BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option);
    public abstract VfxBase Start(Wizard.BattlePlayerPair playerPair, SkillBase skill, SkillProcessor skillProcessor, SkillOptionValue optionValue);
    /// <summary>
    /// Graveyard consumption and tribe destruction return true here; discarding the hand and the
    /// removal timers return false.
    /// </summary>
    public abstract bool IsAdditionalEffect { get; }
}

public class SkillPreprocessDropHandCard : SkillPreprocessBase
{
    readonly string m_dropCountText;

    public SkillPreprocessDropHandCard(string dropCountText)
    {
        m_dropCountText = dropCountText;
    }
    public override bool IsAdditionalEffect { get { return false; } }

    public override bool IsRight(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
    {
        // Only requires a non-empty hand; the drop count text is not consulted here.
        return playerInfoPair.ReadOnlySelf.SkillInfoHandCards.Any();
    }

    public override VfxBase Start(BattlePlayerPair playerPair, SkillBase skill, SkillProcessor skillProcessor, SkillOptionValue optionValue)
    {
        var currentHandCards = playerPair.Self.HandCardList;
        var res = new SequentialVfxPlayer();

        // Only the text "all" is handled; any other drop count throws before anything is
        // discarded.
        if (m_dropCountText != "all")
        {
            throw new NotImplementedException();
        }

        playerPair.Self.SkillDiscards = currentHandCards;
        var dropVfxs = new ParallelVfxPlayer();
        // The loop runs over an array taken from the hand, so removals made by DestroyInHand
        // cannot disturb the iteration.
        var currentCard = currentHandCards.ToArray();
        foreach (var card in currentCard)
        {
            var vfx = card.DestroyInHand(skillProcessor);
            dropVfxs.Register(vfx);
        }
        res.Register(dropVfxs);

        // The number of cards discarded is passed to the rest of the skill as DROP_COUNT; with
        // three cards in hand it is set to "3".
        optionValue.SetVariable("DROP_COUNT", currentCard.Length.ToString());

        return res;
    }
}

public class SkillPreprocessNecromance : SkillPreprocessBase
{
    readonly int m_necromanceCount;
    public SkillPreprocessNecromance(int necromanceCount)
    {
        m_necromanceCount = necromanceCount;
    }

    public int NecromanceCount { get { return m_necromanceCount; } }

    public override bool IsAdditionalEffect { get { return true; } }

    public override bool IsRight(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
    {
        // Needs at least the required count: with 5 cards in the graveyard, a cost of 4 passes and
        // a cost of 6 fails.
        return (playerInfoPair.ReadOnlySelf.SkillInfoCemetarys.Count() >= m_necromanceCount);
    }

    public override VfxBase Start(BattlePlayerPair playerPair, SkillBase skill, SkillProcessor skillProcessor, SkillOptionValue optionValue)
    {
        // Consumes exactly m_necromanceCount graveyard cards on behalf of the skill's owner card.
        playerPair.Self.SemetaryConsumption(m_necromanceCount, skill.SkillPrm.ownerCard, skillProcessor);

        return new CemetaryChangeVfx(playerPair.Self);
    }
}

public class SkillPreprocessDestroyTribe : SkillPreprocessBase
{
    readonly CardBasePrm.TribeType m_tribe;
    public SkillPreprocessDestroyTribe(CardBasePrm.TribeType tribe)
    {
        m_tribe = tribe;
    }
    public override bool IsAdditionalEffect { get { return true; } }

    public override bool IsRight(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
    {
        return playerInfoPair.ReadOnlySelf.SkillInfoInPlayCards.Any(c => c.Tribe == m_tribe);
    }

    public override VfxBase Start(BattlePlayerPair playerPair, SkillBase skill, SkillProcessor skillProcessor, SkillOptionValue optionValue)
    {
        // Picks the first matching card in play order; if several cards share the tribe, only that
        // one is destroyed.
        var target = playerPair.Self.InPlayCards.FirstOrDefault(c => c.Tribe == m_tribe);
        // If no card of the tribe is in play when Start runs, the error is logged and an empty
        // effect is returned instead of destroying anything.
        if (target == null)
        {
            DebugManager.LogError("destory_tribe で破壊する " + m_tribe + " が見つかりませんでした。");
            return NullVfx.GetInstance();
        }

        // WHITE_RITUAL cards are also marked with the mysteriesDestroy death type before they are
        // destroyed.
        if (target.Tribe == CardBasePrm.TribeType.WHITE_RITUAL)
        {
            target.deathTypes.mysteriesDestroy = true;
        }

        // The card is flagged as destroyed by a skill before DestroyInPlay runs, so the flag is
        // already set while the destruction is processed.
        target.FlagCardAsDestroyedBySkill();
        var dropVfx = target.DestroyInPlay(skillProcessor, true);
        return dropVfx;
    }
}

public class SkillPreprocessTurnEndRemove : SkillPreprocessBase
{
    readonly string m_target;

    public SkillPreprocessTurnEndRemove(string target)
    {
        m_target = target;
    }

    public override bool IsAdditionalEffect { get { return false; } }

    public override bool IsRight(Wizard.BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
    {
        return true;
    }

    public override VfxBase Start(BattlePlayerPair playerPair, SkillBase skill, SkillProcessor skillProcessor, SkillOptionValue optionValue)
    {
        // Only the exact text "me" selects the acting player; any other value selects the
        // opponent.
        var battlePlayer = m_target == "me" ? playerPair.Self : playerPair.Opponent;

        // Declared null first so the lambda can refer to itself and remove its own subscription,
        // which makes Stop run only at the next turn end.
        Func<SkillProcessor, VfxBase> callStopOneTime = null;
        callStopOneTime = (_skillProcessor) => 
        {
            battlePlayer.OnTurnEnd -= callStopOneTime;
            return skill.Stop();
        };
        battlePlayer.OnTurnEnd += callStopOneTime;
        return NullVfx.GetInstance();
    }
}

public class SkillPreprocessTurnStartRemove : SkillPreprocessBase
{
    readonly string m_target;

    public SkillPreprocessTurnStartRemove(string target)
    {
        m_target = target;
    }

    public override bool IsAdditionalEffect { get { return false; } }

    public override bool IsRight(Wizard.BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
    {
        return true;
    }

    public override VfxBase Start(BattlePlayerPair playerPair, SkillBase skill, SkillProcessor skillProcessor, SkillOptionValue optionValue)
    {
        // Uses the same self-removing handler as the turn-end timer, but hooks it to the start of
        // the chosen player's turn, before the draw.
        var battlePlayer = m_target == "me" ? playerPair.Self : playerPair.Opponent;

        Func<SkillProcessor, VfxBase> callStopOneTime = null;
        callStopOneTime = (_skillProcessor) => 
        {
            battlePlayer.OnTurnStartBeforeDraw -= callStopOneTime;
            return skill.Stop();
        };
        battlePlayer.OnTurnStartBeforeDraw += callStopOneTime;
        return NullVfx.GetInstance();
    }
}

public class SkillPreprocessFieldRemoveEnd : SkillPreprocessBase
{
    public SkillPreprocessFieldRemoveEnd()
    {}

    public override bool IsAdditionalEffect { get { return false; } }

    public override bool IsRight(Wizard.BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
    {
        return true;
    }

    public override VfxBase Start(BattlePlayerPair playerPair, SkillBase skill, SkillProcessor skillProcessor, SkillOptionValue optionValue)
    {
        Func<VfxBase> callStopOneTime = null;
        callStopOneTime = () => 
        {
            skill.SkillPrm.ownerCard.OnRemoveFromInPlayOneTime -= callStopOneTime;
            return skill.Stop();
        };
        // Stops the skill once, the next time the owner card is removed from play.
        skill.SkillPrm.ownerCard.OnRemoveFromInPlayOneTime += callStopOneTime;
        return NullVfx.GetInstance();
    }
}
