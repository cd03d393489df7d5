// A card's master parameters as the screens use them (DataMgr keeps one per card), and whether it is newly obtained.
public class PlayerPrm
{
	/// <summary>
	/// Every field keeps its C# default (0, the enum's zero value, false) until its setter runs;
	/// only tribeName starts as an empty string instead of null.
	/// </summary>
	private int id;
	private int baseCardId;
	private CardBasePrm.ClanType clanType;
	private CardBasePrm.TribeType tribeType;
	private string tribeName = string.Empty;
	private int rarity;
	/// <summary>
	/// getRedEther and useRedEther are separate values, each stored exactly as given with no check
	/// of sign or range.
	/// </summary>
	private int getRedEther;
	private int useRedEther;
	private CardBasePrm.CharaType charaType;
	private bool isNew;

	public int GetID() { return id; }
	public void SetID(int value) { id = value; }
	public void SetBaseCardID(int value) { baseCardId = value; }
	public CardBasePrm.ClanType GetClanType() { return clanType; }
	public void SetClanType(CardBasePrm.ClanType value) { clanType = value; }
	public void SetTribeType(CardBasePrm.TribeType value) { tribeType = value; }
	public void SetTribeName(string value) { tribeName = value; }
	public int GetRarity() { return rarity; }
	public void SetRarity(int value) { rarity = value; }
	public int GetGetRedEther() { return getRedEther; }
	public void SetGetRedEther(int value) { getRedEther = value; }
	public void SetUseRedEther(int value) { useRedEther = value; }
	public CardBasePrm.CharaType GetCharaType() { return charaType; }
	/// <summary>
	/// SetCharType fills the same field that GetCharaType returns.
	/// </summary>
	public void SetCharType(CardBasePrm.CharaType value) { charaType = value; }
	public bool GetIsNew() { return isNew; }
	/// <summary>
	/// isNew stays false until SetIsNew(true) is called.
	/// </summary>
	public void SetIsNew(bool value) { isNew = value; }
}
