/*
 * Makes target cards untouchable and tracks each one with its buff entry so the state can be
 * undone. Start grants the state and attaches a one-time removal handler per card. Stop undoes it
 * for every card still tracked, and the handler drops a card from tracking when it leaves play
 * first.
 */
using System.Collections.Generic;
using Wizard.Battle.View.Vfx;

// 無敵状態付与
public class Skill_untouchable : SkillBase
{
    public class BuffInfoContainer
    {
        public BuffInfoContainer(BattleCardBase targetCard, BuffInfo buffInfo)
        {
            _targetCard = targetCard;
            _buffInfo = buffInfo;
        }

        public BattleCardBase _targetCard { get; set; }
        public BuffInfo _buffInfo { get; set; }
    }

    private readonly List<BuffInfoContainer> _buffinfoContainer;

    public Skill_untouchable(SkillParameter skillPrm, string option)
        : base(skillPrm, option)
    {
        _buffinfoContainer = new List<BuffInfoContainer>();
    }

    // 効果の処理を開始する
    public override VfxBase Start(CallParameter parameter)
    {
        base.Start(parameter);

        var giveUntouchablePlayer = new ParallelVfxPlayer();
        foreach (BattleCardBase card in parameter.targetCards)
        {
            var untouchableVfx = card.GiveUntouchable();

            // Copied into a per-iteration local so each removal handler keeps its own card.
            var targetCard = card;
            BuffInfo buff = null;

            // The owner gets no buff entry, so its tracked buff stays null; other cards get the
            // owner's name and buff text, added only while isOneSkill is false, which Start then
            // sets to true, so repeated runs with the same call add the text once.
            if (card != SkillPrm.ownerCard)
            {
                buff = new BuffInfo(SkillPrm.ownerCard.BaseParameter.CardName, SkillPrm.ownerCard.GetBuffText());
                if (parameter.isOneSkill == false)
                {
                    targetCard.AddBuffInfo(buff);
                }
            }

            var contant = new BuffInfoContainer(targetCard, buff);
            _buffinfoContainer.Add(contant);
            // If the card leaves play before Stop, its buff and tracking entry are removed and
            // untouchability is forcibly taken away.
            card.OnRemoveFromInPlayOneTime += () =>
                                              {
                                                  targetCard.RemoveBuffInfo(buff);
                                                  _buffinfoContainer.Remove(contant);
                                                  return targetCard.FourceDepriveUntouchable();
                                              };
            giveUntouchablePlayer.Register(untouchableVfx);
        }

        parameter.isOneSkill = true;

        return new SequentialVfxPlayer(CreateSkillEffect(SkillPrm.resourceMgr, parameter.targetCards), giveUntouchablePlayer);
    }

    public override VfxBase Stop()
    {
        base.Stop();

        var leaveUntouchablePlayer = new ParallelVfxPlayer();
        foreach (BuffInfoContainer buffInfo in _buffinfoContainer)
        {
            var untouchableVfx = buffInfo._targetCard.DepriveUntouchable();
            buffInfo._targetCard.RemoveBuffInfo(buffInfo._buffInfo);
            leaveUntouchablePlayer.Register(untouchableVfx);
        }

        _buffinfoContainer.Clear();

        return leaveUntouchablePlayer;
    }
}
