/*
 * Runs the pick screen of a two-pick draft, where each round offers two pairs of candidate cards
 * from TwoPickInfo and the player keeps one pair. Setup resets the pick state, loads the chosen
 * class art, and unless the step is already SCENE_BATTLE_OK starts cardChoosePost_NonTask, which
 * leads through returnPost to CardSet and RunCardIn. A select button click runs OnClickSelectBtn,
 * which plays RunCardOut and calls cardChoosePost, handing the task manager this object and the
 * name returnPost so the next round can start there. LeftObjs, RightObjs and cardObjList hold the
 * same four card objects for the current round. Once TwoPickUI reports 30 selected cards, CardSet
 * runs RunSceneNext instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static Cute.Toolbox;
using Wizard;
using static Wizard.Data;
using Wizard.Scripts.Network.Data.TableData.Arena.TwoPick;
using Object = UnityEngine.Object;
using IntStringDictionary = System.Collections.Generic.Dictionary<string, int>;


public class TwoPickUICardPick : MonoBehaviour {
    #region variables
    /// <summary>
    /// Render layer passed to CardLoadSelect for the candidate card objects.
    /// </summary>
    protected int scene_layer = 24;

    public enum MoveType {
        LEFT,
        RIGHT,
        UP,
        DOWN,
    }

    /// <summary>
    /// Two candidate pairs of two cards each; CardSet reads this many entries from cardObjList and
    /// downloadList.
    /// </summary>
    const int maxDrawCard = 4;
    [SerializeField]
    private TwoPickUI ArenaUIScript;
    [SerializeField]
    private NguiObjs ClassObj;
    [SerializeField]
    private UITexture BgBlack;
    [SerializeField]
    private NguiObjs PickCntObj;
    [SerializeField]
    private NguiObjs DeckCntObj;
    [SerializeField]
    private NguiObjs DeckBtnObj;
    [SerializeField]
    private NguiObjs[] SelectBtnObjs;
    [SerializeField]
    private GameObject[] CardContainer;
    /// <summary>
    /// Cards of candidate pair 0 in CardContainer[0]. RunCardIn and RunCardOut index both lists
    /// 0..1, so each must hold exactly two objects after CardSet.
    /// </summary>
    private IList<GameObject> LeftObjs = new List<GameObject>();
    /// <summary>
    /// Cards of candidate pair 1 in CardContainer[1].
    /// </summary>
    private IList<GameObject> RightObjs = new List<GameObject>();
    private int CardSelNum;
    // the list of card objects to be loaded
    private List<UIBase_CardManager.CardObjData> cardObjList = new List<UIBase_CardManager.CardObjData>();
	private List<UIBase_CardManager.CardObjData> cardObjListSpell = new List<UIBase_CardManager.CardObjData>();
    /// <summary>
    /// Asset group for the shared class shadow material, loaded in Setup and released in
    /// RemoveData.
    /// </summary>
    private List<string> PlayerAssetPathList = new List<string>();
    static EventDelegate.Callback dam;
    static IntStringDictionary dan;
    /// <summary>
    /// Every card id picked so far, seeded from the saved deck and re-sorted after each pick before
    /// being pushed to TwoPickUI.
    /// </summary>
    private List<int> _selectedCardList = new List<int>();

	#endregion
	#region SetupMonoMethods

	// use this for initialization
	void Start () {
        PickCntObj.labels[0].text = Data.SystemText.Get("Arena_0030");
        DeckBtnObj.labels[0].text = Data.SystemText.Get("Arena_0009");
        SelectBtnObjs[0].labels[0].text = Data.SystemText.Get("Arena_0031");
        SelectBtnObjs[1].labels[0].text = Data.SystemText.Get("Arena_0031");
        // The deck detail button stays disabled until at least one card has been picked; Setup
        // repeats this check.
        if (TwoPickUI.GetInstance().getNowSelCard() == 0) {
            DeckBtnObj.buttons[0].isEnabled = false;
            DeckBtnObj.labels[0].color = LabelDefine.TEXT_COLOR_BUTTON_DISABLE;
        } else {
            DeckBtnObj.buttons[0].isEnabled = true;
            DeckBtnObj.labels[0].color = LabelDefine.TEXT_COLOR_BUTTON_ENABLE;
        }
        // Both select buttons share one handler, which tells them apart by UIButton.current.name.
        // The button objects must therefore be named SelectBtn0 and SelectBtn1.
        for(int cnt=0;cnt<2;cnt++) {
            SelectBtnObjs[cnt].buttons[0].onClick.Clear();
            SelectBtnObjs[cnt].buttons[0].onClick.Add(new EventDelegate(() =>
            {
                OnClickSelectBtn();
            }));
        }
        DeckBtnObj.buttons[0].onClick.Clear();
        DeckBtnObj.buttons[0].onClick.Add(new EventDelegate(() =>
        {
            TwoPickUI.GetInstance().OnPushDetailBtnOpen();
        }));
    }

    public void Setup() {
        LeftObjs = new List<GameObject>();
        RightObjs = new List<GameObject>();
        Deck deckInfo = TwoPickInfo.deckInfo;
        _selectedCardList = new List<int>();
        // Rebuilds the local pick list from the deck already stored in TwoPickInfo, so picks from
        // earlier rounds stay in the sorted list.
        if (deckInfo.cardIds.Length > 0)_selectedCardList.AddRange(deckInfo.cardIds);
        // Each pick adds two cards, so the current pick number is deck size / 2 + 1, capped at 15.
        // For example, 8 cards gives pick 5, and a full 30-card deck gives 16, which is capped to
        // 15.
        int nextSelect = Mathf.Min(15, ArenaUIScript._uiCardListClass.getCardNum() / 2 + 1);
        ApplyLabels(nextSelect, 15, ArenaUIScript._uiCardListClass.getCardNum(), 30);

        // disable detail button in the case it is the first timing to choose cards
        if (TwoPickUI.GetInstance().getNowSelCard() == 0) {
            DeckBtnObj.buttons[0].isEnabled = false;
            DeckBtnObj.labels[0].color = LabelDefine.TEXT_COLOR_BUTTON_DISABLE;
        } else {
            DeckBtnObj.buttons[0].isEnabled = true;
            DeckBtnObj.labels[0].color = LabelDefine.TEXT_COLOR_BUTTON_ENABLE;
        }
        // The pick loop starts only while the draft is unfinished; after RunSceneNext sets
        // SCENE_BATTLE_OK, Setup only redraws the page.
        if (TwoPickUI.GetInstance() && TwoPickUI.GetInstance().Step != TwoPickUI.STEP.SCENE_BATTLE_OK) {
            StartCoroutine(cardChoosePost_NonTask());
        }
        // Hides the buttons and containers and sets the page alpha to 0 at once (duration 0), so
        // nothing shows until the class textures are ready.
        SelectBtnObjs[0].gameObject.SetActive(false);
        SelectBtnObjs[1].gameObject.SetActive(false);
        CardContainer[0].SetActive(false);
        CardContainer[1].SetActive(false);
        TweenAlpha.Begin(gameObject, 0, 0);

        // The class id is formatted to two digits, so class 3 builds its path from "03".
        Texture BaseTex = ResourcesManager.LoadObject(ResourcesManager
                                                               .GetAssetTypePath(TwoPickUI.GetInstance().selectClassId.ToString("00"), Cute.ResourcesManager.AssetLoadPathType.ClassCharaBase, true),
                                                               true, false) as Texture;
        Texture ShadowTex = ResourcesManager.LoadObject(ResourcesManager
                                                                 .GetAssetTypePath(TwoPickUI.GetInstance().selectClassId.ToString("00"), Cute.ResourcesManager.AssetLoadPathType.ClassCharaShadow2Pick, true),
                                                                 true, false) as Texture;
        // Only the shared shadow material goes through the async group. The class base and shadow
        // textures above are loaded synchronously and captured by the callback.
        PlayerAssetPathList = new List<string>();
        PlayerAssetPathList.Add(ResourcesManager
                                .GetAssetTypePath("class_shadow_common", Cute.ResourcesManager.AssetLoadPathType.ClassCharaMaterialMain, false));

        // Once the material is ready, the callback shows the class art, hides the class select
        // view, shows this page at once and fades the black backdrop from 0 to 0.5 alpha over 0.5
        // seconds.
        StartCoroutine(ResourcesManager.LoadAssetGroupAsync(PlayerAssetPathList, delegate()
        {
            ClassObj.textures[0].mainTexture = BaseTex;
            ClassObj.textures[0].material = null;

            ClassObj.textures[1].material = ResourcesManager.LoadObject<Material>(ResourcesManager
                                                                                  .GetAssetTypePath("class_shadow_common", Cute.ResourcesManager.AssetLoadPathType.ClassCharaMaterialMain, true),
                                                                                   true, false);
            // The loaded material takes the class-specific shadow texture as _MainTex.
            ClassObj.textures[1].material.SetTexture("_MainTex", ShadowTex);

            TwoPickUI.GetInstance().ClassSelObj.gameObject.SetActive(false);
            TweenAlpha.Begin(gameObject, 0, 1);
            BgBlack.alpha = 0;
            TweenAlpha.Begin(BgBlack.gameObject, 0.5f, 0.5f);
        }, true));
    }

    /// <summary>
    /// Destroys the current round's card objects and releases both asset groups. The card path
    /// group is released before its path list is cleared, so the release still sees the paths.
    /// </summary>
    public void RemoveData()
    {
		for (int i = 0; i < LeftObjs.Count; ++i) {
			Object.Destroy(LeftObjs[i]);
		}
		LeftObjs.Clear();
		for (int i = 0; i < RightObjs.Count; ++i) {
			Object.Destroy(RightObjs[i]);
		}
		RightObjs.Clear();
		cardObjList.Clear();
		cardObjListSpell.Clear();
		ResourcesManager.RemoveAssetGroup(ResourcesManager.CardListAssetPathList);
		ResourcesManager.CardListAssetPathList.Clear();
		ResourcesManager.RemoveAssetGroup(PlayerAssetPathList);
	}
	#endregion
	#region Animation
	#region card pick
	/// <summary>
	/// Waits 0.5 seconds so RunCardOut can play, then shows the loading overlay and starts the
	/// choose task with the candidate pair's id.
	/// </summary>
	private IEnumerator cardChoosePost(int selectedId) {
		yield return new WaitForSeconds(0.5f);
		UIManager.GetInstance().createInSceneLoading(true, false, true);
        TaskManager.GetInstance().StartArenaCardChooseTaskData(gameObject, "returnPost", 1, selectedId);
	}

    /// <summary>
    /// Used for the first round of a Setup: no choice is posted, so it waits the same 0.5 seconds
    /// and goes straight to returnPost.
    /// </summary>
    private IEnumerator cardChoosePost_NonTask() {
        yield return new WaitForSeconds(0.5f);

        returnPost();
    }

    /// <summary>
    /// Closes the loading overlay opened by cardChoosePost and builds the next round.
    /// </summary>
    private void returnPost() {
        UIManager.GetInstance().closeInSceneLoading(true);

        StartCoroutine(CardSet());
    } 
    #endregion

    #region set up for cards
    /// <summary>
    /// Stops every running iTween, including the looping bob and sway tweens from the previous
    /// round's RunCardIn. An exception here is only logged.
    /// </summary>
    private IEnumerator CardSet() {
        try {
            iTween.Stop();
        } catch {
            DebugManager.Log("No iTween Object Exists at the moment");
        }

        // With 30 cards the deck is full, so the screen leaves instead of dealing another round.
        if (TwoPickUI.GetInstance().getNowSelCard() >= 30) {
            StartCoroutine(RunSceneNext());
            yield break;
        }

        // The lists are only cleared here because they hold the same objects as cardObjList, which
        // the loop below destroys.
        LeftObjs.Clear();
        RightObjs.Clear();
        CardContainer[0].SetActive(true);
        CardContainer[1].SetActive(true);

        for (int j = 0; j < cardObjList.Count; ++j) {
            Object.Destroy(cardObjList[j].CardObj);
        }
        cardObjList.Clear();
        for (int j = 0; j < cardObjListSpell.Count; ++j) {
            Object.Destroy(cardObjListSpell[j].CardObj);
        }
        cardObjListSpell.Clear();

        // download
        int[] downloadList = new int[] {
            TwoPickInfo.candidateCardInfo.candidateCards[0].cardId1,
            TwoPickInfo.candidateCardInfo.candidateCards[0].cardId2,
            TwoPickInfo.candidateCardInfo.candidateCards[1].cardId1,
            TwoPickInfo.candidateCardInfo.candidateCards[1].cardId2
        };
        // downloadList holds pair 0's two cards, then pair 1's two cards. Index i below matches
        // cardObjList[i], so cases 0 and 1 go left and cases 2 and 3 go right.
        UIManager.GetInstance().CardLoadSelect(gameObject, downloadList, scene_layer, false);
        // Polls once per frame until the card manager has both created the objects and loaded all
        // their assets.
        while (!UIManager.GetInstance().getUIBase_CardManager().getCreateEndFlag() 
               || !UIManager.GetInstance().getUIBase_CardManager().isAssetAllReady) {
            yield return null;
        }

        cardObjList = UIManager.GetInstance().getSelectCardListObjs();
        for (int i=0;i<maxDrawCard;++i) {
            GameObject newCo = cardObjList[i].CardObj;
            newCo.transform.parent = transform;
            newCo.GetComponent<CharIdx>().SetCardId(downloadList[i]);

            switch (i) {
            case 0:
            case 1:
                newCo.transform.parent = CardContainer[0].transform;
                LeftObjs.Add(newCo);
                break;
            case 2:
            case 3:
                newCo.transform.parent = CardContainer[1].transform;
                RightObjs.Add(newCo);
                break;
            }
            
            // Each card starts 100 units up and turned 90 degrees about Y, edge-on. RunCardIn
            // tweens it down to face the viewer. The final scale is 50.
            newCo.transform.localPosition = Vector3.up * 100;
            newCo.transform.localRotation = Quaternion.Euler(Vector3.up * 90);
            newCo.transform.localScale = new Vector3(1, 1, 1);
            newCo.transform.localScale = new Vector3(50, 50, 50);
            // Tapping a card's CardBase child opens the card detail view for that card.
            UIButton button = newCo.transform.FindChild("CardBase").gameObject.AddComponent<UIButton>();
            button.onClick.Add(CreateCardDetailEvent(newCo));
            // Cards stay hidden until RunCardIn turns them on one by one.
            newCo.SetActive(false);
        }

        CardSelNum++;
        StartCoroutine(RunCardIn());
    }
    
    /// <summary>
    /// Builds the delegate in its own method so each card's handler captures its own cardObject
    /// rather than the loop variable.
    /// </summary>
    private EventDelegate CreateCardDetailEvent(GameObject cardObject) {
        return new EventDelegate(()=>{
            TwoPickUI.GetInstance().CardDetail.OnPushCardDetailOn(cardObject);
        });
    }
    #endregion

    #region card animation
    /// <summary>
    /// Index i gives target position and tilt: 0 and 1 are LeftObjs[0] and [1], and 2 and 3 are
    /// RightObjs[0] and [1]. Pairs mirror each other, with one card raised and one lowered and
    /// pushed back.
    /// </summary>
    private IEnumerator RunCardIn() {
        Vector3[] posList = new Vector3[]{
            new Vector3(-80.0f, 200, 0),
            new Vector3(80.0f, 160, 100),
            new Vector3(80.0f, 200, 0),
            new Vector3(-80.0f, 160, 100),
        };
        Vector3[] rotList = new Vector3[]{
            new Vector3(0, 0, 5),
            new Vector3(0, 0, -5),
            new Vector3(0, 0, -5),
            new Vector3(0, 0, 5),
        };

        // Each container gets its own arcane effect; RunCardOut stops both.
        GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_ARENA_ARCANE_1, CardContainer[0].transform.position);
        GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_ARENA_ARCANE_2, CardContainer[1].transform.position);
        for (int i = 0; i < 4; i++) {

            GameObject cardObj;
            if (i < 2) {
                cardObj = LeftObjs[i];
                GameMgr.GetIns().GetEffectMgrIns().StartBuff(EffectMgr.EffectType.CMN_ARENA_CARD_1, cardObj);
            } else {
                cardObj = RightObjs[i % 2];
                GameMgr.GetIns().GetEffectMgrIns().StartBuff(EffectMgr.EffectType.CMN_ARENA_CARD_2, cardObj);
            }

            cardObj.SetActive(true);
            iTween.MoveTo(cardObj, iTween.Hash("position", posList[i], "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
            iTween.RotateTo(cardObj, iTween.Hash("rotation", rotList[i], "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
            // Adds an endless ping-pong bob of 0.03 to 0.06 units on Y, and below a small random
            // sway, each lasting 2 to 4 seconds, so the cards drift out of step.
            iTween.MoveAdd(cardObj, iTween.Hash("y", UnityEngine.Random.value * 0.03f + 0.03f,
                                                "time", UnityEngine.Random.value * 2+ 2, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutQuad));
            iTween.RotateBy(cardObj, iTween.Hash("x", UnityEngine.Random.value * 0.04f - 0.02f, 
                                                 "y", UnityEngine.Random.value * 0.08f - 0.04f,
                                                 "z", UnityEngine.Random.value * 0.02f - 0.01f,
                                                 "time", UnityEngine.Random.value * 2 + 2, 
                                                 "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutQuad));
            // Waits 0.1 seconds after cards 0 and 2. Card 0 appears first, then cards 1 and 2
            // together, then card 3.
            if (i % 2 == 0) {
                yield return new WaitForSeconds(0.1f);
            }
        }
        // The select buttons appear only after all four cards are dealt.
        SelectBtnObjs[0].gameObject.SetActive(true);
        SelectBtnObjs[1].gameObject.SetActive(true);
        yield return new WaitForSeconds(0.0f);
    }
    
    #region Card flip

    /// <summary>
    /// Removes the arcane and card effects, then plays DECIDE_1 on the chosen pair and DECIDE_2 on
    /// the other for each card index, hiding both pairs' cards 0 and then, 0.1 seconds later, cards
    /// 1.
    /// </summary>
    private IEnumerator RunCardOut(bool isLeft) {
        GameMgr.GetIns().GetEffectMgrIns().Stop(EffectMgr.EffectType.CMN_ARENA_ARCANE_1);
        GameMgr.GetIns().GetEffectMgrIns().Stop(EffectMgr.EffectType.CMN_ARENA_ARCANE_2);
        for (int i = 0; i < 2; i++) {

            GameObject leftCardObj = LeftObjs[i];
            GameObject rightCardObj = RightObjs[i];
           
            GameMgr.GetIns().GetEffectMgrIns().StopBuff(EffectMgr.EffectType.CMN_ARENA_CARD_1, leftCardObj);
            GameMgr.GetIns().GetEffectMgrIns().StopBuff(EffectMgr.EffectType.CMN_ARENA_CARD_2, rightCardObj);
        }

        for (int i = 0; i < 2; i++) {
            if (i != 0) {
                yield return new WaitForSeconds(0.1f);
            }

            if (isLeft) {
                GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_ARENA_DECIDE_1, LeftObjs[i].transform.position);
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_2PICK_SELECT);

                GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_ARENA_DECIDE_2, RightObjs[i].transform.position);
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_2PICK_SELECT);
            } else {

                GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_ARENA_DECIDE_2, LeftObjs[i].transform.position);
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_2PICK_SELECT);

                GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_ARENA_DECIDE_1, RightObjs[i].transform.position);
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_2PICK_SELECT);
            }

            LeftObjs[i].SetActive(false);
            RightObjs[i].SetActive(false);
        }
    }
   
    #endregion

    /// <summary>
    /// Fades the page out over 0.5 seconds, deactivates it and marks the draft as SCENE_BATTLE_OK,
    /// which makes Setup skip the pick loop.
    /// </summary>
    private IEnumerator RunSceneNext() {
        TweenAlpha.Begin(gameObject, 0.5f, 0.0f);
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
        TwoPickUI.GetInstance().Step = TwoPickUI.STEP.SCENE_BATTLE_OK;
    }
    #endregion
    #endregion

    /// <summary>
    /// Each counter uses two labels, "now/" and "max". For example, the pick counter shows "5/" and
    /// "15".
    /// </summary>
    public void ApplyLabels(int pickNow, int pickMax, int deckNow, int deckMax) {
        PickCntObj.labels[1].text = pickNow.ToString() + "/";
        PickCntObj.labels[2].text = pickMax.ToString();
        DeckCntObj.labels[0].text = deckNow.ToString() + "/";
        DeckCntObj.labels[1].text = deckMax.ToString();
    }

    private void OnClickSelectBtn() {
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
        // TwoPickUI's list is cleared first because the whole sorted list is added again below.
        if (_selectedCardList.Count > 0) TwoPickUI.GetInstance().RemoveSelectCards();
        int selectedCard1 = 0;
        int selectedCard2 = 0;
        switch(UIButton.current.name) {
            case "SelectBtn0":
                selectedCard1 = TwoPickInfo.candidateCardInfo.candidateCards[ 0 ].cardId1;
                selectedCard2 = TwoPickInfo.candidateCardInfo.candidateCards[ 0 ].cardId2;
                StartCoroutine(RunCardOut(true));
                // Posts the candidate pair's id, not its card ids.
                StartCoroutine(cardChoosePost(TwoPickInfo.candidateCardInfo.candidateCards[ 0 ].id));
                break;
            case "SelectBtn1":
                selectedCard1 = TwoPickInfo.candidateCardInfo.candidateCards[ 1 ].cardId1;
                selectedCard2 = TwoPickInfo.candidateCardInfo.candidateCards[ 1 ].cardId2;
                StartCoroutine(RunCardOut(false));
                StartCoroutine(cardChoosePost(TwoPickInfo.candidateCardInfo.candidateCards[ 1 ].id));
                break;
        }
        _selectedCardList.Add(selectedCard1);
        _selectedCardList.Add(selectedCard2);
        // Sorts the whole list so TwoPickUI receives every pick in card manager order, not pick
        // order.
        _selectedCardList = UIManager.GetInstance().getUIBase_CardManager().SortIDList(_selectedCardList);
        for (int i=0;i<_selectedCardList.Count;i++) 
            TwoPickUI.GetInstance().addSelectId(_selectedCardList[ i ]);
        SelectBtnObjs[0].gameObject.SetActive(false);
        SelectBtnObjs[1].gameObject.SetActive(false);
        // After a pick there is always at least one card, so the deck detail button is enabled.
        DeckBtnObj.buttons[0].isEnabled = true;
        DeckBtnObj.labels[0].color = LabelDefine.TEXT_COLOR_BUTTON_ENABLE;

    }

}
