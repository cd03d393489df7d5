/*
 * Deals the "damage" option to every target still alive, copying each target before the hit so
 * that the battle log can show it before and after. Animations run in this order: pre-damage,
 * skill effect, damage, post-damage, then each target's DestroyInPlay. Apply estimates the same
 * damage for AI use.
 */
using System.Linq;
using Wizard.Battle.View.Vfx;

/// <summary>
/// ダメージを与えるスキル。
/// </summary>
public class Skill_damage : SkillBase
{
    public Skill_damage(SkillParameter skillPrm, string option) : base(skillPrm, option)
    {
    }

    public override VfxBase Start(CallParameter callParameter)
    {
        // Targets that are already dead are skipped, so they get no damage, effect or destroy
        // step.
        var targets = callParameter.targetCards.Where(t => !t.IsDead).ToArray();
        var cloneTargets = targets.Select(t => t.VirtualClone(t.SelfBattlePlayer, t.OpponentBattlePlayer)).ToList();
        var damage = OptionValue.GetInt("damage", 0);
        var results = targets.Select(t => t.ApplyDamage(damage)).ToList();
        var effectVfx = CreateSkillEffect(SkillPrm.resourceMgr, targets);
        var preDamageVfxList = new ParallelVfxPlayer();
        var postDamgeVfxList = new ParallelVfxPlayer();
        var damageVfxList = new ParallelVfxPlayer();
        foreach (var damageResult in results)
        {
            preDamageVfxList.Register(damageResult.preDamageVfx);
            damageVfxList.Register(damageResult.vfx);
            postDamgeVfxList.Register(damageResult.postDamageVfx);
        }

        var destroyVfx = new ParallelVfxPlayer();
        foreach (var target in targets)
        {
            destroyVfx.Register(target.DestroyInPlay(callParameter.skillProcessor));
        }

        if (!BattleMgrBase.IsForecast)
        {
            Wizard.Battle.UI.BattleLogManager.GetInstance().CreateSkillDamage(cloneTargets, targets.ToList());
        }

		return new SequentialVfxPlayer(preDamageVfxList,effectVfx, damageVfxList, postDamgeVfxList, destroyVfx);
    }

    public override void Apply(Wizard.AIVirtualCard card)
    {
        var damage = OptionValue.GetInt("damage", 0);
        card.life -= damage;

        // Also subtracts the damage of later skills on the same card that hit the same target, so
        // chained damage is counted. For example, damage 2 followed by a last-target damage 3
        // lowers life by 5.
        var isNext = false;
        foreach (var option in card.originCard.Skills)
        {
            if (!isNext)
            {
                if (option == this)
                {
                    isNext = true;
                }
                continue;
            }
            // The scan ends at the first later skill that isn't aimed at the last target.
            if (!(option.ApplyingTargetFilter is SkillTargetLastTargetFilter))
            {
                break;
            }
            if (option.PreprocessList.Any(p => p is SkillPreprocessNecromance))
            {
                var pre = (SkillPreprocessNecromance) option.PreprocessList.FirstOrDefault(p => p is SkillPreprocessNecromance);
                var cardCemetery = card.originCard.SelfBattlePlayer.CemetaryList.Count;
                // A necromance skill is skipped when its NecromanceCount is more than the
                // graveyard size, for example a count of 6 with 4 cards in the graveyard.
                if (pre.NecromanceCount > cardCemetery)
                {
                    continue;
                }
            }
            if (!(option is Skill_damage))
            {
                continue;
            }
            var currentDamage = option.OptionValue.GetInt("damage", 0);
            card.life -= currentDamage;
        }
    }
}
