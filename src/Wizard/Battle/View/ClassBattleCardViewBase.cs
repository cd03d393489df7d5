/*
 * Provides card views for a battle side's leader rather than an ordinary card. The GameObject,
 * resource loading and animation-clip queries are all handed to an IClassCharacter that each
 * subclass creates from a class id and the build info's resource manager. The voice and in-hand
 * frame hooks inherited from BattleCardView are turned off. The player and enemy versions differ
 * only in the offset of the forecast icon, and in that only the player version passes frame in and
 * out requests on to its character.
 */
using UnityEngine;
using Wizard.Battle.Player;
using Wizard.Battle.Player.ClassCharacter;
using Wizard.Battle.Sound;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.View
{
    public abstract class ClassBattleCardViewBase : BattleCardView, IClassBattleCardView
    {
        public abstract IClassCharacter ClassCharacter { get; }

        public abstract void StartOutFrame();
        public abstract void StartIntoFrame();
        public abstract float GetCurrentClipTime();
        public abstract bool GetCurrentClipIsName(ClassCharaPrm.MotionType motionType);

        private Vector3 _forecastIconPosition = Vector3.zero;

        protected ClassBattleCardViewBase(BuildInfo buildInfo, Vector3 pos) : base(buildInfo)
        {
            this._forecastIconPosition = pos;
        }

        /// <summary>
        /// The GameObject always comes from the character, and assignments are ignored, so it
        /// cannot get out of step with ClassCharacter.
        /// </summary>
        public override GameObject GameObject
        {
            get { return ClassCharacter.GameObject; }
            protected set { /* cannot set */ }
        }

        public override Vector3 ForecastIconPosition
        {
            get { return _forecastIconPosition; }
        }

        public override Vector3 ForecastIconScale
        {
            // The scale is fixed and is the same for both sides; only the position differs between
            // player and enemy.
            get { return new Vector3(0.04f, 0.04f, 1f); }
        }

        public override VfxBase LoadResource()
        {
            return ClassCharacter.CreateLoadResouceVfx();
        }

        /// <summary>
        /// Virtual and not an override; by default there is nothing to release.
        /// </summary>
        public virtual VfxBase UnloadResource()
        {
            return NullVfx.GetInstance();
        }

        public override void ShowInHandFrameEffect(bool enable)
        {
            // Do nothing.
        }

        protected override void SetupVoiceObject()
        {
            // Do nothing.
        }

        public override void SetVoiceFileCueName(string cueName)
        {
            // Do nothing.
        }

        public override void PlayVoice(string voiceName)
        {
            // Do nothing.
        }

        /// <summary>
        /// Runs in sequence, so the character's GameObject is activated only after its load effect
        /// has finished.
        /// </summary>
        public override VfxBase RecoveryInPlay()
        {
            return SequentialVfxPlayer.Create(
                LoadResource(),
                InstantVfx.Create(() => GameObject.SetActive(true))
                );
        }
    }

    public class PlayerClassBattleCardView : ClassBattleCardViewBase
    {
        private readonly PlayerClassCharacter m_classCharacter;

        /// <summary>
        /// The forecast icon sits 2 units above the player leader, while the enemy value further
        /// down puts it 1.8 units below.
        /// </summary>
        private static readonly Vector3 PLAYER_FORECASTICON_POS = new Vector3(0f, 2f, 0f);

        public PlayerClassBattleCardView(BuildInfo buildInfo, int classId) : base(buildInfo, PLAYER_FORECASTICON_POS)
        {
            // The character is built from the class id and the resource manager carried by the
            // build info.
            m_classCharacter = new PlayerClassCharacter(classId, buildInfo.resourceMgr);
        }

        public override IClassCharacter ClassCharacter
        {
            get { return m_classCharacter; }
        }

        public override void StartOutFrame()
        {
            m_classCharacter.OutFrame();
        }

        public override void StartIntoFrame()
        {
            m_classCharacter.IntoFrame();
        }

        public override float GetCurrentClipTime()
        {
            return m_classCharacter.GetCurrentClipTime();
        }

        public override bool GetCurrentClipIsName(ClassCharaPrm.MotionType motionType)
        {
            return m_classCharacter.GetCurrentClipIsName(motionType);
        }
    }

    public class EnemyClassBattleCardView : ClassBattleCardViewBase
    {
        private readonly EnemyClassCharacter m_classCharacter;

        private static readonly Vector3 ENEMY_FORECASTICON_POS = new Vector3(0f, -1.8f, 0f);

        public EnemyClassBattleCardView(BuildInfo buildInfo, int classId) : base(buildInfo, ENEMY_FORECASTICON_POS)
        {
            m_classCharacter = new EnemyClassCharacter(classId, buildInfo.resourceMgr);
        }

        public override IClassCharacter ClassCharacter
        {
            get { return m_classCharacter; }
        }

        /// <summary>
        /// The enemy leader ignores frame in and out requests, although its clip queries are still
        /// forwarded.
        /// </summary>
        public override void StartOutFrame()
        {
            // Do nothing.
        }

        public override void StartIntoFrame()
        {
            // Do nothing.
        }

        public override float GetCurrentClipTime()
        {
            return m_classCharacter.GetCurrentClipTime();
        }

        public override bool GetCurrentClipIsName(ClassCharaPrm.MotionType motionType)
        {
            return m_classCharacter.GetCurrentClipIsName(motionType);
        }
    }
}
