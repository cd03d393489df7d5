/*
 * Sets up an opponent card reveal: after Init, it registers one instant step that stops the card's
 * tweens, reparents it under the 3D container, places it at the enemy card holder turned to (0,
 * 180, -100) and shows it with its normal template, then a step that marks the vfx ended. MoveSpin
 * is called separately and is not part of that sequence.
 */
namespace Wizard.Battle.View.Vfx
{
    /// <summary>敵がカードを開けたときのVFXを生成します。</summary>
    public class OpponentOpenCardVfx : OpenCardVfx
    {
        /// <summary>コンストラクタ</summary>
        public OpponentOpenCardVfx(IBattleCardView cardView, UnityEngine.Vector3 pos, bool isCardRare)
        {
            Init(cardView, pos, isCardRare);
            RegisterOpenCardVfx();
        }

        /// <summary>可視化のための準備処理のVfxを生成します。</summary>
        private void RegisterOpenCardVfx()
        {
            Register(PrepareMoveCard());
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

                m_cardView.GameObject.transform.position = m_BtlMgrIns.m_ECardHolder.transform.position;
                m_cardView.GameObject.transform.localEulerAngles = new UnityEngine.Vector3(0, 180, -100);
                m_cardView.GameObject.SetActive(true);
                m_cardView.CardTemplate.CardNormalTemp.gameObject.SetActive(true);
            });
        }

        /// <summary>カードを表示し、ドロー音を再生して回転させます。</summary>
        public void MoveSpin(IBattleCardView cardView)
        {
            cardView.GameObject.SetActive(true);
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.DRAW);
            // The rotation targets m_cardView from Init, not the cardView argument, spinning it to
            // local z 180 over 0.2 seconds.
            iTween.RotateTo(m_cardView.GameObject, iTween.Hash("z", 180f, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        }
    }
}
