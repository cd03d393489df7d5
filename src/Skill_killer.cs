/*
 * Grants killer to each target and keeps a record of each card with its buff info entry, which
 * Stop uses to take killer and the entry back off. Each target also gets a one-time callback: when
 * the card leaves play, the callback drops its record and forcibly removes killer, so Stop and the
 * callback never both undo the same card. The isOneSkill flag on the shared call parameter lets
 * only the first pass add the display entry. Apply marks an AI virtual card as killer with no way
 * back.
 */
using System.Collections.Generic;
using Wizard;
using Wizard.Battle;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

public class Skill_killer : SkillBase
{
    //条件を満たした時にキラーを付与した相手。条件を満たさなくなるか、自身が状態異常になった時にキラー効果を解除する。
    private readonly List<BuffInfoContainer> _buffinfoContainer = new List<BuffInfoContainer>();

    /// <summary>
    /// Pairs a target card with its shown buff info entry; the entry is null when the target is the
    /// owner card.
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

    public Skill_killer(SkillParameter skillPrm, string option) : base(skillPrm, option)
    {
    }

    public override VfxBase Start(CallParameter parameter)
    {
        base.Start(parameter);

        ParallelVfxPlayer seq = new ParallelVfxPlayer();
        
        foreach (var card in parameter.targetCards)
        {
            VfxBase vfx = card.GiveKiller();

            var targetCardLocal = card;
            // Stays null for the owner card; the card is still recorded, so Stop removes killer
            // from it too.
            BuffInfo buff = null;
            //自身の強化スキルは追加しない
            if (card != SkillPrm.ownerCard)
            {
                //スキル持ち主のカード名目で、スキル名を外向けで変換したものを挿入
                buff = new BuffInfo(SkillPrm.ownerCard.BaseParameter.CardName, SkillPrm.ownerCard.GetBuffText());
                // The flag is changed only after the loop, so the whole set of targets shares one
                // decision.
                if (!parameter.isOneSkill)
                {
                    targetCardLocal.AddBuffInfo(buff);
                }
            }
            
            BuffInfoContainer contant = new BuffInfoContainer(targetCardLocal, buff);
            _buffinfoContainer.Add(contant);

            // 場から離れた時にキラーを解除するコールバックを登録
            card.OnRemoveFromInPlayOneTime += () =>
            {
                // The per-iteration locals give each callback its own card, entry and record to
                // remove.
                targetCardLocal.RemoveBuffInfo(buff);
                _buffinfoContainer.Remove(contant);
                return targetCardLocal.FourceDepriveKiller();
            };
            seq.Register(vfx);
        }

        parameter.isOneSkill = true;


        // スキルはカードをすべて消化し終わった後REを再生
        return new SequentialVfxPlayer(CreateSkillEffect(SkillPrm.resourceMgr, parameter.targetCards), seq);
    }

    /// <summary>
    /// Takes killer and the entries off every recorded card in parallel, then clears the record so
    /// that a repeated Stop does nothing.
    /// </summary>
    public override VfxBase Stop()
    {
        base.Stop();
        
        ParallelVfxPlayer seq = new ParallelVfxPlayer();
        foreach (var buff in _buffinfoContainer)
        {
            VfxBase vfx = buff._targetCard.DepriveKiller();
            //バフ情報削除
            buff._targetCard.RemoveBuffInfo(buff._buffInfo);
            seq.Register(vfx);
        }
        
        _buffinfoContainer.Clear();

        return seq;
    }
    
    /// <summary>
    /// The AI simulation only sets the flag; no buff entry or removal path exists for virtual
    /// cards.
    /// </summary>
    public override void Apply(AIVirtualCard card)
    {
        card.isKiller = true;
    }
}
