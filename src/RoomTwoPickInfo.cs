/*
 * Holds room two-pick draft state: the offered class ids, the offered cards and the deck being
 * built.
 */
using Wizard.Scripts.Network.Data.TableData.Arena.TwoPick;
using Wizard.Scripts.Network.Data.TaskData.Arena.TwoPick;

/// <summary>
/// 情報クラス
/// </summary>
public class RoomTwoPickInfo
{
	/// <summary>
	/// クラス抽選情報
	/// </summary>
	public int[] candidateClassIds;
	
	/// <summary>
	/// カード抽選情報
	/// </summary>
	public CandidateCardInfo candidateCardInfo;
	
	/// <summary>
	/// デッキ情報
	/// </summary>
	public Deck deckData;

	public RoomTwoPickInfo()
	{
		// Starts with an empty card array so the deck can be read before any pick is made; the
		// candidates stay null.
		deckData = new Deck();
		deckData.cardIds = new int[0];
	}
}
