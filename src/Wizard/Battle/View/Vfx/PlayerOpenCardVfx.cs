/*
 * Reveals a card the player draws: after Init, it registers in order a stop of the card mask, a
 * step that places the card at the player card holder turned to (0, 180, -80), the card view's
 * resource load, the move-and-flip animation, and a step that marks the vfx ended. MoveCard plays
 * the draw sound, sets the card's final facing, starts the move, flip and scale tweens together,
 * waits, and only then plays the rare effect.
 */
namespace Wizard.Battle.View.Vfx
{
    /// <summary>プレイヤーがカードを開けたときのVFXを生成します。</summary>
    public class PlayerOpenCardVfx : OpenCardVfx
    {
        /// <summary>コンストラクタ</summary>
        public PlayerOpenCardVfx(IBattleCardView cardView, UnityEngine.Vector3 pos, bool isCardRare)
        {
            Init(cardView, pos, isCardRare);
            RegisterOpenCardVfx();
        }

        /// <summary>可視化のための準備処理のVfxを生成します。</summary>
        private void RegisterOpenCardVfx()
        {
            Register(new StopCardMaskVfx(m_cardView));
            Register(PrepareMoveCard());
            Register(m_cardView.LoadResource());
            Register(MoveCard());
            Register(InstantVfx.Create(() => IsEnd = true));
        }

        /// <summary>カードを移動させる前の準備処理のVfxを生成します。</summary>
        private VfxBase PrepareMoveCard()
        {
            return InstantVfx.Create(() =>
            {
                iTween.Stop(m_cardView.GameObject);
                m_cardView.GameObject.SetActive(false);
                m_cardView.GameObject.transform.parent = m_BtlMgrIns.m_Battle3DContainer.transform;
                // The card starts at the holder's world position; MoveCard later tweens it from
                // here to m_pos.
                m_cardView.GameObject.transform.position = m_BtlMgrIns.m_CardHolder.transform.position;
                m_cardView.GameObject.transform.localEulerAngles = new UnityEngine.Vector3(0, 180, -80);
                m_cardView.GameObject.SetActive(true);
                m_cardView.CardTemplate.CardNormalTemp.gameObject.SetActive(true);
            });
        }

        /// <summary>カードを山札から指定位置に移動させるVfxを生成します。</summary>
        private VfxBase MoveCard()
        {
            var vfxGenerator = new SequentialVfxPlayer();
            var moveVfxGenerator = new ParallelVfxPlayer();
            vfxGenerator.Register(InstantVfx.Create(() =>
            {
                cardDrawSound();
            }));
            // moveVfxGenerator is filled here but registered into vfxGenerator only later, so its
            // three steps run after the draw sound and the facing step, not at this point.
            moveVfxGenerator.Register(InstantVfx.Create(() =>
            {
                iTween.MoveTo(m_cardView.GameObject, iTween.Hash("position", m_pos, "time", 0.4f, "islocal", false, "easetype", iTween.EaseType.easeOutCirc));
            }));
            vfxGenerator.Register(InstantVfx.Create(() =>
            {
                // This sets the end pose; the RotateFrom below animates from (0, 176, -80) back to
                // it.
                m_cardView.GameObject.transform.localEulerAngles = new UnityEngine.Vector3(0, -2, 0);
            }));
            moveVfxGenerator.Register(InstantVfx.Create(() =>
            {
                iTween.RotateFrom(m_cardView.GameObject, iTween.Hash("x", 0f, "y", 176f, "z", -80f, "time", 0.39f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
                // The open sound is played here and again in the scale step, so one card plays it
                // twice.
                cardOpenSound();
            }));
            moveVfxGenerator.Register(InstantVfx.Create(() =>
            {
                iTween.ScaleTo(m_cardView.GameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.39f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
                cardOpenSound();
            }));
            vfxGenerator.Register(moveVfxGenerator);
            // The 0.4-second wait matches the 0.4-second move, so the rare effect starts once the
            // move time has elapsed.
            vfxGenerator.Register(WaitVfx.Create(0.4f));
            vfxGenerator.Register(InstantVfx.Create(PlayCardOpenEffect));
            return vfxGenerator;
        }

        /// <summary>カードを裏返すVfxを生成します（何も行いません）。</summary>
        private VfxBase RotateCard()
        {
            return NullVfx.GetInstance();
        }

        /// <summary>カードを裏返したときに発生するエフェクトを再生します。</summary>
        private void PlayCardOpenEffect()
        {
            // Only rare cards get an effect; it spawns at the card's position and copies its
            // rotation.
            if (m_isCardRare)
            {
                var gameObj = GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_CARD_RARE_1, m_cardView.Transform.position, null).GetGameObjIns();
                gameObj.transform.rotation = m_cardView.Transform.rotation;
            }
        }

        /// <summary>カードを開擬音再生（大） /// </summary>
        private void cardOpenSoundLg()
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.DRAW_CARD_OPEN_LG);
        }

        /// <summary> カードを開擬音再生 /// </summary>
        private void cardOpenSound()
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.DRAW_CARD_OPEN);
        }

        /// <summary> カードドロー擬音再生 /// </summary>
        private void cardDrawSound()
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.DRAW);
        }
    }
}
