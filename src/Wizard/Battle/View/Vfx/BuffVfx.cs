/*
 * Builds the queued effects for stat changes on a card. Buff start plays the looping buff effect
 * and then refreshes the health and attack labels together. Buff stop ends that loop and refreshes
 * the labels only for a living card. A plain parameter change refreshes the labels with no effect,
 * and each ends with a 0.2 s wait before the queue moves on.
 */
using UnityEngine;
using Wizard.Battle.Resource;


namespace Wizard.Battle.View.Vfx
{
    /// <summary>
    /// バフ付与演出Vfx。
    /// </summary>
    public class StartBuffVfx : SequentialVfxPlayer
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="targetCardView">カードビュー</param>
        /// <param name="parameterChangeInfo">パラメータ変更情報</param>
        public StartBuffVfx(
            BattleCardView targetCardView,
            BattleCardBase.ParameterChangeInfo parameterChangeInfo)
        {
            // Filled now but registered after the effect start step, so the labels update only
            // once the loop effect has begun.
            ParallelVfxPlayer parallelVfxPlayer = ParallelVfxPlayer.Create();

            parallelVfxPlayer.Register<RefreshHealthVfx>(new RefreshHealthVfx(targetCardView, parameterChangeInfo.currentHealth, parameterChangeInfo.maxHealth, parameterChangeInfo.baseHealth, false));
            parallelVfxPlayer.Register<RefreshAttackVfx>(new RefreshAttackVfx(targetCardView, parameterChangeInfo.currentAtk, parameterChangeInfo.maxAtk, false));

            this.Register<InstantVfx>(
                InstantVfx.Create(() =>
                {
                    GameMgr.GetIns().GetEffectMgrIns().StartBuff(EffectMgr.EffectType.STT_LOOP_UP_1, targetCardView.CardWrapObject);
                })
            );

            this.Register<ParallelVfxPlayer>(parallelVfxPlayer);
            this.Register<WaitVfx>(WaitVfx.Create(0.2f));
        }
    }

    /// <summary>
    /// バフ解除演出Vfx。
    /// </summary>
    public class StopBuffVfx : SequentialVfxPlayer
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="targetCardView">カードビュー</param>
        /// <param name="parameterChangeInfo">パラメータ変更情報</param>
        /// <param name="isDead">死亡しているか</param>
        public StopBuffVfx(BattleCardView targetCardView, BattleCardBase.ParameterChangeInfo parameterChangeInfo, bool isDead)
        {
            ParallelVfxPlayer parallelVfxPlayer = ParallelVfxPlayer.Create();
            // A dead card skips the label refresh, leaving the parallel player empty; the loop
            // effect is still stopped.
            if (!isDead)
            {
                parallelVfxPlayer.Register<RefreshHealthVfx>(new RefreshHealthVfx(targetCardView, parameterChangeInfo.currentHealth, parameterChangeInfo.maxHealth, parameterChangeInfo.baseHealth, false));
                parallelVfxPlayer.Register<RefreshAttackVfx>(new RefreshAttackVfx(targetCardView, parameterChangeInfo.currentAtk, parameterChangeInfo.maxAtk, false));
            }

            this.Register<InstantVfx>(
                InstantVfx.Create(() =>
                {
                    // Uses the same effect type the start step began, so this ends that loop on
                    // the same card wrap object.
                    GameMgr.GetIns().GetEffectMgrIns().StopBuff(EffectMgr.EffectType.STT_LOOP_UP_1, targetCardView.CardWrapObject);
                })
            );

            this.Register<ParallelVfxPlayer>(parallelVfxPlayer);
            this.Register<WaitVfx>(WaitVfx.Create(0.2f));
        }
    }

    /// <summary>
    /// パラメータ変更演出Vfx。
    /// </summary>
    public class ParameterChangeVfx : SequentialVfxPlayer
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="targetCardView">カードビュー</param>
        /// <param name="parameterChangeInfo">パラメータ変更情報</param>
        public ParameterChangeVfx(BattleCardView targetCardView, BattleCardBase.ParameterChangeInfo parameterChangeInfo)
        {
            // Same label refresh as a buff, without starting or stopping any loop effect.
            ParallelVfxPlayer parallelVfxPlayer = ParallelVfxPlayer.Create();

            parallelVfxPlayer.Register<RefreshHealthVfx>(new RefreshHealthVfx(targetCardView, parameterChangeInfo.currentHealth, parameterChangeInfo.maxHealth, parameterChangeInfo.baseHealth, false));
            parallelVfxPlayer.Register<RefreshAttackVfx>(new RefreshAttackVfx(targetCardView, parameterChangeInfo.currentAtk, parameterChangeInfo.maxAtk, false));

            this.Register<ParallelVfxPlayer>(parallelVfxPlayer);
            // Holds 0.2 s after the refresh before the next queued effect starts.
            this.Register<WaitVfx>(WaitVfx.Create(0.2f));
        }
    }
}
