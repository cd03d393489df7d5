// Body of a purchase confirm dialog: what is bought, with which currency, how much is held now and after the purchase.
using UnityEngine;

namespace Wizard
{
	public class PurchaseConfirm : MonoBehaviour
	{
		[SerializeField] private UILabel m_LabelMessage;
		[SerializeField] private UILabel m_LabelItemName;
		[SerializeField] private UILabel m_LabelBeforeItemCnt;
		[SerializeField] private UILabel m_LabelAfterItemCnt;
		[SerializeField] private GameObject m_IconClystal;
		[SerializeField] private GameObject m_IconRupy;
		[SerializeField] private GameObject m_IconRedEther;
		[SerializeField] private UITexture m_TextureTicket;
		[SerializeField] private GameObject m_FoilMark;

		// Paid with crystals.
		public void SetClystalConfirmDialog( int useItemNum, string message, int haveItemCnt )
		{
			this.Set( this.m_IconClystal, Data.SystemText.Get( "Common_0201" ), message, haveItemCnt, haveItemCnt - useItemNum );
		}

		// Paid with rupies.
		public void SetRupyConfirmDialog( int useItemNum, string message, int haveItemCnt )
		{
			this.Set( this.m_IconRupy, Data.SystemText.Get( "Common_0115" ), message, haveItemCnt, haveItemCnt - useItemNum );
		}

		// Paid with tickets: the ticket is shown by its own icon texture.
		public void SetTicketConfirmDialog( int useItemNum, string message, int haveItemCnt, Texture ticketIcon )
		{
			this.Set( this.m_TextureTicket.gameObject, string.Empty, message, haveItemCnt, haveItemCnt - useItemNum );
			this.m_TextureTicket.mainTexture = ticketIcon;
		}

		// Card creation spends red ether.
		public void SetCardBuy( string itemName, int haveItemCnt, int useItemNum, string cardName )
		{
			this.Set( this.m_IconRedEther, itemName, cardName, haveItemCnt, haveItemCnt - useItemNum );
		}

		// Card liquefying gives red ether; the foil mark tells which copy goes.
		public void SetCardSell( string itemName, int haveItemCnt, int getItemNum, string cardName, bool isFoil )
		{
			this.Set( this.m_IconRedEther, itemName, cardName, haveItemCnt, haveItemCnt + getItemNum );
			if( this.m_FoilMark != null )
			{
				this.m_FoilMark.SetActive( isFoil );
			}
		}

		private void Set( GameObject icon, string itemName, string message, int before, int after )
		{
			this.m_IconClystal.SetActive( icon == this.m_IconClystal );
			this.m_IconRupy.SetActive( icon == this.m_IconRupy );
			this.m_IconRedEther.SetActive( icon == this.m_IconRedEther );
			this.m_TextureTicket.gameObject.SetActive( icon == this.m_TextureTicket.gameObject );
			if( this.m_FoilMark != null )
			{
				this.m_FoilMark.SetActive( false );
			}
			this.m_LabelMessage.text = message;
			this.m_LabelItemName.text = itemName;
			this.m_LabelBeforeItemCnt.text = before.ToString();
			this.m_LabelAfterItemCnt.text = after.ToString();
		}
	}
}
