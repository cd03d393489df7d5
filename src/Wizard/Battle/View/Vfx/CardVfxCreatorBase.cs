/*
 * Builds the effect for each card event on one card view, fixing that view, the owner side and the
 * resource manager at construction so each factory method only needs the event data. Every method
 * is virtual so subclasses can swap single effects. The base returns the shared NullVfx for
 * destruction on the field and for masked cards in play, so those events show nothing unless
 * overridden. The returned effects are not played here; callers queue and play them.
 */
using UnityEngine;
using Wizard.Battle.Resource;


namespace Wizard.Battle.View.Vfx
{
    /// <summary>
    /// カードVfx生成クラス。
    /// </summary>
    public class CardVfxCreatorBase : ICardVfxCreator
    {
        protected readonly bool m_isPlayer;
        protected readonly BattleCardView m_battleCardView;
        protected readonly IBattleResourceMgr m_resourceMgr;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CardVfxCreatorBase(bool isPlayer, BattleCardView battleCardView, IBattleResourceMgr resourceMgr)
        {
            m_isPlayer = isPlayer;
            m_battleCardView = battleCardView;
            m_resourceMgr = resourceMgr;
        }

        // ドロー演出生成
        public virtual VfxBase CreateDraw(Vector3 pos, bool isCardRare)
        {
            // The player's own draw and an opponent's draw use different reveal effects; both get
            // the target position and whether the card is rare.
            if (m_isPlayer)
            {
                return new PlayerOpenCardVfx(m_battleCardView, pos, isCardRare);
            }
            else
            {
                return new OpponentOpenCardVfx(m_battleCardView, pos, isCardRare);
            }
        }

        // ピック演出生成
        public virtual VfxBase CreatePick()
        {
            // Picking a card uses the summon start effect with this creator's view and resource
            // manager.
            return new StartSummonCardVfx(m_battleCardView, m_resourceMgr);
        }

        //デス演出生成
        public virtual VfxBase CreateDestroy(BattleCardBase.DeathTypes deathTypes, BattlePlayerBase battlePlayerBase)
        {
            // Returns the shared no-op effect, so a death on the field shows nothing at this
            // level.
            return NullVfx.GetInstance();
        }


        //ハンドデス演出生成
        public virtual VfxBase CreateDestroyHand(BattleCardBase.DeathTypes deathTypes, BattlePlayerBase battlePlayerBase)
        {
            // Hand destruction and banishing pass the owning player, and for hand destruction the
            // death type, through to their effects together with the resource manager.
            return new DestroyHandCardVfx(m_battleCardView, deathTypes, battlePlayerBase, m_resourceMgr);
        }

        //追放演出生成
        public virtual VfxBase CreateBanish(BattlePlayerBase battlePlayerBase)
        {
            return new BanishVfx(m_battleCardView, battlePlayerBase, m_resourceMgr);
        }

        // パラメータ変更演出生成 (スペック倍化も含む)
        public virtual VfxBase CreateParameterChange(BattleCardBase.ParameterChangeInfo parameterChangeInfo)
        {
            // Also used for spec doubling; refreshes the labels with no loop effect and then holds
            // 0.2 s.
            return new ParameterChangeVfx(m_battleCardView, parameterChangeInfo);
        }

        // バフ開始演出生成
        public virtual VfxBase CreateBuffStart(BattleCardBase.ParameterChangeInfo parameterChangeInfo)
        {
            // Starts the looping buff effect on this card, then refreshes its labels.
            return new StartBuffVfx(m_battleCardView, parameterChangeInfo);
        }

        // バフ終了演出生成
        public virtual VfxBase CreateBuffStop(BattleCardBase.ParameterChangeInfo parameterChangeInfo, bool isDead = false)
        {
            // isDead skips the health and attack refresh for a card that is gone; the buff loop is
            // stopped either way.
            return new StopBuffVfx(m_battleCardView, parameterChangeInfo, isDead);
        }

        // デバフ開始演出生成
        public virtual VfxBase CreateDebuffStart(BattleCardBase.ParameterChangeInfo parameterChangeInfo)
        {
            return new StartDebuffVfx(m_battleCardView, parameterChangeInfo);
        }

        // デバフ終了演出生成
        public virtual VfxBase CreateDebuffStop(BattleCardBase.ParameterChangeInfo parameterChangeInfo, bool isDead = false)
        {
            return new StopDebuffVfx(m_battleCardView, parameterChangeInfo, isDead);
        }

        // ガード開始演出生成
        public virtual VfxBase CreateGuardStart()
        {
            return new GuardStartVfx(m_battleCardView);
        }

        // ガード終了演出生成
        public virtual VfxBase CreateGuardStop()
        {
            return new GuardStopVfx(m_battleCardView);
        }

        // キラー開始演出生成
        public virtual VfxBase CreateKillerStart()
        {
            return new KillerStartVfx(m_battleCardView);
        }

        // キラー終了演出生成
        public virtual VfxBase CreateKillerStop()
        {
            return new KillerStopVfx(m_battleCardView);
        }

        // 黄金のオーラ開始演出生成
        public virtual VfxBase CreateShieldStart()
        {
            return new DevineStartVfx(m_battleCardView);
        }

        // 黄金のオーラ終了演出生成
        public virtual VfxBase CreateShieldStop()
        {
            return new DevineStopVfx(m_battleCardView);
        }

        // 攻撃回避開始演出生成
        public virtual VfxBase CreateNotBeAttackedStart()
        {
            return new NotBeAttackedStartVfx(m_battleCardView);
        }

        // 攻撃回避終了演出生成
        public virtual VfxBase CreateNotBeAttackedStop()
        {
            return new NotBeAttackedStopVfx(m_battleCardView);
        }

        // 標的禁止開始演出生成
        public virtual VfxBase CreateUntouchableStart()
        {
            return new UntouchableStartVfx(m_battleCardView);
        }

        // 標的禁止終了演出生成
        public virtual VfxBase CreateUntouchableStop()
        {
            return new UntouchableStopVfx(m_battleCardView);
        }

        // ダメージ軽減開始演出生成
        public virtual VfxBase CreateDamageCutStart()
        {
            return new DamageCutStartVfx(m_battleCardView);
        }

        // ダメージ軽減終了演出生成
        public virtual VfxBase CreateDamageCutStop()
        {
            return new DamageCutStopVfx(m_battleCardView);
        }

        // 攻撃可能状態開始演出生成
        public virtual VfxBase CreateQuick(bool hasAttacksRemaining)
        {
            return new QuickVfx(m_battleCardView, hasAttacksRemaining, false); // quick may attack the class at once
        }

        // 潜伏状態開始演出生成
        public virtual VfxBase CreateSneakStart()
        {
            return new SneakStartVfx(m_battleCardView);
        }

        // 潜伏状態終了演出生成
        public virtual VfxBase CreateSneakStop()
        {
            return new SneakStopVfx(m_battleCardView);
        }

        // 攻撃不能状態開始演出生成
        public virtual VfxBase CreateForceCantAttackStart()
        {
            // Forced inability to attack maps to the hold loop pair, ForceCantAttackPlay and
            // ForceCantAttackStop.
            return new ForceCantAttackPlay(m_battleCardView);
        }

        // 攻撃不能状態終了演出生成
        public virtual VfxBase CreateForceCantAttackStop()
        {
            return new ForceCantAttackStop(m_battleCardView);
        }

        public virtual VfxBase CreateDrainStart(BattleCardBase card)
        {
            // Unlike the other state effects, drain works on the card passed in, not on this
            // creator's view.
            return new DrainStartVfx(card);
        }

        public virtual VfxBase CreateDrainStop(BattleCardBase card)
        {
            return new DrainStopVfx(card);
        }

        // 攻撃演出生成
        public virtual VfxBase CreateAttack(BattleCardView attackCardView, BattleCardView attackTargetCardView)
        {
            // The attacker and target views come from the caller; this creator only adds its side
            // and resource manager.
            return new AttackVfx(attackCardView, attackTargetCardView, m_isPlayer, m_resourceMgr);
        }

        // 攻撃浮遊演出生成
        public virtual VfxBase CreateAttackFloatUp()
        {
            return new AttackFloatUpVfx(m_battleCardView);
        }

        // 攻撃浮遊解除演出生成
        public virtual VfxBase CreateAttackFloatDown(bool isAttacker, bool isDead, int attackableCount)
        {
            // Only the attacker keeps its remaining attack count; a defender passes 0, so it
            // always drops fully. Example: an attacker with 1 attack left whose target is alive
            // stays raised at z -0.29; the same card after its last attack, or with a dead target,
            // returns to z 0.
            int attackCount = (isAttacker) ? attackableCount : 0;

            return new AttackFloatDownVfx(m_battleCardView, attackCount, isDead);

        }

        // カードドラッグ移動演出生成
        public virtual VfxBase CreateMoving(Vector3 pos)
        {
            return new CardMoveVfx(m_battleCardView, pos);
        }

        // ダメージ演出＋HP変更 生成
        public virtual VfxBase CreateDamage(int damage, int currentHealth, int maxHealth, int baseHealth)
        {
            // The damage number and the health refresh run side by side in one parallel player.
            return new ParallelVfxPlayer(
                new VfxBase[]
                {
                    new DamageVfx(m_battleCardView, damage),
                    new RefreshHealthVfx(m_battleCardView, currentHealth, maxHealth, baseHealth)
                }
            );
        }

        // 回復演出＋HP変更 生成
        public virtual VfxBase CreateHealing(int healAmount, int currentHealth, int maxHealth, int baseHealth)
        {
            // Healing likewise pairs the health refresh with the heal effect in parallel.
            return new ParallelVfxPlayer(
                new VfxBase[]
                {
                    new RefreshHealthVfx(m_battleCardView, currentHealth, maxHealth, baseHealth),
                    new HealingVfx(m_battleCardView, healAmount),
                }
            );
        }

        // 場にマスクありカードを生成
        public virtual VfxBase CreateMaskCardInPlay()
        {
            // No masked-card effect at this level; the shared no-op instance is returned.
            return NullVfx.GetInstance();
        }
    }
}
