// Component tagging a card object with its position in a list (m_Idx) and the card id it shows.
using UnityEngine;

public class CharIdx : MonoBehaviour
{
	public int m_Idx;
	private int m_CardId;

	public void SetIdx(int idx)
	{
		m_Idx = idx;
	}

	public void SetCardId(int cardId)
	{
		m_CardId = cardId;
	}

	public int GetCardId()
	{
		return m_CardId;
	}
}
