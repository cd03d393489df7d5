/*
 * Grants drain to each target card and records each target with the buff info entry made for it,
 * so that Stop can later take drain and that entry back off every card still recorded. Start also
 * hooks a one-time callback on each target: when the card leaves play, the callback drops the card
 * from the record and forcibly removes drain. The isOneSkill flag on the shared call parameter
 * lets only the first pass add buff text. Visuals play the skill effect first, then all drain
 * grants in parallel.
 */
using System.Collections.Generic;
using Wizard;
using Wizard.Battle;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

public class Skill_drain : SkillBase
{
    //条件を満たした時にドレインを付与した相手。条件を満たさなくなるか、自身が状態異常になった時にドレイン効果を解除する。
    private readonly List<BuffInfoContainer> _buffinfoContainer = new List<BuffInfoContainer>();

    /// <summary>
    /// Pairs a target card with the buff info entry shown for it; the entry is null when the target
    /// is the owner card itself.
    /// </summary>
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

    public Skill_drain(SkillParameter skillPrm, string option) : base(skillPrm, option)
    {
    }

    public override VfxBase Start(CallParameter parameter)
    {
        ParallelVfxPlayer seq = new ParallelVfxPlayer();

        foreach (var card in parameter.targetCards)
        {
            // The grant visual is not played here; it is registered at the end of the iteration so
            // that all grants run together.
            VfxBase vfx = card.GiveDrain();

            var targetCard = card;
            // Stays null for the owner card, so RemoveBuffInfo later receives null for that card.
            BuffInfo buff = null;
            //自身の強化スキルは追加しない
            if (card != SkillPrm.ownerCard)
            {
                //スキル持ち主のカード名目で、スキル名を外向けで変換したものを挿入
                buff = new BuffInfo(SkillPrm.ownerCard.BaseParameter.CardName, SkillPrm.ownerCard.GetBuffText());
                // The flag is only set after the loop, so every target in this call sees the same
                // value and gets the entry or not as a group.
                if (!parameter.isOneSkill)
                {
                    targetCard.AddBuffInfo(buff);
                }
            }
            
            // The card is recorded even when buff is null, so Stop still takes drain off the owner
            // card.
            BuffInfoContainer contant = new BuffInfoContainer(targetCard, buff);
            _buffinfoContainer.Add(contant);

            // 場から離れた時にドレインを解除するコールバックを登録
            card.OnRemoveFromInPlayOneTime += () =>
            {
                // Each iteration captures its own card, entry and record, so a card that leaves
                // play removes only its own record and Stop no longer touches it.
                targetCard.RemoveBuffInfo(buff);
                _buffinfoContainer.Remove(contant);

                return targetCard.FourceDepriveDrain();
            };
            seq.Register(vfx);
        }

        parameter.isOneSkill = true;

        //スキルはカードをすべて消化し終わった後REを再生
        return new SequentialVfxPlayer(CreateSkillEffect(SkillPrm.resourceMgr, parameter.targetCards), seq);
    }

    /// <summary>
    /// Walks every card still recorded, takes drain and its entry off in parallel, then clears the
    /// record so that a second Stop finds nothing to undo.
    /// </summary>
    public override VfxBase Stop()
    {
        base.Stop();
        
        ParallelVfxPlayer seq = new ParallelVfxPlayer();
        
        foreach (var buff in _buffinfoContainer)
        {
            VfxBase vfx = buff._targetCard.DepriveDrain();
            //バフ情報削除
            buff._targetCard.RemoveBuffInfo(buff._buffInfo);
            seq.Register(vfx);
        }

        _buffinfoContainer.Clear();

        return seq;
    }
}
