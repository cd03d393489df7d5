// Mecanim state of the deck editor while the deck is being edited: lays out the deck and the collection page, and starts a card drag on a press.
using UnityEngine;

namespace Wizard.DeckCardEdit
{
	public class DeckCardEditUI_State_DeckEdit : MecanimStateBase
	{
		[SerializeField]
		DeckCardEditUI					m_scene;			//親となるシーンクラス
		[SerializeField]
		DeckCardEditUI_State_CardDrag	m_stateCardDrag;	//掴んだ後の状態
		[SerializeField]
		DeckCardEditUI_Positioning		m_deckPositioning;	//デッキ内の並び
		[SerializeField]
		DeckCardEditUI_Positioning		m_pagePositioning;	//所持カード一覧の並び

		// Re-lays the deck cards; immediate puts them on their slots at once.
		public void RefreshDeck(bool immediate)
		{
			m_deckPositioning.Change(m_scene.DeckList.ToObjectArray());
			if (immediate)
			{
				m_deckPositioning.Immediate();
			}
		}

		// Re-lays the collection page cards.
		public void RefreshPage(bool immediate)
		{
			m_pagePositioning.Change(m_scene.PagingList.ToObjectArray());
			if (immediate)
			{
				m_pagePositioning.Immediate();
			}
		}

		// Settles both lists on their current slots.
		public void Fit()
		{
			RefreshDeck(true);
			RefreshPage(true);
		}

		// A press on a deck card starts removing it, a press on a page card starts inserting it.
		public override void onMove()
		{
			base.onMove();
			if (!IsOpen || !Input.GetMouseButtonDown(0))
			{
				return;
			}
			RaycastHit[] hits = Physics.RaycastAll(UIManager.GetInstance().getCamera().ScreenPointToRay(Input.mousePosition));
			for (int i = 0; i < hits.Length; i++)
			{
				GameObject hitObj = hits[i].collider.gameObject;
				m_stateCardDrag.EditMode = (m_scene.DeckList.FindWithObject(hitObj) != null)
					? DeckCardEditUI_State_CardDrag.eMODE.IN_TO_OUT : DeckCardEditUI_State_CardDrag.eMODE.OUT_TO_IN;
				CardObject card = m_stateCardDrag.TryGetCard(hitObj);
				if (card != null && m_stateCardDrag.CreateDragCard(card))
				{
					m_scene.ChangeState(m_stateCardDrag, false, false);
					return;
				}
			}
		}
	}
}
