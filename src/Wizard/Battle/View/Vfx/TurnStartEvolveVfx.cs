/*
 * Lights the evolve-point panel at turn start in one instant step. It plays the CMN_UI_EP_4 effect
 * at the panel, preceded by CMN_UI_EP_3 on the first evolve, and switches the panel sprite to the
 * on icon.
 */
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
    public class TurnStartEvolveVfx : SequentialVfxPlayer
    {
        private readonly GameObject _epPanel;
        private readonly bool _firstEvolve;
        public TurnStartEvolveVfx(GameObject epPanel, bool firstEvolve = false)
        {
            _epPanel = epPanel;
            _firstEvolve = firstEvolve;
            Register(EvolutionPossibleEffect());
        }

        private VfxBase EvolutionPossibleEffect()
        {
            return InstantVfx.Create(() =>
                {
                    // The first-evolve flag is fixed at construction and read when the step runs.
                    if (_firstEvolve)
                    {
                        GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_UI_EP_3, _epPanel.transform.position);
                    }
                    GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_UI_EP_4, _epPanel.transform.position);

                    _epPanel.GetComponent<UISprite>().spriteName = "battle_icon_evo_on";
                });
        }
    }
}
