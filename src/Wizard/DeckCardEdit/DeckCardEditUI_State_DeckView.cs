/*
 * Mecanim state component for the deck view that, on Start, caches the positioning component on
 * the same object (RequireComponent ensures it is there) and the UIPanel of the assigned scroll
 * view, and warns if no scene is assigned.
 */
using UnityEngine;


namespace Wizard.DeckCardEdit
{
    /// <summary>
    /// デッキカード編集が行う処理のステート管理
    /// Mecanimで利用する
    /// </summary>
    [RequireComponent(typeof(DeckCardEditUI_Positioning))]
    public class DeckCardEditUI_State_DeckView : MecanimStateBase
    {
        [SerializeField]
        DeckCardEditUI m_scene;
        [SerializeField]
        UIScrollView    m_scrollView;       // 親のScrollView

        UIPanel         m_scrollViewPanel;  // 親のパネル
        SpringPanel     m_springPanel;
        DeckCardEditUI_Positioning m_cardPositioning;

        // Use this for initialization
        void Start()
        {
            // The missing scene is only printed as a warning, and Start carries on, so the problem
            // shows up later.
            if (m_scene == null)
            {
                print("シーンがセットされていません。プレハブが壊れている可能性があります");
            }
            m_cardPositioning = GetComponent<DeckCardEditUI_Positioning>();
            m_scrollViewPanel = m_scrollView.GetComponent<UIPanel>();
        }
    }
}
