/*
 * Fills the static captions of the gacha screen from SystemText keys once, when Start runs. The
 * labels are set only in Start and are not refreshed later, so text loaded afterward will not
 * appear until the object starts again.
 */
using UnityEngine;

namespace Wizard
{
    public class GachaUIStaticTexts : MonoBehaviour
    {
        [SerializeField]
        private UILabel m_LabelTicketBuy;
        [SerializeField]
        private UILabel m_LabelRupyBuy;
        [SerializeField]
        private UILabel m_LabelCrystalBuy;
        [SerializeField]
        private UILabel m_LabelGachaRateBtn;
        [SerializeField]
        private UILabel m_LabelDailyBtn;
        [SerializeField]
        private UILabel m_LabelDailyBtnCost;
        [SerializeField]
        private UILabel m_LabelAutoBtn;
        [SerializeField]
        private UILabel m_LabelOkBtn;
        [SerializeField]
        private UILabel m_LabelSkipBtn;
        // ヘッドラベル
        [SerializeField]
        private UILabel m_LabelHeadTitleTicket; //Shop_0096":"チケットでガチャを引く
        [SerializeField]
        private UILabel m_LabelHeadTitleRupy; //Shop_0097":"ルビーでガチャを引く
        [SerializeField]
        private UILabel m_LabelHeadTitleCrystal; //Shop_0098":強化石でガチャを引く		
        [SerializeField]
        private UILabel m_LabelHeadHaveTicket;
        [SerializeField]
        private UILabel m_LabelHeadHaveRupy;
        [SerializeField]
        private UILabel m_LabelHeadHaveCrystal;
        void Start()
        {
            // Every caption is read from this one SystemText instance.
            SystemText text = Data.SystemText;
            m_LabelGachaRateBtn.text = text.Get( "Shop_0004" ); //排出率
            m_LabelDailyBtn.text = text.Get( "Shop_0049" ); //1日1回無料
            m_LabelDailyBtnCost.text = text.Get( "Shop_0061" ); //×1を10日間無料
            m_LabelAutoBtn.text = text.Get( "Shop_0024" ); //オート
            m_LabelOkBtn.text = text.Get( "Common_0004" ); //OKボタン
            m_LabelSkipBtn.text = text.Get( "Scenario_0003" ); //スキップ
            // One shared text is written to all three buy labels for ticket, ruby and crystal.
            string buy = text.Get( "Shop_0095" ); // 1回x○○で
            m_LabelTicketBuy.text = buy;
            m_LabelRupyBuy.text = buy;
            m_LabelCrystalBuy.text = buy;
            //------ヘッド-----
            m_LabelHeadTitleTicket.text = text.Get( "Shop_0096" );
            m_LabelHeadTitleRupy.text = text.Get( "Shop_0097" );
            m_LabelHeadTitleCrystal.text = text.Get( "Shop_0098" );
            // The held-count header captions come from three consecutive keys, in ticket, crystal
            // and ruby order.
            m_LabelHeadHaveTicket.text = text.Get("Shop_0063");
            m_LabelHeadHaveCrystal.text = text.Get("Shop_0064");
            m_LabelHeadHaveRupy.text = text.Get("Shop_0065");            
        }
    }
}
