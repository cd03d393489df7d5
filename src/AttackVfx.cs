/*
 * Builds the attack motion of cards as queued steps. A short lift comes before an attack, then the
 * attacker's flash and spin followed by a loaded attack effect aimed at the target, and a settle
 * afterward. Each class registers its steps in the constructor, so the order of Register calls is
 * the order they play. Tween times are paired with waits so the next queued effect starts only
 * after the motion has finished.
 */
using UnityEngine;
using Wizard.Battle.Resource;
using Wizard.Battle.View.Vfx;


/// <summary>
/// 攻撃浮遊状態解除演出Vfx。
/// </summary>
public class AttackFloatDownVfx : SequentialVfxPlayer
{
    /// <summary>
    /// コンストラクタ。
    /// </summary>
    /// <param name="targetCardView">カードビュー</param>
    /// <param name="numberOfAttacksLeft">残り攻撃回数</param>
    /// <param name="isTargetDead">対象が死亡しているか</param>
    public AttackFloatDownVfx(Wizard.Battle.View.BattleCardView targetCardView, int numberOfAttacksLeft, bool isTargetDead)
    {
        // The card stays partly raised (z -0.29) only when it can attack again and its target
        // survived; otherwise it drops back to z 0. Callers pass 0 attacks for a defending card,
        // so defenders always settle fully.
        if (numberOfAttacksLeft > 0 && !isTargetDead)
        {
            Register<InstantVfx>(new InstantVfx(() =>
            {
                iTween.MoveTo(targetCardView.GameObject, iTween.Hash(
                    "z", -0.29f,
                    "time", 0.5f,
                    "easetype", iTween.EaseType.easeInOutExpo));
            }));
        }
        else
        {
            Register<InstantVfx>(new InstantVfx(() =>
            {
                iTween.MoveTo(targetCardView.GameObject, iTween.Hash(
                    "z", 0f,
                    "time", 0.5f,
                    "easetype", iTween.EaseType.easeInOutExpo));
            }));
        }


        // Matches the 0.5 s tween so the sequence does not move on mid-motion.
        Register<WaitVfx>(new WaitVfx(0.5f));
    }
}


/// <summary>
/// 攻撃浮遊演出Vfx。
/// </summary>
public class AttackFloatUpVfx : SequentialVfxPlayer
{
    /// <summary>
    /// コンストラクタ。
    /// </summary>
    /// <param name="targetCardView">カードビュー</param>
    public AttackFloatUpVfx(Wizard.Battle.View.BattleCardView targetCardView)
    {
        Register<InstantVfx>(new InstantVfx(() =>
        {
            iTween.MoveTo(targetCardView.GameObject, iTween.Hash(
                    "z", -0.0390625f,
                    "time", 0.04f,
                    "easetype", iTween.EaseType.easeInOutExpo));
        }));

        // Slightly longer than the 0.04 s lift, so the rise is done before the next step.
        Register<WaitVfx>(new WaitVfx(0.06f));
    }
}


/// <summary>
/// 攻撃演出Vfx。
/// </summary>
public class AttackVfx : SequentialVfxPlayer
{
    /// <summary>
    /// コンストラクタ。
    /// </summary>
    /// <param name="attackCardView">攻撃側カードビュー</param>
    /// <param name="attackTargetCardView">攻撃対象カードビュー</param>
    /// <param name="isPlayer">プレイヤー側か</param>
    /// <param name="resourceMgr">バトルリソース管理インスタンス</param>
    public AttackVfx(Wizard.Battle.View.BattleCardView attackCardView, Wizard.Battle.View.BattleCardView attackTargetCardView, bool isPlayer, IBattleResourceMgr resourceMgr)
    {
        // 攻撃側の挙動
        {
            Register<InstantVfx>(new InstantVfx(() =>
            {
                PlayAttackColorFlash(attackCardView);

                // iTween's RotateBy counts in whole turns, so y 1 spins the card once about its
                // local y axis over 0.5 s, starting 0.1 s after the flash.
                iTween.RotateBy(
                    attackCardView.CardWrapObject,
                    iTween.Hash(
                        "y", 1f,
                        "time", 0.5f,
                        "delay", 0.1f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeOutExpo));
            }));

            var param = attackCardView.CardInfo.BaseParameter;

            // Filled by the load callback below; the setup step after it reads this variable
            // through its closure, so that step must build its effect only after the load step has
            // completed.
            EffectBattle effectBattle = null;
            Register<SkillBase.WaitEffectLoadVfx>(new SkillBase.WaitEffectLoadVfx(param.AtkEffectPath, param.AtkEffectEnginType, param.AtkSe, resourceMgr,
                (eb) =>
                {
                    effectBattle = eb;
                }));

            // 演出プレハブ生成==================================================
            Register<Wizard.Battle.View.Vfx.DelaySetupVfx>(new Wizard.Battle.View.Vfx.DelaySetupVfx(() =>
            {
                return new Wizard.Battle.View.Vfx.AttackEffectBattleVfx(
                    effectBattle,
                    attackCardView,
                    attackCardView.CardWrapObject.transform.position,
                    resourceMgr,
                    () =>
                    {
                        // Read lazily, so the effect aims at wherever the target is when it asks,
                        // not where it was when the sequence was built.
                        return attackTargetCardView.CardWrapObject.transform.position;
                    },
                    0,
                    isPlayer);
            }));
            //===================================================================
        }
    }

    private void PlayAttackColorFlash(Wizard.Battle.View.BattleCardView attackCardView)
    {
        GameObject mesh = attackCardView.GetCardMeshGameObject();
        GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_CARD_ATTACK_1, attackCardView.CardWrapObject.transform.position, null);

        // Snaps the mesh to a yellow tint at once, then fades it back to white over 0.2 s after a
        // 0.1 s delay.
        iTween.ColorTo(mesh, iTween.Hash("color", new Color(1f, 1f, 0.25f, 1f), "time", 0f));
        iTween.ColorTo(mesh, iTween.Hash("color", Color.white, "time", 0.2f, "delay", 0.1f));
    }
}
