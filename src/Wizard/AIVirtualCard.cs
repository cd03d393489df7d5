/*
 * Holds a changeable snapshot of one card's life, attack and combat flags, which the AI scores,
 * while originCard is only read here. Init fills it either from current field values or, when
 * evolution is planned, from those values plus the base evolve differences. The copy constructor
 * clones a snapshot with its score reset. UpdateValue turns the snapshot into a score using
 * AIStyleQuery and AIParamQuery, while SimulateDamageAmount and GetOnBeforeAttackSelfBuff supply
 * damage reduction and a pre-attack self buff.
 */
using System;
using UnityEngine;

using System.Linq;

using Wizard.Battle;

namespace Wizard
{
	/// <summary>
	/// 評価用カードデータ。
	/// </summary>
	public class AIVirtualCard
	{
		public int life;            // 現在体力。
		public int maxLife;         // 覚醒時の最大体力。
		/// <summary>
		/// Life at the end of Init; UpdateValue measures lost life against it.
		/// </summary>
		public int defLife;         // 計算用体力。
		public int attack;          // 攻撃力。
        public int damageCutAmount; // ダメージカット
        /// <summary>
        /// Score written by UpdateValue; Init and the copy constructor reset it to 0.
        /// </summary>
        public float value;         // カード自体の優劣値。

		/// <summary>
		/// Shared by reference with copies; IsEqual compares against it.
		/// </summary>
		public BattleCardBase originCard;       // 本来のカードオブジェクト。
		public BattleCardBase attackTarget;     // 攻撃対象。

        // フラグ系。
        public bool isAttackable;       // 攻撃可能？
		public bool isCantClassAttack;	// クラスに直接攻撃できない？
		public bool isUseEvo;			// 進化オーブ使う予定？
        public bool isDivine;           // シールドを持ってるか
        public bool isSneak;            // 他のユニットをスルーして攻撃できるか
        public bool isKiller;           // 相手のユニットに攻撃したら確実に倒せるか
        /// <summary>
        /// Neither Init nor the copy constructor sets this, so new instances and copies start with
        /// false.
        /// </summary>
        public bool isSneakCancel;      // 奇襲がキャンセルするものがあるか
        public bool isBreakLast;        // 破壊時スキルをリーダー攻撃の後に処理するか

        /// <summary>The simulated field holding this copy (set by AIVirtualField), and its break skills' hook.</summary>
        public AIVirtualField Field;
        public event Action<bool> OnDestroy;

        public bool IsAlly { get { return Field != null && Field.allyCards.Contains(this); } }
        public bool isAmulet { get { return originCard.IsField; } }
        public bool IsDead { get { return life <= 0; } }

        /// <summary>Destroyed in the simulation: life 0, and the break skills told whether the leader attacks are done.</summary>
        public void Destroy()
        {
            life = 0;
            if (OnDestroy != null)
            {
                OnDestroy(Field != null && Field.isLeaderAttackDone);
            }
        }

        /// <summary>
        /// カード設定を投げてパラメータを作る。
        /// </summary>
        /// <param name="card">カード設定を投げる。</param>
        /// <param name="isEvo">進化できる状況かどうか</param>
        public AIVirtualCard(BattleCardBase card, bool isEvo, AIParamQuery query=null)
        {
			// query may be null; Init then lets attackability follow the card without checking
			// Tag_DoNotAttack.
			Init(card, isEvo, query);
        }

        /// <summary>
        /// コピーコンストラクタ。
        /// </summary>
        /// <param name="unit"></param>
        public AIVirtualCard(AIVirtualCard unit)
        {
            this.life = unit.life;
            this.maxLife = unit.maxLife;
			this.defLife = unit.defLife;
            this.attack = unit.attack;
            this.damageCutAmount = unit.damageCutAmount;
            this.originCard = unit.originCard;
            this.attackTarget = unit.attackTarget;
            this.isAttackable = unit.isAttackable;
            this.isCantClassAttack = unit.isCantClassAttack;
            this.isUseEvo = unit.isUseEvo;
            this.isDivine = unit.isDivine;
            this.isSneak = unit.isSneak;
            this.isKiller = unit.isKiller;
            // The score is reset rather than copied, and isSneakCancel is left false, so a copy
            // needs UpdateValue before its value means anything.
            value = 0;
        }

        /// <summary>
        /// パラメータ設定。
        /// </summary>
        /// <param name="card">カード設定を投げる。</param>
        /// <param name="isEvo">進化できる状況かどうか</param>
        public void Init(BattleCardBase card, bool isEvo, AIParamQuery query)
        {
            this.originCard = card;
            this.attackTarget = null;
            this.isUseEvo = isEvo;
            this.value = 0;

            // Evolved stats add the base difference to current values, e.g. current life 2 with
            // base Life 2 and EvoLife 4 gives 4, keeping earlier damage or buffs. This branch
            // leaves damageCutAmount, isDivine, isSneak and isKiller as they were, which is 0 or
            // false on a new instance.
            if (isEvo)
            {
                // 進化前後でのステータス差分を考慮する。
                this.life = card.PlayerData.GetLife() + (card.BaseParameter.EvoLife - card.BaseParameter.Life);
                this.attack = card.PlayerData.GetAtk() + (card.BaseParameter.EvoAtk - card.BaseParameter.Atk);
                this.maxLife = card.PlayerData.GetMaxLife() + (card.BaseParameter.EvoLife - card.BaseParameter.Life);

                // 攻撃しない指定のカードは攻撃できない物とする。
                if (query == null)
                {
                    this.isAttackable = true;
                }
                else if (!query.Tag_DoNotAttack(card, null))
                {
                    this.isAttackable = true;
                }
                else
                {
                    this.isAttackable = false;
                }

                // Here leader attacks are ruled out only by card.Attackable, unlike the field
                // branch, which uses IsCantAttackClass.
                this.isCantClassAttack = (card.Attackable) ? false : true;
                
            }
            else
            {
                // フィールド上のデータを使う。
                this.life = card.PlayerData.GetLife();
                this.maxLife = card.PlayerData.GetMaxLife();
                this.attack = card.PlayerData.GetAtk();
                
                if (query == null)
                {
                    // Without a query, attackability follows the card; a true Tag_DoNotAttack
                    // forces false.
                    this.isAttackable = card.Attackable;
                }
                else if (!query.Tag_DoNotAttack(card, null))
                {
                    this.isAttackable = card.Attackable;
                }
                else
                {
                    this.isAttackable = false;
                }

                this.isCantClassAttack = card.IsCantAttackClass;
                this.damageCutAmount = card.damageCutAmount;

                this.isDivine = card.IsShield;
                this.isSneak = card.IsSneak;
                this.isKiller = card.IsKiller;
            }

            // Taken after both branches, so for a planned evolution defLife already includes the
            // evolve gain.
            defLife = life;
        }

        /// <summary>
        /// 価値更新。
        /// </summary>
        /// <returns>価値。</returns>
        public float UpdateValue(AIParamQuery paramQuery, AIStyleQuery styleQuery, bool doesUseLostLife)
        {

            if (this.originCard.IsUnit)
            {
                // 死亡時は無効。
                if (life <= 0)
                {
                    value = 0;
                }
                else
                {
                    value = attack;
                    // With doesUseLostLife, current life counts in full; otherwise defLife
                    // dominates and each lost point costs only 0.01, e.g. attack 3, defLife 5,
                    // life 2 gives 3 + 5 - 0.03 = 7.97 before bonus and rate.
                    value += doesUseLostLife ?
                        life
                        : defLife - (defLife - life) * 0.01f;
                    value += styleQuery.GetUnitBonus(this);
                    // The rate scales attack, life and style bonus, but the battle bonus added
                    // next is not scaled.
                    value *= styleQuery.GetUnitRate(this);

		            // 評価。
		            value += paramQuery.CalcNormalBattleBonus(this.originCard);
                }
            }
            else
            {
		        // 評価。
		        value = paramQuery.CalcNormalBattleBonus(this.originCard);
            }

            return value;
        }

        /// <summary>
        /// ダメージ量をシミュレートする。
        /// </summary>
        /// <param name="damageAmount">ダメージ量。</param>
        /// <param name="isSkillDamage">スキルによるダメージか（軽減は攻撃と同じ）。</param>
        /// <returns>軽減後のダメージ</returns>
        public int SimulateDamageAmount(int damageAmount, bool isSkillDamage = false)
        {
            int amount = damageAmount;

            // シールドがあればダメージなし
            if (isDivine)
            {
                return 0;
            }

            // The cut is subtracted and clamped at zero: 5 damage with cut 2 gives 3, with cut 7
            // gives 0.
            return Mathf.Max(amount - damageCutAmount, 0);
        }

        /// <summary>
        /// このカードの攻撃前バフスキルを返します
        /// </summary>
        /// <returns></returns>
        public SkillBase GetOnBeforeAttackSelfBuff(EnemyAI ai)
        {
            SkillBase skill = null;

            // 最初のBuffが攻撃前バフなら
            var skills = originCard.Skills.TakeWhile(s => s is Skill_powerup);
            if(skills.Count() > 0)
            {
                if(skills.Any(s => s.OnBeforeAttackStart != null))
                {
                    skill = skills.FirstOrDefault(s => s.OnBeforeAttackStart != null);
                }
            }

            if(skill == null)
            {
                return null;
            }

            // Only self-targeting buffs are returned, with option values first set up against
            // ai.ALLY and ai.OPPONENT; any other target filter gives null.
            if (skill.ApplyingTargetFilter is SkillTargetSelfFilter)
            {
                BattlePlayerReadOnlyInfoPair infoPair = new BattlePlayerReadOnlyInfoPair(ai.ALLY, ai.OPPONENT);
                SkillCollectionBase.SetupOptionValue(skill.OptionValue, infoPair, null, this.originCard);
                
                return skill;
            }
            return null;
        }

        /// <summary>
        /// カードのインスタンスが同じか確認する
        /// </summary>
        /// <param name="card"></param>
        /// <returns></returns>
        public bool IsEqual(BattleCardBase card)
        {
            // Compares with ==, so copies made by the copy constructor match the same card.
            return (this.originCard == card);
        }
    }
}
