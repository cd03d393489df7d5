/*
 * Loads a voice cue sheet at v/vo_<name>.acb and, once that load has ended, gives the card view
 * the cue name vo_<name>.
 */
using Wizard.Battle.View;
using System.Collections.Generic;

namespace Wizard.Battle.View.Vfx
{
    public class WaitLoadVoiceResourceVfx : WaitLoadResourceVfx
    {
        private readonly IBattleCardView m_view;
        private readonly string m_cueName;

        public WaitLoadVoiceResourceVfx(IBattleCardView view, string voiceFileName)
            : base($"v/vo_{voiceFileName}.acb")
        {
            m_view = view;
            m_cueName = $"vo_{voiceFileName}";
        }

        public override void Update(float dt, List<IEffectVfx> effectVfxList)
        {
            base.Update(dt, effectVfxList);

            // Checked after base.Update, so the cue name is set on the same frame the load ends.
            if (IsEnd)
                m_view.SetVoiceFileCueName(m_cueName);
        }
    }
}
