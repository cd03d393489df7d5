/*
 * The class selection view (ViewScene.ClassSelectionPage). Its openers set m_Mode first: the class picked here
 * starts a story (StorySelect), a practice battle (PracticeSelect: the opponent's class, then its difficulty from
 * practice/info) or a new deck (DeckEdit).
 */
using Wizard;

public class ClassSelectionPage : UIBase
{
	public enum eMode
	{
		StorySelect,
		PracticeSelect,
		DeckEdit,
	}

	// Kept between openings: the view reads the mode its opener set.
	public static eMode m_Mode = eMode.StorySelect;

	// One button a class, in class id order (ALL_CLASS_ID), and one a practice difficulty (AI_TYPE WEAK..LV5).
	[UnityEngine.SerializeField] private UIButton[] m_ClassButtons;
	[UnityEngine.SerializeField] private UnityEngine.GameObject m_LevelPanel;
	[UnityEngine.SerializeField] private UIButton[] m_LevelButtons;

	private int m_SelectClassId;

	public override void onFirstStart()
	{
		IsShowFooterMenu = true;
		for (int i = 0; i < m_ClassButtons.Length; i++)
		{
			int classId = i + 1;
			m_ClassButtons[i].onClick.Add(new EventDelegate(() => OnSelectClass(classId)));
		}
		for (int i = 0; i < m_LevelButtons.Length; i++)
		{
			int level = i + 1;
			m_LevelButtons[i].onClick.Add(new EventDelegate(() => StartPractice(level)));
		}
		UIManager.ChangeViewSceneParam backParam = new UIManager.ChangeViewSceneParam();
		backParam.MyPageMenuIndex = m_Mode == eMode.DeckEdit ? (int)Constant.BattleType.Card : (int)Constant.BattleType.Quest;
		string title = m_Mode == eMode.DeckEdit ? "Card_0108" : m_Mode == eMode.PracticeSelect ? "menu_story_practice" : "menu_story_main";
		UIManager.GetInstance().creatTopBar(gameObject, Data.SystemText.Get(title), UIManager.ViewScene.MyPage, true, backParam);
		base.onFirstStart();
	}

	protected override void onOpen()
	{
		base.onOpen();
		m_LevelPanel.SetActive(false);
		if (m_Mode != eMode.PracticeSelect)
		{
			UIManager.GetInstance().OnReadyViewScene(true, null, null);
			return;
		}
		StartCoroutine(Cute.Toolbox.NetworkManager.Connect(new PracticeInfoTask(), result => UIManager.GetInstance().OnReadyViewScene(true, null, null),
			BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode, true));
	}

	private void OnSelectClass(int classId)
	{
		m_SelectClassId = classId;
		DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();
		switch (m_Mode)
		{
		case eMode.StorySelect:
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE_TRANS);
			dataMgr.SelectedClassCharID = classId;
			AreaSelectUI.AREASELECT_MODE = AreaSelectUI.AreaSelectMode.Story;
			UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.AreaSelect);
			break;
		case eMode.PracticeSelect:
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
			PracticeDifficulty difficulty;
			Data.PracticeInfo.dictClassIdDifficulty.TryGetValue(classId, out difficulty);
			for (int i = 0; i < m_LevelButtons.Length; i++)
			{
				bool able;
				m_LevelButtons[i].isEnabled = difficulty != null && difficulty.dictDifficultAbleFlag.TryGetValue(i + 1, out able) && able;
			}
			m_LevelPanel.SetActive(true);
			break;
		case eMode.DeckEdit:
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE_TRANS);
			Wizard.DeckCardEdit.DeckCardEditUI.CurrentClassType = (CardBasePrm.ClanType)classId;
			UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.DeckCardEdit);
			break;
		}
	}

	// The opponent as the deck window's rematch sets it (deckSelectEnd.practiceDeckSelectEnd), then the battle.
	private void StartPractice(int level)
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE_TRANS);
		DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();
		dataMgr.SetEnemyClassId(m_SelectClassId);
		dataMgr.SetEnemySkinId(dataMgr.GetAllClassPrm(m_SelectClassId).GetSkinId());
		dataMgr.SetCurrentEnemyDeckDataFromAIDeck(m_SelectClassId, level);
		dataMgr.LoadEnemyClassData();
		UIManager.ChangeViewSceneParam param = new UIManager.ChangeViewSceneParam();
		param.IsShow_CardIntroduction = true;
		UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Battle, param);
	}
}
