/*
 * Sends card crafting and destruction requests to the server. When it answers, updates the locally
 * held owned-card counts and red ether total, then raises the caller's callbacks. Destruction runs
 * StartCardDestruct or StartDestructAll, then DestructCard, then OnRequestFinishDestruct and
 * TriggerUpdateUserDeck, which also requests fresh deck info when a destroyed card sits in a
 * custom deck. Crafting runs StartCardCraft, then OnRequestFinishCraft. Each request path, errors
 * included, ends by invoking OnClose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cute;
using UnityEngine;
using Wizard;


public class CardMake : MonoBehaviour
{
    public const int CAN_CREATE_MAX = 3;
    /// <summary>
    /// Maps card id strings to count strings. It is shared between a destruct request and its
    /// completion handler, so it must not be replaced while that request is pending.
    /// </summary>
    private IDictionary<string, string> DestructDict;
    private bool isDeckUpdate = false;
    public Action OnCardSell;
    public Action<int> OnCardSellId;
    public Action OnCardBuy;
    public Action OnClose;

    private Wizard.CardMaster.CardParameter CardData;   //카드 클릭했을 때 카드 정보 (제작 중)
    
    public void StartCardDestruct(int cardId)
    {
        if (DestructDict == null)
            DestructDict = new Dictionary<string, string>();
        else
            DestructDict.Clear();

        DestructDict = new Dictionary<string, string>();
        // Destroys exactly one copy of the card.
        DestructDict.Add(cardId.ToString(), "1");

        DestructCard();
    }

    private void DestructCard()
    {
        var destructTask = GameMgr.GetIns().GetCardDestructTask();
        destructTask.SetParameter(DestructDict);

        StartCoroutine(Toolbox.NetworkManager.Connect(destructTask,
            OnRequestFinishDestruct, OnError, OnError));
    }

    private void OnRequestFinishDestruct(NetworkTask.ResultCode error)
    {
        TriggerUpdateUserDeck();
    }

    private void TriggerUpdateUserDeck()
    {
        // Each entry is applied count times: {"42":"3"} removes three owned copies and adds the
        // card's red ether value three times. OnCardSellId fires once per card id, and OnCardSell
        // fires once after all of them.
        var keys = new List<string>(DestructDict.Keys);
        for (int i = 0; i < keys.Count; ++i)
        {
            int nCardID = int.Parse(keys[i]);
            int nOwnCardCount = int.Parse(DestructDict[keys[i]]);

            for (int j = 0; j < nOwnCardCount; ++j)
            {
                GameMgr.GetIns().GetDataMgrIns().ReduceUserOwnCardData(nCardID);
                PlayerStaticData.UserRedEtherCount +=
                    GameMgr.GetIns().GetDataMgrIns().GetAllPrm(nCardID).GetGetRedEther();
            }

            if (OnCardSellId != null) OnCardSellId(nCardID);
        }

        if (OnCardSell != null)
            OnCardSell();

        isDeckUpdate = false;
        var cardDB = GameMgr.GetIns().GetDataMgrIns();

        // Stops at the first custom deck that contains any destroyed id, skipping empty decks. A
        // hit triggers a deck-info request that ends in OnClose; otherwise OnClose is raised here.
        for (int i = 0; i < cardDB.GetCustomDeckNum(); ++i)
        {
            var deck = cardDB.GetCustomDeck_UsingOffset(i);
            if(deck.IsNoCard())
                continue;
            
            for (int j = 0; j < keys.Count; ++j)
            {
                int nCardID = int.Parse(keys[j]);
                if (deck.GetCardIdList().Contains(nCardID))
                {
                    isDeckUpdate = true;
                    break;
                }
            }

            if(isDeckUpdate)
                break;
        }

        if (isDeckUpdate)
            requestDeckUpdate();
        else if (OnClose != null)
            OnClose();

        keys = null;
    }

    
    private void requestDeckUpdate()
    {
        var task = GameMgr.GetIns().GetDeckInfoTask();
        task.SetParameter(0);

        StartCoroutine(Toolbox.NetworkManager.Connect(task, OnDeckUpdateFinished, OnError, OnError));
    }

    private void OnDeckUpdateFinished(NetworkTask.ResultCode error)
    {
        isDeckUpdate = false;
        if (OnClose != null)
            OnClose();
    }
    //제작하는 함수
    public void StartCardCraft(CardMaster.CardParameter cardData)
    {
        // Kept so the completion handler knows which card and ether cost to apply. A second craft
        // started before the first answers replaces it.
        CardData = cardData;
        var makeTask = GameMgr.GetIns().GetCardCreateTask();

        makeTask.SetParameter(cardData.CardId, 1);

        StartCoroutine(Toolbox.NetworkManager.Connect(makeTask, OnRequestFinishCraft, OnError, OnError));
    }

    private void OnRequestFinishCraft(NetworkTask.ResultCode error)
    {
        GameMgr.GetIns().GetDataMgrIns().IncreseUserOwnCardData(CardData.CardId, 1);
        PlayerStaticData.UserRedEtherCount -= CardData.UseRedEther;
        if (OnCardBuy != null) OnCardBuy();

        if (OnClose != null)
            OnClose();
    }

    /// <summary>
    /// Uses the caller's dictionary as it is. An empty one sends nothing and raises no callback.
    /// </summary>
    public void StartDestructAll(IDictionary<string, string> destructDict)
    {
        DestructDict = destructDict;
        if (DestructDict.Count > 0)
            DestructCard();
    }

    /// <summary>
    /// Both error overloads end the flow without touching local card or ether data.
    /// </summary>
    private void OnError(NetworkTask.ResultCode code)
    {
        OnClose.Call();
    }

    private void OnError(int code)
    {
        OnClose.Call();
    }
}
