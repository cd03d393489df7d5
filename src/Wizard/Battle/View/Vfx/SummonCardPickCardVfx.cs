/*
 * Two focus sequences that bring a card to a fixed point in front of the camera at battle card
 * scale. The enemy version shows the card number label, tilts the card to the battle camera's x
 * angle, plays the enemy card open sound and waits 0.5 seconds. The player version spins the card
 * by the given y angle and waits for the given rearrange time.
 */
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
    public class EnemySummonCardFocusVfx : SequentialVfxPlayer
    {
        public EnemySummonCardFocusVfx(IBattleCardView cardView)
        {
            Register(new ShowCardNumberLabelVfx(cardView, true));
            Register(InstantVfx.Create(() =>
            {
                // The move is in world space because islocal is not passed, while the rotation and
                // scale tweens are local.
                iTween.MoveTo(cardView.GameObject, iTween.Hash("position", new Vector3(0f, -0.2f, -1f), "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
                iTween.RotateTo(cardView.GameObject, iTween.Hash("rotation", new Vector3(cardView.m_BattleCamera.BattleCameraRot.x, 0f, 0f), "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
                iTween.ScaleTo(cardView.GameObject, iTween.Hash("scale", Global.CARD_BATTLE_SCALE, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_ENEMY_CARD_OPEN);
            }));
            Register(WaitVfx.Create(0.5f));
        }
    }

    public class PlayerSummonCardFocusVfx : SequentialVfxPlayer
    {
        public PlayerSummonCardFocusVfx(IBattleCardView cardView, float rotationAmount, float rearrangeTime)
        {
            Register(InstantVfx.Create(() =>
            {
                iTween.MoveTo(cardView.GameObject, iTween.Hash("position", new Vector3(0f, -0.2f, -1f), "time", rearrangeTime, "easetype", iTween.EaseType.easeOutExpo));
                iTween.RotateAdd(cardView.GameObject, iTween.Hash("y", rotationAmount, "time", rearrangeTime, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
                iTween.ScaleTo(cardView.GameObject, iTween.Hash("scale", Global.CARD_BATTLE_SCALE, "time", rearrangeTime, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
            }));
            Register(WaitVfx.Create(rearrangeTime));
        }
    }
}
