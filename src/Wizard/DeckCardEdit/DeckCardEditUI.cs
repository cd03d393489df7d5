// The deck card editor view (ViewScene.DeckCardEdit); the deck list, the new-deck menu and the deck shop set these statics before opening it.
// It shows the deck and a page of the owned cards of the deck's class and the neutral ones (through the filter); the states move cards
// between them; the buttons fill the deck automatically, rename it and save it (deck/update), then go back to the deck list.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Wizard.DeckCardEdit
{
	public class DeckCardEditUI : UIBase
	{
		// The deck slot being edited, its name (null for a new deck) and its class.
		public static int CurrentDeckId;
		public static string CurrentDeckName;
		public static CardBasePrm.ClanType CurrentClassType;
		// The deck a new deck starts from (a copy, a deck code or a bought deck); null starts it empty.
		public static DeckData CopySrcDeckData;
		// True when CopySrcDeckData came from the deck builder (deck code or bought deck).
		public static bool IsCreatedByBuilder;
		// True to fill the deck automatically from owned cards when the editor opens.
		public static bool IsCreateAuto;
		// Cards of the deck that are under maintenance, marked in the editor.
		public static int[] MaintenanceCardIds = new int[0];

		const int DECK_MAX = 40;		// デッキ枚数上限
		const int SAME_CARD_MAX = 3;	// 同じカードの上限
		const int PAGE_CARD_NUM = 8;	// 1ページの所持カード数
		const float CARD_SCALE = 0.6f;

		[UnityEngine.SerializeField]
		MecanimSceneBase m_stateScene;		// 編集ステートの切り替え
		[UnityEngine.SerializeField]
		DeckCardEditUI_State_DeckEdit m_stateDeckEdit;	// 最初のステート
		[UnityEngine.SerializeField]
		UnityEngine.Transform m_deckRoot;	// デッキ内カードの親
		[UnityEngine.SerializeField]
		UnityEngine.Transform m_pageRoot;	// 所持カードの親
		[UnityEngine.SerializeField]
		UITexture m_sleeveOriginal;			// カードの元
		[UnityEngine.SerializeField]
		FilterController m_filter;
		[UnityEngine.SerializeField]
		UILabel m_deckNameLabel;
		[UnityEngine.SerializeField]
		UILabel m_cardCountLabel;
		[UnityEngine.SerializeField]
		UILabel m_pageLabel;
		[UnityEngine.SerializeField]
		UIButton m_saveButton;
		[UnityEngine.SerializeField]
		UIButton m_autoButton;
		[UnityEngine.SerializeField]
		UIButton m_nameButton;
		[UnityEngine.SerializeField]
		UIButton m_filterButton;
		[UnityEngine.SerializeField]
		UIButton m_nextPageButton;
		[UnityEngine.SerializeField]
		UIButton m_prevPageButton;

		// The deck, one entry per card kind (cardNum = copies in the deck), and the shown collection page (cardNum = owned copies).
		public CardObjectList DeckList = new CardObjectList();
		public CardObjectList PagingList = new CardObjectList();

		readonly CardCreator m_creator = new CardCreator();
		CachingCardBundle m_pageCards;
		List<int> m_pageIds = new List<int>();
		int m_pageIndex;
		string m_deckName;
		bool m_isSetup;

		// True while a state's close animation plays (no state is open then).
		public bool IsAnimationing { get { return m_stateScene != null && m_stateScene.CurrentState == null; } }

		public void ChangeState(MecanimStateBase next, bool isSkip, bool isForce)
		{
			m_stateScene.ChangeState(next, isSkip, isForce);
		}

		public override void onFirstStart()
		{
			IsShowFooterMenu = false;
			base.onFirstStart();
			UIManager.GetInstance().creatTopBar(gameObject, Data.SystemText.Get("Card_0007"), UIManager.ViewScene.DeckList, false, null);

			UIEventListener.Get(m_saveButton.gameObject).onClick = g => Save();
			UIEventListener.Get(m_autoButton.gameObject).onClick = g => { AutoFill(); GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE); };
			UIEventListener.Get(m_nameButton.gameObject).onClick = g => OpenNameDialog();
			UIEventListener.Get(m_filterButton.gameObject).onClick = g => m_filter.Show();
			UIEventListener.Get(m_nextPageButton.gameObject).onClick = g => ShowPage(m_pageIndex + 1);
			UIEventListener.Get(m_prevPageButton.gameObject).onClick = g => ShowPage(m_pageIndex - 1);
		}

		protected override void onOpen()
		{
			base.onOpen();
			m_isSetup = false;
			StartCoroutine(Setup());
		}

		protected override void onClose()
		{
			m_filter.OnValidate -= ReloadPage;
			m_pageCards.DestroyAll();
			ClearDeck();
			base.onClose();
		}

		public override void onMove()
		{
			base.onMove();
			m_creator.Update();
			if (m_isSetup)
			{
				UpdateInfo();
			}
		}

		// Reads the deck to edit (the copy source, the saved deck or none) and lays out the deck and the first page.
		IEnumerator Setup()
		{
			while (!Global.IS_LOAD_ALLDONE)
			{
				yield return null;
			}
			DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();
			List<int> cards = null;
			if (CopySrcDeckData != null)
			{
				CurrentClassType = (CardBasePrm.ClanType)CopySrcDeckData.GetDeckClassID();
				cards = CopySrcDeckData.GetCardIdList();
			}
			else if (CurrentDeckName != null)
			{
				cards = dataMgr.GetCustomDeck_UsingDeckId(CurrentDeckId).GetCardIdList();
			}
			m_deckName = CurrentDeckName ?? dataMgr.GetClanNameByKey((int)CurrentClassType);
			SetDeck(cards ?? new List<int>());
			if (IsCreateAuto)
			{
				AutoFill();
			}

			m_pageCards = new CachingCardBundle(m_creator, m_pageRoot, m_sleeveOriginal, CARD_SCALE);
			PagingList = m_pageCards.Shown;
			m_filter.Reset();
			DeckDisplaySettings.SetNormalAndClan(CurrentClassType);
			m_filter.OnValidate += ReloadPage;
			ReloadPage();
			while (m_creator.IsBusy)
			{
				yield return null;
			}
			ChangeState(m_stateDeckEdit, true, true);
			m_isSetup = true;
			UIManager.GetInstance().OnReadyViewScene(true);
		}

		// Owned cards of the deck's class and the neutral ones that pass the filter.
		void ReloadPage()
		{
			var filter = new UIBase_CardManager.FilterParameter { Own = 1 };
			m_pageIds = UIManager.GetInstance().getUIBase_CardManager().SelectAllCardIDInConditionMask(m_filter.GetFilterParameter(filter))
				.Where(id => IsUsable(id)).ToList();
			ShowPage(0);
		}

		bool IsUsable(int cardId)
		{
			CardBasePrm.ClanType clan = CardMaster.GetInstance().GetCardParameterFromId(cardId).Clan;
			return clan == CardBasePrm.ClanType.ALL || clan == CurrentClassType;
		}

		void ShowPage(int page)
		{
			int maxPage = UnityEngine.Mathf.Max(0, (m_pageIds.Count - 1) / PAGE_CARD_NUM);
			m_pageIndex = UnityEngine.Mathf.Clamp(page, 0, maxPage);
			List<int> ids = m_pageIds.Skip(m_pageIndex * PAGE_CARD_NUM).Take(PAGE_CARD_NUM).ToList();
			var owned = GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData();
			m_pageCards.CreateCards(ids, ids.ConvertAll(id => owned[id]), true, true, null, () => m_stateDeckEdit.Fit());
			m_pageLabel.text = (m_pageIndex + 1) + "/" + (maxPage + 1);
			m_nextPageButton.gameObject.SetActive(m_pageIndex < maxPage);
			m_prevPageButton.gameObject.SetActive(m_pageIndex > 0);
		}

		// Replaces the deck with the cards given (one id per copy).
		void SetDeck(List<int> cards)
		{
			ClearDeck();
			foreach (var g in cards.GroupBy(id => id).OrderBy(g => g.Key))
			{
				UnityEngine.GameObject obj = m_creator.Create(g.Key, m_deckRoot, m_sleeveOriginal, CARD_SCALE);
				DeckList.Cards.Add(new CardObject(obj, g.Key, g.Count()));
			}
			m_stateDeckEdit.RefreshDeck(true);
		}

		void ClearDeck()
		{
			DeckList.Cards.ForEach(c => Destroy(c.CardObj));
			DeckList.Cards.Clear();
		}

		// The deck's cards, one id per copy.
		List<int> DeckCardIds()
		{
			return DeckList.Cards.SelectMany(c => Enumerable.Repeat(c.ids, c.cardNum)).ToList();
		}

		// Fills the deck up from the owned cards (AutoDeckCreator).
		void AutoFill()
		{
			SetDeck(AutoDeckCreator.Create(CurrentClassType, DeckCardIds(), MaintenanceCardIds));
		}

		void UpdateInfo()
		{
			m_deckNameLabel.text = m_deckName;
			m_cardCountLabel.text = DeckCardIds().Count + "/" + DECK_MAX;
			foreach (CardObject c in DeckList.Cards.Concat(PagingList.Cards))
			{
				c.CardObj.transform.Find("CardNumLabel").GetComponent<UILabel>().text = c.cardNum.ToString();
			}
		}

		void OpenNameDialog()
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
			DialogBase dialog = UIManager.GetInstance().CreateInputDialogClose(30, 24, UIInput.KeyboardType.Default);
			dialog.InputAreaObjs.labels[0].text = m_deckName;
			dialog.InputAreaObjs.labels[2].text = Data.SystemText.Get("Card_0012");
			dialog.InputAreaObjs.labels[3].text = Data.SystemText.Get("Common_0401", new string[] { 24.ToString() });
			dialog.SetTitleLabel(Data.SystemText.Get("Card_0011"));
			dialog.onPushButton1 = () => m_deckName = dialog.InputAreaObjs.labels[0].text;
		}

		// Saves the deck in its slot (deck/update) and goes back to the deck list.
		void Save()
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
			UIManager.GetInstance().createInSceneCenterLoading(false, false, true);
			DeckUpdateTask task = new DeckUpdateTask();
			task.SetParameter(CurrentDeckId, (int)CurrentClassType, m_deckName, 0, DeckCardIds().ToArray());
			StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task, OnSaved, BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode, true));
		}

		void OnSaved(Cute.NetworkTask.ResultCode error)
		{
			UIManager.GetInstance().closeInSceneCenterLoading(true);
			CopySrcDeckData = null;
			IsCreateAuto = false;
			MyPageUINew.SetEnableReloadCard();
			UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.DeckList);
		}

		// Copies of the card in the deck; activeOnly skips entries whose object is hidden (a card still waiting for its insert flash).
		public int CountCardNumInDeck(int cardId, bool activeOnly)
		{
			int count = 0;
			foreach (CardObject c in DeckList.Cards)
			{
				if (c.ids == cardId && (!activeOnly || c.CardObj.activeSelf))
				{
					count += c.cardNum;
				}
			}
			return count;
		}

		// Adds one copy of a page card to the deck; returns its deck index, or -1 when the deck or the card is at its limit (3 copies, or the owned ones).
		public int InsertToDeck(CardObject pageCard)
		{
			int total = 0;
			DeckList.Cards.ForEach(c => total += c.cardNum);
			if (total >= DECK_MAX || CountCardNumInDeck(pageCard.ids, false) >= System.Math.Min(SAME_CARD_MAX, pageCard.cardNum))
			{
				return -1;
			}
			CardObject entry = DeckList.FindWithID(pageCard.ids);
			if (entry != null)
			{
				entry.cardNum++;
				return DeckList.Cards.IndexOf(entry);
			}
			UnityEngine.GameObject obj = Instantiate(pageCard.CardObj);
			obj.transform.parent = m_deckRoot;
			obj.transform.localScale = pageCard.CardObj.transform.localScale;
			int index = DeckList.Cards.FindIndex(c => c.ids > pageCard.ids);
			index = index < 0 ? DeckList.Cards.Count : index;
			DeckList.Cards.Insert(index, new CardObject(obj, pageCard.ids, 1));
			return index;
		}

		// Takes one copy of a deck card out of the deck; returns the page index of that card, or -1 when it is not on the page.
		public int RemoveFromDeck(CardObject deckCard)
		{
			if (--deckCard.cardNum <= 0)
			{
				DeckList.Cards.Remove(deckCard);
				Destroy(deckCard.CardObj);
			}
			return PagingList.IndexOfID(deckCard.ids);
		}
	}
}
