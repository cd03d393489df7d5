/*
 * Builds the effects for a leader card. Damage and healing both refresh the health shown on the
 * status panel, in parallel with the number popup. Damage also attaches a handler that, once its
 * animation starts, picks a voice line for the side's skin, downloads the voice asset, and then
 * plays the damage motion, face change and voice through ImmediateVfxMgr. The two last-voice
 * fields carry state between hits, so within each damage tier the same variant is never picked
 * twice in a row. The player and enemy subclasses differ only in which skin id they read for the
 * destroy and retire effects.
 */
using System;
using System.Linq;
using UnityEngine;
using Wizard.Battle.Player;
using Wizard.Battle.Player.ClassCharacter;
using Wizard.Battle.Resource;
using Wizard.Battle.Sound;
using LeaderVoiceManager = Wizard.Battle.Sound.LeaderVoiceManager;

namespace Wizard.Battle.View.Vfx
{
    public abstract class ClassCardVfxCreatorBase : CardVfxCreatorBase
    {
        protected readonly ClassBattleCardViewBase _classBattleCardView;
        protected readonly BattlePlayerViewBase _battleView;

        public abstract VfxBase CreateRetire(BattlePlayerBase battlePlayerBase);

        /// <summary>
        /// One generator per creator, so every pick this creator makes comes from a single random
        /// sequence.
        /// </summary>
        private readonly System.Random _random = new System.Random();
        /// <summary>
        /// -1 means no voice has played yet, so every id from 1 to the count can be chosen first;
        /// each tier keeps its own last id.
        /// </summary>
        private int _lastStandardDamageVoiceId = -1;
        private int _lastStrongDamageVoiceId = -1;

        protected ClassCardVfxCreatorBase(bool isPlayer, ClassBattleCardViewBase battleCardView, BattlePlayerViewBase battleView, IBattleResourceMgr resourceMgr)
            : base(isPlayer, battleCardView, resourceMgr)
        {
            _classBattleCardView = battleCardView;
            _battleView = battleView;
        }

        /// <summary>
        /// Looked up on the status panel each time, so it needs StatusParentPanel to have been set
        /// by Setup.
        /// </summary>
        private IStatusPanelControl StatusPanelControl
        {
            get { return _battleView.StatusParentPanel.GetComponent<IStatusPanelControl>(); }
        }

        public override VfxBase CreateDamage(int damage, int currentHealth, int maxHealth, int baseHealth)
        {
            var damageVfx = new DamageVfx(m_battleCardView, damage);
            // The voice handler is attached before the effect is returned, so it is in place
            // before the effect can start.
            SetupDamageVfxEvent(damageVfx);
            return ParallelVfxPlayer.Create(
                damageVfx,
                new RefreshHealthVfx(m_battleCardView, currentHealth, maxHealth, baseHealth, true, StatusPanelControl),
                CreateCharacterPanelShake()
           );
        }

        public override VfxBase CreateHealing(int healAmount, int currentHealth, int maxHealth, int baseHealth)
        {
            return ParallelVfxPlayer.Create(
                new RefreshHealthVfx(m_battleCardView, currentHealth, maxHealth, baseHealth, true, StatusPanelControl),
                new HealingVfx(m_battleCardView, healAmount)
           );
        }

        /// <summary>
        /// By default there is no shake; a subclass overrides this to return one.
        /// </summary>
        public virtual VfxBase CreateCharacterPanelShake()
        {
            return NullVfx.GetInstance();
        }

        protected virtual void SetupDamageVfxEvent(DamageVfx vfx)
        {
            // The handler receives the damage amount when the damage animation starts and queues
            // the voice reaction separately.
            vfx.OnStartAnimation += damage =>
                                    {
                                        IClassCharacter classCharacter = this._classBattleCardView.ClassCharacter;
                                        string voiceCoreName = string.Empty;
                                        // The skin id comes from the player or the enemy data,
                                        // depending on which side this leader's card belongs to.
                                        int skinId = this._classBattleCardView.CardInfo.IsPlayer ? GameMgr.GetIns().GetDataMgrIns().GetSkinId() : GameMgr.GetIns().GetDataMgrIns().GetEnemySkinId();
                                        // The large tier has 2 variants and the standard tier has
                                        // 3; for example, 6 damage picks one of ids 1 to 3 with
                                        // the btl_damage prefix.
                                        if (damage >= 7)
                                        {
                                            // 7ダメージ以上の大ダメージ
                                            voiceCoreName = this.CreateDamageVoiceCoreName("btl_large_damage", skinId, 2, ref _lastStrongDamageVoiceId);
                                        }
                                        else
                                        {
                                            // 6ダメージ以下
                                            voiceCoreName = this.CreateDamageVoiceCoreName("btl_damage", skinId, 3, ref _lastStandardDamageVoiceId);
                                        }
                                        
                                        // Sequential, so the motion, face change and voice run
                                        // only after the download step finishes; they use the
                                        // character and name captured above.
                                        SequentialVfxPlayer vfxPlayer = SequentialVfxPlayer.Create();
                                        vfxPlayer.Register(new LeaderVoiceManager.DownloadVoiceAssetVfx("v/vo_" + voiceCoreName + ".acb"));
                                        vfxPlayer.Register(InstantVfx.Create(() =>
                    {
                        classCharacter.PlayMotion(ClassCharaPrm.MotionType.damage);
                        classCharacter.ChangeFace(ClassCharaPrm.FaceType.skin_02);
                        GameMgr.GetIns().GetSoundMgrIns().PlayVoiceByKey(voiceCoreName, false);
                    }));
                                        // Registered with ImmediateVfxMgr instead of being
                                        // returned, so the reaction runs outside the effect that
                                        // CreateDamage returns.
                                        ImmediateVfxMgr.GetInstance().Register(vfxPlayer);
                                    };
        }

        /// <summary>
        /// Picks a random id from 1 to voiceCount other than lastVoiceId, then formats it and
        /// records it. Example: with voiceCount 3 and last id 2, the candidates are 1 and 3;
        /// Next(2) gives 0 or 1, so the id is 1 or 3, and with skin 5 and id 3 the result is
        /// btl_damage_3_05. With 2 variants only one candidate remains after the first pick, so the
        /// large tier alternates.
        /// </summary>
        private string CreateDamageVoiceCoreName(string headName, int skinId, int voiceCount, ref int lastVoiceId)
        {
            // Copied to a local because a C# lambda cannot capture a ref parameter.
            var ignoreVoiceId = lastVoiceId;
            var candidates = Enumerable.Range(1, voiceCount).Where(i => (i != ignoreVoiceId));
            // candidates is lazy, so Count and ElementAt each run the filter again; both see the
            // same ignoreVoiceId.
            var randomIndex = _random.Next(candidates.Count());
            var voiceId = candidates.ElementAt(randomIndex);

            // 例えば、btl_damage_2_xx / btl_damage_3_xx のように skinId は2桁維持なので注意
            var voiceCoreName = String.Format("{0}_{1}_{2:D2}", headName, voiceId, skinId);
            // Updated only after the pick, so the exclusion applies to the next call in the same
            // tier.
            lastVoiceId = voiceId;
            return voiceCoreName;
        }
    }

    public class PlayerClassCardVfxCreator : ClassCardVfxCreatorBase
    {
        public PlayerClassCardVfxCreator(ClassBattleCardViewBase battleCardView, BattlePlayerViewBase battleView, IBattleResourceMgr resourceMgr)
            : base(true, battleCardView, battleView, resourceMgr)
        {
        }


        /// <summary>
        /// deathTypes is not used; destroy and retire differ only in the final flag passed to
        /// DestroyClassVfx.
        /// </summary>
        public override VfxBase CreateDestroy(BattleCardBase.DeathTypes deathTypes, BattlePlayerBase battlePlayerBase)
        {
            int skinId = GameMgr.GetIns().GetDataMgrIns().GetSkinId();
            return new DestroyClassVfx(m_battleCardView, battlePlayerBase, m_resourceMgr, skinId, false);
        }

        public override VfxBase CreateRetire(BattlePlayerBase battlePlayerBase)
        {
            int skinId = GameMgr.GetIns().GetDataMgrIns().GetSkinId();
            return new DestroyClassVfx(m_battleCardView, battlePlayerBase, m_resourceMgr, skinId, true);
        }
    }


    public class EnemyClassCardVfxCreator : ClassCardVfxCreatorBase
    {
        public EnemyClassCardVfxCreator(ClassBattleCardViewBase battleCardView, BattlePlayerViewBase battleView, IBattleResourceMgr resourceMgr)
            : base(false, battleCardView, battleView, resourceMgr)
        {
        }

        public override VfxBase CreateDestroy(BattleCardBase.DeathTypes deathTypes, BattlePlayerBase battlePlayerBase)
        {
            int skinId = GameMgr.GetIns().GetDataMgrIns().GetEnemySkinId();
            return new DestroyClassVfx(m_battleCardView, battlePlayerBase, m_resourceMgr, skinId, false);
        }

        public override VfxBase CreateRetire(BattlePlayerBase battlePlayerBase)
        {
            int skinId = GameMgr.GetIns().GetDataMgrIns().GetEnemySkinId();
            return new DestroyClassVfx(m_battleCardView, battlePlayerBase, m_resourceMgr, skinId, true);
        }

        /// <summary>
        /// Only calls the base, so enemy damage voices work exactly like the player's, apart from
        /// the skin id read inside the handler.
        /// </summary>
        protected override void SetupDamageVfxEvent(DamageVfx vfx)
        {
            base.SetupDamageVfxEvent(vfx);
        }
    }
}
