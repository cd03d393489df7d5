/*
 * Builds the vfx for summoning several cards at once. It first registers a nested sequence that
 * prepares every card and then plays each card's summon in parallel. It then registers a summon
 * voice line, using the player's skin or the enemy's skin. Registration order sets playback order,
 * so the voice plays only after every summon animation has finished.
 */
using UnityEngine;
using System.Linq;
using Wizard.Battle.View.Vfx;
using Wizard.Battle.Resource;

/// <summary>
/// 複数カードを召喚するための演出VFX
/// </summary>
public class StartPickMultiCardVfx : SequentialVfxPlayer
{
    private readonly IBattleResourceMgr _resourceMgr;
    
    public StartPickMultiCardVfx(SkillBaseSummon.SummonedCardsList summonedCardsList, IBattleResourceMgr resourceMgr, bool isPlayer = true, bool isToken = false)
    {
        _resourceMgr = resourceMgr;
        Register(CreateSummonCardHandToInPlayVfx(summonedCardsList, isPlayer, isToken));
        foreach (var card in summonedCardsList)
        {
            // Moves each summoned card's collider center to z -0.1. This runs in the constructor,
            // before any registered vfx play.
            card.BattleCardView.Collider.center = new Vector3(0f, 0f, -0.1f);
        }

        if (isPlayer)
        {
            Register(InstantVfx.Create(() =>
            {
                GameMgr.GetIns().GetSoundMgrIns().PlayVoice(Voice.TYPE.SUMMON, GameMgr.GetIns().GetDataMgrIns().GetSkinId());
            }));
        }
        else
        {
            Register(InstantVfx.Create( () =>
            {
                GameMgr.GetIns().GetSoundMgrIns().PlayVoice(Voice.TYPE.SUMMON, GameMgr.GetIns().GetDataMgrIns().GetEnemySkinId());
            }));
        }
    }
    private VfxBase CreateSummonCardHandToInPlayVfx(SkillBaseSummon.SummonedCardsList summonedCardsList, bool isPlayer, bool isToken)
    {
        var sequence = SequentialVfxPlayer.Create();
        var deployedCards = summonedCardsList.summonedCards;
        var overflowCards = summonedCardsList.overflowCards;

        sequence.Register(new SummonCardPreperationVfx(deployedCards, overflowCards));
        var parallel = ParallelVfxPlayer.Create();

        var first = deployedCards.FirstOrDefault();
        for (int i = 0; i < deployedCards.Count; i++)
        {
            var card = deployedCards[i];
            // Only the first deployed card gets true for this argument, and only when the cards
            // are tokens. With no deployed cards the loop does not run.
            var isShowCardNumber = card == first && isToken;
            parallel.Register(new SummonUnitVfx(card, isToken, isShowCardNumber, _resourceMgr));
        }
        for (int i = 0; i < overflowCards.Count; i++)
        {
            // Each overflow card is given its position in the overflow list as an index.
            parallel.Register(new SummonUnitOverflowVfx(overflowCards[i], i, isToken, _resourceMgr));
        }
        sequence.Register(parallel);

        return sequence;
    }
}
