/*
 * Fills the confirmation panel shown before paying for two-pick entry. Each of the three public
 * setters shows only its own currency's confirm and held sprites and hides the other four. It then
 * computes the amount left after paying and passes the texts to SetLabelText, which writes the
 * shared labels. Only the item name, the used-amount template and the after-amount template differ
 * between currencies.
 */
using UnityEngine;

namespace Wizard
{
    public class TwoPickBuyDialog : MonoBehaviour
    {
        // 【クリスタル】確認ダイアログ
        [SerializeField]
        private UISprite m_SpriteConfirmClystal;
        // 【クリスタル】所持数量ダイアログ
        [SerializeField]
        private UISprite m_SpriteHaveClystal;
        // 【ルピー】確認ダイアログ
        [SerializeField]
        private UISprite m_SpriteConfirmRupy;
        // 【ルピー】所持数量ダイアログ
        [SerializeField]
        private UISprite m_SpriteHaveRupy;
        // 【ボーダー】確認ダイアログ
        [SerializeField]
        private UISprite m_SpriteConfirmTicket;
        // 【ボーダー】所持数量ダイアログ
        [SerializeField]
        private UISprite m_SpriteHaveTicket;

        // 現在使用しているアイテムを数量を表示するテキスト領域
        [SerializeField]
        private UILabel m_LabelUseItemCnt;

        // 【購入パック】表示領域
        [SerializeField]
        private UILabel m_LabelBuyPack;

        // 【アイテム名】表示領域
        [SerializeField]
        private UILabel m_LabelItemName;

        // 【持っている】個数表示領域
        [SerializeField]
        private UILabel m_LabelBeforeItemCnt;

        // 使用後個数表示領域
        [SerializeField]
        private UILabel m_LabelAfterItemCnt;


        // 【クリスタル】確認ダイアログを表示する
        public void SetClystalConfirmDialog(int useItemNum, int haveItemCnt)
        {
			m_SpriteConfirmClystal.gameObject.SetActive(true);
			m_SpriteHaveClystal.gameObject.SetActive(true);

			m_SpriteConfirmRupy.gameObject.SetActive(false);
			m_SpriteHaveRupy.gameObject.SetActive(false);

			m_SpriteConfirmTicket.gameObject.SetActive(false);
			m_SpriteHaveTicket.gameObject.SetActive(false);

			// Plain subtraction with no floor: 500 held and 150 used gives 350, while holding less
			// than the cost gives a negative number. TwoPickInDialog disables the button in that
			// case.
			int afterItemCnt = haveItemCnt - useItemNum;

			string strUseItemNum = Data.SystemText.Get( "Shop_0091", new string[] { useItemNum.ToString() } );
			string strAfterItemNum = Data.SystemText.Get( "Shop_0055", new string[] { afterItemCnt.ToString() } );
			SetLabelText(
				Data.SystemText.Get( "Common_0201" ),
				strUseItemNum,
				strAfterItemNum,
				haveItemCnt);
		}

        // 【ボーダー】確認ダイアログを表示する
        public void SetTicketConfirmDialog(int useItemNum, int haveItemCnt)
        {
			m_SpriteConfirmClystal.gameObject.SetActive(false);
			m_SpriteHaveClystal.gameObject.SetActive(false);

			m_SpriteConfirmRupy.gameObject.SetActive(false);
			m_SpriteHaveRupy.gameObject.SetActive(false);

			m_SpriteConfirmTicket.gameObject.SetActive(true);
			m_SpriteHaveTicket.gameObject.SetActive(true);

			// strBeforeItemNum holds the count remaining after use, the same as the after value in
			// the other setters.
			int afterItemCnt = haveItemCnt - useItemNum;

			string strUseItemNum = Data.SystemText.Get("Shop_0042", new string[] { useItemNum.ToString() } );
			string strBeforeItemNum = Data.SystemText.Get("Shop_0054", new string[] { afterItemCnt.ToString() } );
			SetLabelText(
				Data.SystemText.Get("Common_0114"),
				strUseItemNum,
				strBeforeItemNum,
				haveItemCnt);
        }

        // 【ルピー】確認ダイアログを表示する
        public void SetRupyConfirmDialog(int useItemNum, int haveItemCnt)
        {
			m_SpriteConfirmClystal.gameObject.SetActive(false);
			m_SpriteHaveClystal.gameObject.SetActive(false);

			m_SpriteConfirmRupy.gameObject.SetActive(true);
			m_SpriteHaveRupy.gameObject.SetActive(true);

			m_SpriteConfirmTicket.gameObject.SetActive(false);
			m_SpriteHaveTicket.gameObject.SetActive(false);

			int afterItemCnt = haveItemCnt - useItemNum;

			string strUseItemNum = Data.SystemText.Get( "Shop_0090", new string[] { useItemNum.ToString() } );
			string strAfterItemNum = Data.SystemText.Get( "Shop_0056", new string[] { afterItemCnt.ToString() } );
			SetLabelText(
				Data.SystemText.Get( "Common_0115" ),
				strUseItemNum,
				strAfterItemNum,
				haveItemCnt);
        }

        // テキスト領域へ文字列を設定する
        private void SetLabelText(string itemName,
            string useItemNumText, string afterItemNum, int haveItemCnt)
        {
            var data = Data.SystemText;
            m_LabelUseItemCnt.text = useItemNumText;
            m_LabelBuyPack.text = data.Get("Arena_0042");
            m_LabelItemName.text = itemName;
            m_LabelBeforeItemCnt.text = haveItemCnt.ToString();
            m_LabelAfterItemCnt.text = afterItemNum;
        }
    }
}
