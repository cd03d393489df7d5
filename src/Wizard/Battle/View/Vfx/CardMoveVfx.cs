/*
 * Handles dragging a card by hand. The start effect turns on the drag trail effect and its
 * visibility, plays a pick-up sound plus a looping slide sound, refreshes hand playability and
 * marks the card as moving. The move effect is played once per drag position. The stop effect
 * snaps the card back to its given local pose, turns the trail off, stops the slide loop and
 * clears the moving flag. Start must run before moves, since moves adjust the loop sound's
 * parameter.
 */
using UnityEngine;


namespace Wizard.Battle.View.Vfx
{
    public class StartCardMoveVfx : VfxBase
    {
        private readonly BattleCardBase _card;
        private readonly BattlePlayer _battlePlayer;
        private readonly bool _isEffectAndSoundOn;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="targetCard">対象カード</param>
        /// <param name="battlePlayer">バトルプレイヤー</param>
        /// <param name="isEffectAndSoundOn">エフェクトと音を有効にするか</param>
        public StartCardMoveVfx(BattleCardBase targetCard, BattlePlayer battlePlayer, bool isEffectAndSoundOn)
        {
            _card = targetCard;
            _battlePlayer = battlePlayer;
            _isEffectAndSoundOn = isEffectAndSoundOn;
        }

        /// <summary>
        /// 再生。
        /// </summary>
        public override void Play()
        {
            StartMoveEffect();
            ChangeMoveEffectVisibility();
            StartMoveSound();
            SummonAttackEffectOff();
            _card.SetOnMove(true);
            IsEnd = true;
        }

        private void SummonAttackEffectOff()
        {
            _battlePlayer.UpdateHandCardsPlayability(true);
        }

        private void StartMoveEffect()
        {
            _battlePlayer.PlayerBattleView.CardMoveEffectSwitch(true);
        }

        private void ChangeMoveEffectVisibility()
        {
            _battlePlayer.PlayerBattleView.HideModeEffect(_isEffectAndSoundOn);
        }

        private void StartMoveSound()
        {
            //ドラッグ音再生
            SoundMgr soundMgr = GameMgr.GetIns().GetSoundMgrIns();
            // The drag sound plays once; the slide sound loops until the stop effect stops it.
            soundMgr.PlaySe(Se.TYPE.SYS_DRAG_CARD);
            soundMgr.PlayLoopSe(Se.TYPE.SYS_DRAG_SLIDE);
        }
    }

    public class CardMoveVfx : VfxBase
    {
        //カードを動かす際の回転(見た目優先しているため重要な数値ではない)
        private const float CARD_ROT_X_COEFFICIENT = 100f; //x軸回転係数
        private const float CARD_ROT_Y_COEFFICIENT = -100f; //y軸回転係数
        private const float CARD_ROT_X_MIN = -15f; //カード1枚あたりのx軸回転値上限・下限
        private const float CARD_ROT_X_MAX = 15f;
        private const float CARD_ROT_Y_MIN = -15f; //カード1枚あたりのy軸回転値上限・下限
        private const float CARD_ROT_Y_MAX = 15f;

        private readonly IBattleCardView _cardView;
        Vector3 _pos;

        Vector3 oldPoint = Vector3.zero;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="targetCardView">カードビュー</param>
        /// <param name="pos">座標</param>
        public CardMoveVfx(IBattleCardView targetCardView, Vector3 pos)
        {
            _cardView = targetCardView;
            _pos = pos;
        }

        /// <summary>
        /// 再生。
        /// </summary>
        public override void Play()
        {
            //カード移動の演出
            Transform cardPos = _cardView.GameObject.transform;

            Vector3 posSub = _pos - cardPos.position;
            // Tilt follows the remaining offset, capped at plus or minus 15 degrees: 0.1 up gives
            // rotX 10, while 0.3 up would give 30 and is clamped to 15; 0.05 right gives rotY -5.
            float rotX = Mathf.Clamp(posSub.y * CARD_ROT_X_COEFFICIENT, CARD_ROT_X_MIN, CARD_ROT_X_MAX);
            float rotY = Mathf.Clamp(posSub.x * CARD_ROT_Y_COEFFICIENT, CARD_ROT_Y_MIN, CARD_ROT_Y_MAX);
            cardPos.rotation = Quaternion.Euler(rotX, rotY, 0); //positionとrotationは同時にスクリプト補間しないこと！ずれます
            // Covers half the remaining gap each play, so the card trails the pointer: a gap of 1
            // unit leaves 0.5 after one play.
            cardPos.position += posSub * 0.5f;


            // Requires the view's card info to be a BattleCardBase; the cast throws otherwise.
            var battlePlayer = ((BattleCardBase)_cardView.CardInfo).SelfBattlePlayer;



            GameObject obj = battlePlayer.PlayerBattleView.CardMoveEffect;

            if (obj != null)
            {
                // Remembers where the trail was before moving it, so the distance below measures
                // how far the target point moved since the last play; the trail sits 0.025 in
                // front of the card in z.
                oldPoint = obj.transform.localPosition;
                obj.transform.localPosition = new Vector3(_pos.x, _pos.y, _cardView.GameObject.transform.position.z + 0.025f);
            }

            // Distance ignores z; if the trail object is missing, oldPoint stays at zero.
            float speed = Vector2.Distance(oldPoint, _pos);

            // Maps speed to 0..1 for the slide sound's Speed control: a move of 0.05 gives 0.5,
            // and anything from 0.1 on gives 1.
            float aisacDatano = Mathf.Min(1, speed * 10);

            GameMgr.GetIns().GetSoundMgrIns().SetAisac(Se.TYPE.SYS_DRAG_SLIDE, "Speed", aisacDatano);

            IsEnd = true;
        }
    }

    public class StopCardMoveVfx : VfxBase
    {
        private BattleCardBase m_card;
        private UnityEngine.Vector3 m_pos;
        private UnityEngine.Quaternion m_rot;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="targetCard">対象カード</param>
        /// <param name="BasePos">戻し先の座標</param>
        /// <param name="BaseRot">戻し先の回転</param>
        public StopCardMoveVfx(BattleCardBase targetCard, UnityEngine.Vector3 BasePos, UnityEngine.Quaternion BaseRot)
        {
            m_card = targetCard;
            m_pos = BasePos;
            m_rot = BaseRot;
        }

        /// <summary>
        /// 再生。
        /// </summary>
        public override void Play()
        {
            CardBackToHand();
            StopMoveEffect();
            StopMoveSound();
            m_card.SetOnMove(false);
            IsEnd = true;
        }

        private void CardBackToHand()
        {
            // Restores the pose supplied by the caller; local values are set, so they must be
            // given in the card's parent space.
            m_card.GameObject.transform.localPosition = m_pos;
            m_card.GameObject.transform.localRotation = m_rot;
        }

        private void StopMoveSound()
        {
            SoundMgr soundMgr = GameMgr.GetIns().GetSoundMgrIns();
            soundMgr.StopSe(Se.TYPE.SYS_DRAG_SLIDE, 0);
        }

        private void StopMoveEffect()
        {
            BattlePlayer player = BattleMgrBase.GetIns().BattlePlayer;

            player.PlayerBattleView.CardMoveEffectSwitch(false);
        }
    }
}
