/*
 * Holds one deck's id, name, completion and availability flags, class, sleeve and card id list
 * behind plain setters and getters; only the skin id is derived, looked up from the class on each
 * call.
 */
using System.Collections.Generic;
using Wizard;

public class DeckData
{
	private int DeckID;                        //デッキID
	private string DeckName;                   //デッキ名
	private bool isCompleteDeck;                //デッキが完成品か（デッキの編集画面から）を判定するためのフラグ
	
	private bool isAvailableDeck;               //デッキが使えるか
	
	private int DeckClassID; //デッキのクラス
	private int SleeveID;                      //スリーブ
	private List<int> CardIdList;   //カードリスト

	public int[] MaintenanceCardIds;
	
	public DeckData()
	{
	}

	public void SetDeckID( int deckid ){
		DeckID = deckid;
	}
	public void SetDeckName( string deckname ){
		DeckName = deckname;
	}
	public void SetDeckIsComplete( bool iscomplete ){
		isCompleteDeck = iscomplete;
	}
	public void SetDeckIsAvailable( bool isavailable ){
		isAvailableDeck = isavailable;
	}
	public void SetDeckClassID( int deckclassid ){
		DeckClassID = deckclassid;
	}
	public void SetDeckSleeveID( int sleeveid ){
		SleeveID = sleeveid;
	}
	public void SetCardIdList( List<int> cardIdList ){
		// The list is stored by reference, so later edits by the caller show through
		// GetCardIdList.
		CardIdList = cardIdList;
	}

	public int GetDeckID(){
		return DeckID;
	}
	public string GetDeckName(){
		return DeckName;
	}
	public bool GetDeckIsComplete(){
		return isCompleteDeck;
	}
	public bool GetDeckIsAvailable(){
		return isAvailableDeck;
	}
	public int GetDeckClassID(){
		return DeckClassID;
	}

	public int GetDeckSkinID(){
		// Reads the global class parameter table at call time, so the skin follows that table
		// rather than a stored value.
		return GameMgr.GetIns().GetDataMgrIns().GetClassCharaPrm()[ DeckClassID ].GetSkinId();
	}

	public int GetDeckSleeveID(){
		return SleeveID;
	}
	public List<int> GetCardIdList(){
		return CardIdList;
	}
	
	public bool IsNoCard(){
		// True only when no list was ever set; an empty list returns false.
		return CardIdList == null;
	}
}
