/*
 * Raises AddDamage on each target card's own player by an amount read from the skill option, and
 * Stop takes back exactly that amount. Start applies the bonus, queues the skill effect, logs each
 * target outside forecasts, and then ties Stop to the owner card leaving play.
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

public class Skill_add_damage : SkillBase
{
    private int _addDamage;
    private List<BattleCardBase> _targetCards;

    public Skill_add_damage(SkillParameter skillPrm, string option) : base(skillPrm, option)
    {
    }

    public override VfxBase Start(CallParameter parameter)
    {
        string strAddDamage = OptionValue.GetString("add_damage", null);
        // int.Parse throws when the option is absent, because the default passed here is null.
        _addDamage = int.Parse(strAddDamage);

        _targetCards = parameter.targetCards.ToList();

        for (int i = 0; i < _targetCards.Count; ++i)
        {
            // The bonus is applied per target, so two targets of one player add it twice; Stop
            // subtracts once per target to match.
            _targetCards[i].SelfBattlePlayer.AddDamage += _addDamage;
        }

        var prm = SequentialVfxPlayer.Create();
        prm.Register(CreateSkillEffect(SkillPrm.resourceMgr, parameter.targetCards));

        if (!BattleMgrBase.IsForecast)
        {
            for (int i = 0; i < _targetCards.Count; ++i)
            {
                BattleLogManager.GetInstance().CreateSkillSelect(_targetCards[i], SkillPrm.ownerCard);
            }
        }

        SkillPrm.ownerCard.OnRemoveFromInPlayOneTime += Stop;

        return prm;
    }

    public override VfxBase Stop()
    {
        for (int i = 0; i < _targetCards.Count; ++i)
        {
            _targetCards[i].SelfBattlePlayer.AddDamage -= _addDamage;
        }
        _addDamage = 0;
        _targetCards.Clear();
        return base.Stop();
    }
}
