/*
 * Draws the target cards for the player chosen by the skill's player filter and writes the drawn
 * cards into the call's result info. It returns one sequential visual: the can-play glow is
 * hidden, then the draw animation, the deck update, the skill effect and the side-specific hand
 * animations play, then a deck-shortage notice if needed, and last a refresh of hand playability.
 * The shortage is checked before the draw, so it reflects the deck before these cards are taken.
 */
using System.Linq;
using Wizard.Battle.View.Vfx;

public class Skill_draw : SkillBaseDraw
{
    public Skill_draw(SkillParameter skillPrm, string option)
        : base(skillPrm, option)
    {
    }

    public override VfxBase Start(CallParameter parameter)
    {
        base.Start(parameter); // ハイライトを解除する
        
        var seq = new SequentialVfxPlayer();
        
        var targetCards = parameter.targetCards;
        // A SelfBattlePlayerFilter draws for the owner; any other filter draws for the opponent.
        var player = this.ApplyBattlePlayerFilter is SelfBattlePlayerFilter
            ? this.SkillPrm.selfBattlePlayer
            : this.SkillPrm.opponentBattlePlayer;

        var isUserTrun = player.IsPlayer;
        // The count comes from the select filter applied to the option value; the boolean result
        // decides at the end whether the shortage notice is added.
        var shortageDeckVfx = player.CheckShortageDeck(ApplySelectFilter.CalcCount(OptionValue));
        
        var drawVfx = player.DrawCards(targetCards, parameter.skillProcessor);
        // DrawCards returns both the drawn cards (Value) and their animation (Vfx); only the cards
        // are stored here, and the animation is queued below.
        parameter.calledSkillResultInfo.drawCards = drawVfx.Value.ToArray();

        // The local user's draws use the player hand animations; the opponent's draws use the
        // opponent versions.
        if (isUserTrun)
        {
            seq.Register(new PlayerDrawCardVfx(targetCards));
            seq.Register(new PlayerEndDrawVfx(targetCards));
        }
        else
        {
            seq.Register(new OpponentDrawCardVfx(targetCards));
            seq.Register(new OpponentDrawCardToHandVfx(targetCards, 0.4f));
        }

        var drawEffectVfx = new SequentialVfxPlayer();

        drawEffectVfx.Register(
            InstantVfx.Create(() =>
            {
                foreach (var card in targetCards)
                {
                    card.BattleCardView.HideCanPlayEffect();
                }
            })
        );
        
        drawEffectVfx.Register(drawVfx.Vfx);
        drawEffectVfx.Register(new DeckChangeVfx(player));
        drawEffectVfx.Register(CreateSkillEffect(SkillPrm.resourceMgr, targetCards));
        // The hand animations built above run after the skill effect and before any shortage
        // notice.
        drawEffectVfx.Register(seq);

        if (shortageDeckVfx)
        {
            drawEffectVfx.Register(player.SendShortageDeck());
        }
        
        // Added last, so playability is recomputed only after the cards have reached the hand and
        // the visuals have finished.
        drawEffectVfx.Register(
            InstantVfx.Create(() =>
            {
                player.UpdateHandCardsPlayability(false);
            })
        );


        return drawEffectVfx;
    }
}
