/*
 * Marks each target card for the handling counted by SkillBanishToDestroyCount for as long as the
 * skill holds. The count is a counter, so overlapping sources each add and later remove only their
 * own 1, and every change is followed by SetupCardRemoveEvent on the card's player. A target is
 * released either by a one-time after-removal handler when it leaves play, or by Stop, which
 * releases every target still listed.
 */
using System.Collections.Generic;

using System.Linq;

using Wizard;
using Wizard.Battle;
//using Wizard.Battle.Action;
using Wizard.Battle.UI;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;
using static Wizard.Scenario;




public class Skill_remove_by_destroy : SkillBase
{
    List<Skill_guard.BuffInfoContainer> _target = new List<Skill_guard.BuffInfoContainer>();

    public Skill_remove_by_destroy(SkillParameter skillPrm, string option) : base(skillPrm, option)
    {
    }

    public override VfxBase Start(SkillBase.CallParameter parameter)
    {
        var cards = parameter.targetCards.ToList();

        for (int i = 0; i < cards.Count; i++)
        {
            var card = cards[i];

            card.SkillBanishToDestroyCount += 1;
            card.SelfBattlePlayer.SetupCardRemoveEvent(card);

            var buffInfo = new BuffInfo(SkillPrm.ownerCard.BaseParameter.CardName, SkillPrm.ownerCard.GetBuffText());
            // A buff label is always built for the container, but it is shown on the card only
            // when isOneSkill is false.
            if (!parameter.isOneSkill)
            {
                card.AddBuffInfo(buffInfo);
            }
            var buffContainer = new Skill_guard.BuffInfoContainer(card, buffInfo);
            _target.Add(buffContainer);
            card.OnRemoveFromInPlayOneTime += () =>
            {
                card.RemoveBuffInfo(buffInfo);
                return NullVfx.GetInstance();
            };
            card.OnRemoveFromInPlayAfterOneTime += () =>
            {
                if (_target.Contains(buffContainer))
                {
                    card.SkillBanishToDestroyCount -= 1;
                    card.SelfBattlePlayer.SetupCardRemoveEvent(card);
                }
                // Dropping the container here keeps Stop from decrementing this card's count a
                // second time.
                _target.Remove(buffContainer);
                card.RemoveBuffInfo(buffInfo);
                return NullVfx.GetInstance();
            };
        }

        VfxBase vfx = CreateSkillEffect(SkillPrm.resourceMgr, parameter.targetCards);
        return vfx;
    }

    public override VfxBase Stop()
    {
        for (int i = 0; i < _target.Count; i++)
        {
            var buffInfo = _target[i]._buffInfo;
            var card = _target[i]._targetCard;
            card.SkillBanishToDestroyCount -= 1;
            card.SelfBattlePlayer.SetupCardRemoveEvent(card);
            card.RemoveBuffInfo(buffInfo);
        }
        _target.Clear();
        return NullVfx.GetInstance();
    }
}
