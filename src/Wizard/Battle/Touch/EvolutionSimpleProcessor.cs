/*
 * Touch processor that attempts an evolution as soon as it starts and then ends at once. Update
 * does nothing, End returns no next processor and CheckIsEnd returns true. If the card can evolve,
 * the evolution is queued directly, or, when the confirm-evolve preference is on, only after the
 * dialog's first button is pressed.
 */
using Wizard.Battle.View.Vfx;
using UnityEngine;
using CommandGenerator;

namespace Wizard.Battle.Touch
{
  public class EvolutionSimpleProcessor : ITouchProcessor
  {
    private readonly BattleMgrBase _battleMgr;
    private readonly BattleCardBase _card;

    public EvolutionSimpleProcessor(BattleMgrBase battleMgr, BattleCardBase card)
    {
      _battleMgr = battleMgr;
      _card = card;
    }

    public VfxBase Start()
    {
      // A card that cannot evolve gets neither a dialog nor an evolution.
      if (!_battleMgr.CanEvolve(_card))
      {
        return NullVfx.GetInstance();
      }

      BattlePlayer player = _battleMgr.BattlePlayer;
      //システムチェック有り(初期値有り)
      if (PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.CONFIRM_EVOLVE))
      {
        player.PlayerBattleView.CallOnOpenEvolveDialoguePanel();
        UI.EvolutionConfirmation eCfm = new UI.EvolutionConfirmation(_battleMgr.m_BtlUIContainer.transform);
        DialogBase dialog = eCfm.Show(player);
        dialog.onPushButton1 = () =>
        {
          // On the dialog path, the skill-select flag and the queued evolution happen only if
          // button 1 is pressed.
          player.PlayerBattleView._isEvolutionSkillSelect = true;

          _battleMgr.VfxMgr.RegisterSequentialVfx(_battleMgr.OperateMgr.Evolution(_card, _card.IsPlayer, isTogglable: true));
        };
      }
      //システムチェック無し(保存が無い場合)
      else
      {
        player.PlayerBattleView._isEvolutionSkillSelect = true;

        _battleMgr.VfxMgr.RegisterSequentialVfx(_battleMgr.OperateMgr.Evolution(_card, _card.IsPlayer, isTogglable: true));
      }

      return NullVfx.GetInstance();
    }

    public VfxBase Update(float dt, Camera camera)
    {
      return NullVfx.GetInstance();
    }

    public VfxWith<ITouchProcessor> End()
    {
      return new VfxWith<ITouchProcessor>(NullVfx.GetInstance(), null);
    }

    public virtual bool CheckIsEnd()
    {
      return true;
    }
  }
}
