/*
 * Provides a do-nothing leader card view: it adds the IClassBattleCardView members to
 * NullBattleCardView, with no character, a clip time of 0 and no motion ever reported as current.
 */
using UnityEngine;
using Wizard.Battle.Player;
using Wizard.Battle.Player.ClassCharacter;
using Wizard.Battle.Sound;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.View
{
    public class NullClassBattleCardView : NullBattleCardView, IClassBattleCardView
    {
        public NullClassBattleCardView(BuildInfo buildInfo) : base(buildInfo)
        {
        }
        /// <summary>
        /// Returns null, so callers must check it before using the character.
        /// </summary>
        public IClassCharacter ClassCharacter
        {
            get { return null; }
        }

        public void StartOutFrame()
        {
            // Do nothing.
        }

        public void StartIntoFrame()
        {
            // Do nothing.
        }

        public float GetCurrentClipTime()
        {
            return 0;
        }

        public bool GetCurrentClipIsName(ClassCharaPrm.MotionType motionType)
        {
            return false;
        }
    }
}
