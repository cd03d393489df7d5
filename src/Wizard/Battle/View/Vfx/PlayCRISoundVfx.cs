/*
 * Plays a voice cue on a card view: the given cue name gets the prefix "vo_", any voice already
 * playing on that view is stopped first, and the step finishes at once.
 */
using Cute;
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
    public class PlayCRISoundVfx : VfxBase
    {
        private readonly IBattleCardView m_view;
        private readonly string m_cueName;

        public PlayCRISoundVfx(IBattleCardView view, string cueName)
        {
            this.m_view = view;
            this.m_cueName = "vo_" + cueName;
        }

        public override void Play()
        {
            base.Play();
            this.m_view.StopVoice();
            this.m_view.PlayVoice(this.m_cueName);
            this.IsEnd = true;
        }
    }
}
