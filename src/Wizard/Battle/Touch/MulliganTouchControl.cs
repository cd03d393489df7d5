/*
 * Handles touch input during the mulligan phase. Each frame Update either drives an active touch
 * processor, ending it on release, or, when none is active, checks for a new press. A press is
 * resolved by a raycast from the battle camera through the pointer. If a detail panel is open, a
 * touch outside it closes the panel. Otherwise the nearest touched non-class card that is not
 * being drawn is selected and, after a short coroutine delay, shown in the detail panel. A touch
 * on empty space while the hand is zoomed hides the hand.
 */
using UnityEngine;
using Cute;
using Toolbox = Cute.Toolbox;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;



namespace Wizard.Battle.Touch
{
    public class MulliganTouchControl
    {
        /// <summary>
        /// Touch gesture in progress; while null, input goes through Wait instead.
        /// </summary>
        private ITouchProcessor _touchProcessor;

        InputMgr m_InputMgrIns;


        /// <summary>
        /// Card picked by the last press; cleared when ResetDetail closes the panel.
        /// </summary>
        BattleCardBase m_HitCardObj = null;

        private readonly BattlePlayer _battlePlayer;
        private readonly Camera _camera;
        private readonly DetailMgr _detailMgr;

        private BattlePlayerView m_PlayerBtlViewIns = null;


        public MulliganTouchControl(BattlePlayer battlePlayer, BattleCamera battleCamera, DetailMgr detailMgr)
        {
            _battlePlayer = battlePlayer;
            _camera = battleCamera.m_Camera;
            _detailMgr = detailMgr;

            m_InputMgrIns = GameMgr.InputMgrIns();
            m_PlayerBtlViewIns = _battlePlayer.PlayerBattleView;

        }

        /// <summary>
        /// On release, End returns both the effect to play and the next processor, which may be
        /// null and so hands control back to Wait.
        /// </summary>
        public VfxBase Update(float dt)
        {
            if (_touchProcessor != null)
            {
                VfxBase vfx;
                if (m_InputMgrIns.IsUp())
                {
                    var fsm = _touchProcessor.End();
                    vfx = fsm.Vfx;
                    _touchProcessor = fsm.Value;
                }
                else
                {
                    vfx = _touchProcessor.Update(dt, _camera);
                }
                return vfx;
            }
            return Wait();
        
        }

        /// <summary>
        /// 待機用
        /// 押されたら何をしていたか調べる
        /// 何も押して無い時の暇つぶし
        /// </summary>
        private VfxBase Wait()
        {
            // 押された瞬間じゃなければ帰る 
            if (!m_InputMgrIns.IsDown())
                return NullVfx.GetInstance();

            var effect = NullVfx.GetInstance();

            // Hand state is read before the touch is handled, so the hide decision uses the state
            // at the moment of the press.
            bool isZoomed = (m_PlayerBtlViewIns.HandControl.GetHandState() == HandControl.HandState.ZOOM);

            UnityEngine.Ray _ray = _camera.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit = new RaycastHit();
            // All hits are kept so a card can be found even when another collider is closer; the
            // single Raycast below only decides whether anything was hit and what the nearest
            // collider is.
            RaycastHit[] hits = Physics.RaycastAll(_ray.origin, _ray.direction, Mathf.Infinity);
            
            if (Physics.Raycast(_ray.origin, _ray.direction, out hit, Mathf.Infinity))
            {
                if (m_PlayerBtlViewIns.isDetailOn())
                {
                    // A press outside the open panel only closes it and selects no card.
                    if (!hit.collider.CompareTag("DetailPanel"))
                    {
                        
                        ResetDetail();
                    }
                }
                else
                {
                    var card = TouchCard(hits);
                    if (card != null)
                    {
                        if (!card.IsOnDraw)
                        {
                            m_HitCardObj = card;

                            // Only cards at full scale or larger open the detail; a card at scale
                            // 0.8 is selected but no panel opens.
                            if (card.BattleCardView.Transform.localScale.x >= 1)
                                StartOpenHandDetail(m_HitCardObj);
                        }
                    }
                    else
                    {
                        if (!m_PlayerBtlViewIns.isDetailOn() && isZoomed)
                            return m_PlayerBtlViewIns.HideHandDeck();
                    }
                }
            }

            return effect;
        }

        BattleCardBase TouchCard(RaycastHit[] hits)
        {
            BattleCardBase result = null; 
            // The closest card wins: card hits at distances 5 and 3 return the one at 3, and
            // non-card hits are ignored.
            float minDis = Mathf.Infinity;

            for (var i = 0; i < hits.Length; i++)
            {
                RaycastHit hit = hits[i];
                BattleCardBase card = GetHitCardFromRayCastHit(hit);

                if (card != null)
                {
                    if(hit.distance < minDis)
					{
                        result = card;
                        minDis = hit.distance;
                    }
                }
            }

            return result;
        }

        BattleCardBase GetHitCardFromRayCastHit(RaycastHit hit)
        {
            // The card lookup uses the collider's parent object, not the collider's own object.
            GameObject objectHit = hit.collider.gameObject.transform.parent.gameObject;
            var card = _battlePlayer.FindCardFromGameObject(objectHit);
            
            // Class cards are treated as no card, so they are never selected.
            if (card != null && card.IsClass)
                return null;

            return card;
        }


        /// <summary>
        /// True once the pointer has moved at least 40 units up from the first press: a start at y
        /// 100 gives false at 135 and true at 140.
        /// </summary>
        bool OverDragDistance()
        { 
            if (m_InputMgrIns.GetPos().y - m_InputMgrIns.GetFirstPos().y < 40.0f) 
                return false;

            return true;         
        }


        void StartOpenHandDetail(BattleCardBase card)
        {
            BattleCoroutine.GetInstance().StartCoroutine(HandCardDetail(card));
        }

        System.Collections.IEnumerator HandCardDetail(BattleCardBase card)
        {
            // Recorded before the delay so that a card that reaches the field during the 0.1
            // second wait opens no detail.
            var wasCardInHandBeforeDetailOpen = !card.IsOnField;

            if (m_PlayerBtlViewIns.isDetailOn())
            {
                m_PlayerBtlViewIns.HideDetailPanel();
            }
            Toolbox.DebugManager.Log("wait for hand detail");
            yield return new WaitForSeconds(0.1f);
            if (wasCardInHandBeforeDetailOpen && card.IsOnField)
            {
                yield break;
            }
            Toolbox.DebugManager.Log("Open hand detail");
            // A card that is still moving gets no detail panel.
            if (!card.IsOnMove)
            {
                OpenCardDetail(card);
            }
        }

        void OpenCardDetail(BattleCardBase card)
        {        
            // The panel opens only when the view allows a detail for this card.
            if (m_PlayerBtlViewIns.isDetailAble(card, true))
            {
                m_PlayerBtlViewIns.ShowDetailPanel(null, null, card, new Vector3(0, 0, 0), false);
            }

        }
        /// <summary>
        /// The selection is cleared only when a detail card is actually shown.
        /// </summary>
        void ResetDetail()
        {
            var detailCard = m_PlayerBtlViewIns.GetDetailCard();

            if (detailCard != null)
            {
                m_PlayerBtlViewIns.HideDetailPanel();
                m_HitCardObj = null;            
            }     
        }
    }   
}
