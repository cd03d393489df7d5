/*
 * Holds the client's shared game data: master card, class, sleeve and AI tables built from
 * Wizard.Data.Master; the player's and enemy's current class, skin, sleeve and deck; the user's
 * owned cards and custom decks; and NGUI screen-scale conversions. InitAllCard must run before any
 * lookup by card or class id and before LoadClassData or LoadEnemyClassData, which read the class
 * table it fills. InitAllSleeves does the same for sleeves. Server responses arrive as LitJson
 * data and become ClassCharaPrm and DeckData entries. Owned card counts are kept twice, as stored
 * counts and as a working copy that deck editing raises or lowers one card at a time.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Wizard;
using UnityEngine;

using static Cute.Toolbox;

/// <summary>
/// One instance carries all of this state. The master-keyed dictionaries m_AllPlayerLevelTable and
/// m_AllClassCharaPrm stay null until InitAllCard, and m_ClassCharaPrm stays null until
/// SetClassCharaPrm, so getters that read them throw or return null before those calls.
/// </summary>
public class DataMgr
{
    //=================パラメーター=================

    // UI関連
    private float m_NguiScreenWidth;
    private float m_NguiScreenHeight;

    /// <summary>
    /// Layout-to-device scale used by ToNGUIPosX and ToNGUIPosY. It stays 0 until
    /// SetNguiScreenWidthRatio or SetNguiScreenHeightRatio runs, so every converted position is 0
    /// until then.
    /// </summary>
    private float m_NguiScreenWidthRatio;
    private float m_NguiScreenHeightRatio;

    public enum BattleType
    {
        FREEBATTLE = 0,
        RANKBATTLE,
        TWO_PICK,
        ROOMBATTLE,
        QUEST,
        PRACTICE,

		NONE	= 100
    }

    /// <summary>
    /// Only free, rank, 2Pick and room battles count as network battles; QUEST, PRACTICE, NONE and
    /// any other value fall to false.
    /// </summary>
    public static bool IsNetworkBattleType( BattleType type )
    {
        switch ( type )
        {
            case BattleType.FREEBATTLE:
            case BattleType.RANKBATTLE:
            case BattleType.TWO_PICK:
            case BattleType.ROOMBATTLE:
                return true;
            default:
                break;
        }

        return false;
    }

    public BattleType m_BattleType = BattleType.NONE;
    // a room 2Pick battle (30-card decks), set by the replay of one
    public bool _roomTwoPickFlg;

    //データ
    private bool m_SelectDefDeck;
    /// <summary>
    /// Zero means no deck was chosen in this session; GetSelectDeckId and GetSelectDefDeck then
    /// read the last battle's values from PlayerPrefsWrapper instead.
    /// </summary>
    private int m_SelectDeckId;
    IList<int> m_CurrentDeckCardIDs;
    /// <summary>
    /// Flat list of enemy card ids, with one entry per copy of a card. It is filled by
    /// SetCurrentEnemyDeckDataFromAIDeck or SetCurrentEnemyDeckData and nulled by ResetEnemyData.
    /// </summary>
    IList<int> m_CurrentEnemyDeckData;
    /// <summary>
    /// Zero means unset for the class, skin and sleeve fields below; LoadClassData and
    /// LoadEnemyClassData replace zeros with defaults.
    /// </summary>
    private int m_CurrentClassID;
    private int m_CurrentClassSkinId;
    private int m_CurrentEnemyClassSkinId;
    private int m_CurrentSleeveID;
    private int m_CurrentEnemyClassID;
    private int m_CurrentEnemySleeveID;
    private IDictionary<int, IList<int>> m_DefaultCachedDeckList;

    /// <summary>
    /// Master tables keyed by card id (and by class character id for m_AllClassCharaPrm), rebuilt
    /// together by InitAllCard.
    /// </summary>
    IDictionary<int, PlayerData> m_AllPlayerLevelTable;
    IDictionary<int, ClassCharaPrm> m_AllClassCharaPrm;
    IDictionary<int, PlayerPrm> m_AllCardPrm;

    public AIDataLibrary m_AIDataLibrary;
    public int m_EnemyAILevel;

    /// <summary>
    /// ユーザーのデッキ リスト
    /// </summary>
    IList<int> m_CustomDeckIdList;

    /// <summary>
    /// ユーザーのデッキ データ
    /// </summary>
    IDictionary<int, DeckData> m_CustomDeckDataDict;

    /// <summary>
    /// クエスト用のデフォルトデッキIDリスト
    /// </summary>
    public IList<int> m_DefaultDeckIdList;

    /// <summary>
    /// クエスト用のデフォルトデッキ リスト
    /// </summary>
    public IDictionary<int, DeckData> m_DefaultDeckDataDict;
    // Cards the user protected from dismantling (CardProtectTask keeps it in step with the server).
    public List<int> FavoriteCardList = new List<int>();


    //全カードのID
    IList<int> m_AllCardList;

    //クランのカードデータ
    public IDictionary<CardBasePrm.ClanType, IList<PlayerData>> m_ClanCardDataDict;
    public IDictionary<CardBasePrm.ClanType, IList<PlayerPrm>> m_ClanCardPrmDict;

    //ユーザーの持ってるカード
    IList<int> m_UserOwnCardId;
    /// <summary>
    /// Stored owned count per card id. m_NowUserOwnCardData is a working copy that ResetOwnCardNum
    /// refreshes from it and deck editing adjusts, so the stored counts stay unchanged while a deck
    /// is built.
    /// </summary>
    IDictionary<int, int> m_UserOwnCardData;
    IDictionary<int, int> m_NowUserOwnCardData;

    /// <summary>
    /// Per-user class data built from the server by SetClassCharaPrm, separate from the master
    /// class table m_AllClassCharaPrm.
    /// </summary>
    IDictionary<int, ClassCharaPrm> m_ClassCharaPrm;

    //クエスト用3Dフィールド
    int m_Quest3DFieldID = 1;

    // アバター用スリーブ
    IDictionary<int, IList<int>> m_SeriesSleeveDict;
    /// <summary>
    /// Every sleeve id in master order, alongside m_SeriesSleeveDict, which groups the same ids by
    /// series id.
    /// </summary>
    IList<int> m_AllSleeveIDList;

    /// <summary>
    /// Creates the card, deck, sleeve and AI containers so later Add and Clear calls find them. The
    /// master tables other than m_AllCardPrm are left for InitAllCard to create.
    /// </summary>
    public DataMgr()
    {
        m_AllCardPrm = new Dictionary<int, PlayerPrm>();

        m_AllCardList = new List<int>();
        m_ClanCardDataDict = new Dictionary<CardBasePrm.ClanType, IList<PlayerData>>();
        m_ClanCardPrmDict = new Dictionary<CardBasePrm.ClanType, IList<PlayerPrm>>();
        m_UserOwnCardData = new Dictionary<int, int>();
        m_NowUserOwnCardData = new Dictionary<int, int>();
        m_UserOwnCardId = new List<int>();

        m_CustomDeckIdList = new List<int>();
        m_CustomDeckDataDict = new Dictionary<int, DeckData>();

        m_DefaultDeckIdList = new List<int>();
        m_DefaultDeckDataDict = new Dictionary<int, DeckData>();

        m_NguiScreenWidth = 0;
        m_NguiScreenHeight = 0;
        m_NguiScreenWidthRatio = 0;
        m_NguiScreenHeightRatio = 0;

        m_SeriesSleeveDict = new Dictionary<int, IList<int>>();
        m_AllSleeveIDList = new List<int>();

        m_AIDataLibrary = new AIDataLibrary();
    }

    /// <summary>
    /// 選択中リーダーのキャラクターID
    /// </summary>
    public int SelectedClassCharID
    {
        get;
        set;
    }

    /// <summary>
    /// アイテムデータの初期化
    /// </summary>
    public void InitAllCard()
    {
        // m_AllPlayerLevelTable stands in for all three tables: once it exists, the first branch
        // clears all three rather than recreating them. Skipping the clear would make the loaders
        // below throw on duplicate keys when they Add the same ids again.
        if (null != m_AllPlayerLevelTable)
        {
            m_AllClassCharaPrm.Clear();
            m_AllPlayerLevelTable.Clear();
            m_AllCardPrm.Clear();
        }
        else
        {
            m_AllClassCharaPrm = new Dictionary<int, ClassCharaPrm>();
            m_AllPlayerLevelTable = new Dictionary<int, PlayerData>();
            m_AllCardPrm = new Dictionary<int, PlayerPrm>();
        }

        // Cards load before classes, and the AI library is cleared before common, deck and emote
        // data are registered, so a second call replaces earlier AI data instead of stacking on
        // it.
        LoadAllCardData();
        LoadAllClassData();

        m_AIDataLibrary.Clear();
        LoadAICommonData();
        LoadAIDeckData();
        
        LoadAIEmoteData();      
    }

    /// <summary>
    /// アバター用スリーブの初期化
    /// </summary>
    public void InitAllSleeves()
    {
        // Both containers are emptied or created here because LoadAllSleeveData asserts that both
        // exist and are empty.
        if (null != m_SeriesSleeveDict)
        {
            m_SeriesSleeveDict.Clear();
        }
        else
        {
            m_SeriesSleeveDict = new Dictionary<int, IList<int>>();
        }

        if (null != m_AllSleeveIDList)
        {
            m_AllSleeveIDList.Clear();
        }
        else
        {
            m_AllSleeveIDList = new List<int>();
        }

        LoadAllSleeveData();
    }

    /// <summary>
    /// プレイヤーデータ読み込み
    /// </summary>
    public void Load()
    {
        LoadClassData();
    }

    /// <summary>
    /// 敵のプレイヤーデータ読み込み
    /// </summary>
    public void LoadEnemy()
    {
        LoadEnemyClassData();
    }

    /// <summary>
    /// 全てのクラスを読み込み
    /// </summary>
    public void LoadAllClassData()
    {
        {//aCardが大元になるので代入
            // Entry 0 is a synthetic ALL class with an empty name and skin 0. A master row whose
            // id is 0 would collide with it on Add.
            ClassCharaPrm all = new ClassCharaPrm();
            all.SetClassCharaId(0);
            all.SetClassCharaName("");
            all.SetClassCharaClanType(CardBasePrm.ClanType.ALL);
            all.SetClassCharaClanName(Wizard.Data.SystemText.Get("Common_0104"));	// ALL
            all.SetSkinId(0);
            this.m_AllClassCharaPrm.Add(0, all);
        }

        // Each master row becomes one ClassCharaPrm keyed by its parsed class_chara_id. The skin
        // is set twice, and the master row's skin_id from the later call is the value kept. An id
        // that appears twice throws on Add.
        foreach (ClassCharacter ClassData in Wizard.Data.Master.ClassCharacterList)
        {
            // classCharaIDの初期化
            int classCharaID = int.Parse(ClassData.class_chara_id);

            ClassCharaPrm aClasscharaprm = new ClassCharaPrm();

            // classCharaIDの設定
            aClasscharaprm.SetClassCharaId(classCharaID);

            // skinIDの設定
            aClasscharaprm.SetSkinId(classCharaID);

            // class_nameの設定
            aClasscharaprm.SetClassCharaName(Wizard.Data.Master.ClassCharaTextDic[ClassData.class_chara_name]);

            // 種族の設定
            aClasscharaprm.SetClassCharaClanType(CardBasePrm.ToStrClanType(ClassData.clan));

            // 種族名の設定
            aClasscharaprm.SetClassCharaClanName(Wizard.Data.SystemText.Get(ClassData.clan_name));

            // skinIDの設定
            aClasscharaprm.SetSkinId(ClassData.skin_id);

            //連想配列に格納 IDをkeyにする。
            this.m_AllClassCharaPrm.Add(classCharaID, aClasscharaprm);
        }
    }

    /// <summary>
    /// 全てのカードを読み込み
    /// </summary>
    public void LoadAllCardData()
    {
        // The id list is replaced rather than cleared. The two dictionaries below are not created
        // here, so this relies on InitAllCard having created and emptied them first.
        m_AllCardList = new List<int>();

        foreach (Card cardData in Wizard.Data.Master.CardList)
        {
            int cardIDKey = int.Parse(cardData.card_id);

            m_AllCardList.Add(cardIDKey);

            // 連想配列に格納 IDをkeyにする。

            //Playerデータ
            m_AllPlayerLevelTable.Add(cardIDKey, new PlayerData());
            // The master's atk and life strings are parsed, and life seeds both base life and
            // current life. For example, life "3" gives base life 3 and life 3. A non-numeric
            // field throws FormatException.
            m_AllPlayerLevelTable[cardIDKey].SetBaseAtk(int.Parse(cardData.atk));
            m_AllPlayerLevelTable[cardIDKey].SetBaseLife(int.Parse(cardData.life));
            m_AllPlayerLevelTable[cardIDKey].SetLife(int.Parse(cardData.life));

            //Playerパラメータ
            m_AllCardPrm.Add(cardIDKey, new PlayerPrm());
            m_AllCardPrm[cardIDKey].SetID(int.Parse(cardData.card_id));
            m_AllCardPrm[cardIDKey].SetBaseCardID(int.Parse(cardData.base_card_id));
            m_AllCardPrm[cardIDKey].SetClanType(CardBasePrm.ToStrClanType(cardData.clan));
            m_AllCardPrm[cardIDKey].SetTribeType(CardBasePrm.ToStrTribeType(cardData.tribe));
            m_AllCardPrm[cardIDKey].SetTribeName(cardData.tribe_name);
            m_AllCardPrm[cardIDKey].SetRarity(int.Parse(cardData.rarity));
            m_AllCardPrm[cardIDKey].SetGetRedEther(int.Parse(cardData.get_red_ether));
            m_AllCardPrm[cardIDKey].SetUseRedEther(int.Parse(cardData.use_red_ether));
            m_AllCardPrm[cardIDKey].SetCharType(CardBasePrm.ToStrCharaType(cardData.char_type));
        }
    }

    /// <summary>
    /// 全部のスリーブを読み込み
    /// </summary>
    public void LoadAllSleeveData()
    {
        // Called through InitAllSleeves, which guarantees these containers exist and are empty, so
        // the master list is loaded once with no duplicates.
        Debug.Assert(m_SeriesSleeveDict != null && m_SeriesSleeveDict.Count == 0);
        Debug.Assert(m_AllSleeveIDList != null && m_AllSleeveIDList.Count == 0);

        foreach (Sleeve sleeveData in Wizard.Data.Master.SleeveList)
        {
            // 作品IDで辞書を作る
            if (!m_SeriesSleeveDict.ContainsKey(sleeveData.series_id))
            {
                m_SeriesSleeveDict.Add(sleeveData.series_id, new List<int>());
            }

            // Sleeves are grouped in master order. For example, sleeves 10 and 11 in series 2 give
            // m_SeriesSleeveDict[2] = [10, 11], and both ids are also appended to the flat list.
            m_SeriesSleeveDict[sleeveData.series_id].Add(sleeveData.sleeve_id);
            m_AllSleeveIDList.Add(sleeveData.sleeve_id);
        }
    }

    /// <summary>
    /// プレイヤーのデータを読み込み
    /// </summary>
    public void LoadClassData()
    {
        //データが無い場合は、デフォルト値
        if (m_CurrentClassID == 0)
        {
            // The class default must be settled first because the skin default below looks up that
            // class. The lookup needs InitAllCard to have run, or it throws.
            m_CurrentClassID = 1;
        }

        if (m_CurrentClassSkinId == 0)
        {
            m_CurrentClassSkinId = GetAllClassPrm(m_CurrentClassID).GetSkinId();
        }

        // Only zero fields are changed, so values already chosen through the setters survive a
        // call.
        if (m_CurrentSleeveID == 0)
        {
            m_CurrentSleeveID = 1;
        }
    }

    public void ResetEnemyData()
    {
        // Only the enemy deck is cleared; enemy class, skin and sleeve keep their values.
        m_CurrentEnemyDeckData = null;
    }

    /// <summary>
    /// 敵のプレイヤーデータ読み込み
    /// </summary>
    public void LoadEnemyClassData()
    {
        //データが無い場合は、デフォルト値
        if (m_CurrentEnemyClassID == 0)
        {
            // Same defaults as the player side (class 1, that class's master skin, sleeve 1),
            // applied through the enemy setters.
            SetEnemyClassId(1);
        }

        if (m_CurrentEnemyClassSkinId == 0)
        {
            SetEnemySkinId(GetAllClassPrm(m_CurrentEnemyClassID).GetSkinId());
        }

        if (m_CurrentEnemySleeveID == 0)
        {
            SetEnemySleeveId(1);
        }
    }

    public void LoadAICommonData()
    {
        foreach (AICardDataAsset data in Wizard.Data.Master.AICommonDataList)
        {
            m_AIDataLibrary.RegisterCommonData(data);
        }

        // Common card data is registered entry by entry, and the common style list is handed over
        // whole.
        m_AIDataLibrary.RegisterCommonStyle(Wizard.Data.Master.AIStyleCommonDataList);
    }

    public void LoadAIDeckData()
    {
        // Each master entry becomes one AIDeckData registered under its key. The style key is the
        // deck key with "deck" replaced by "style", so "ai/ai_deck_elf_lv5" looks for
        // "ai/ai_style_elf_lv5". A deck with no style is still registered.
        foreach (KeyValuePair<string, List<AICardDataAsset>> item in Wizard.Data.Master.AIDeckDic )
        {
            AIDeckData deckdata = new AIDeckData();
            foreach (AICardDataAsset card in item.Value)
            {
                deckdata.RegisterCardData(card);
            }

            m_AIDataLibrary.RegisterDeck(item.Key, deckdata);

            //ここでスタイルも読み込む。(なくても大丈夫。)
            string stylekey = item.Key.Replace("deck", "style");
            if (Wizard.Data.Master.AIStyleDic.ContainsKey(stylekey))
            {
                List<AIPolicyDataAsset> list = Wizard.Data.Master.AIStyleDic[stylekey];
                m_AIDataLibrary.RegisterDeckStyle(stylekey, list);
            }
        }
    }

    /// <summary>
    /// One AIEmoteSet is built per master emote key, so the library can look up emote sets by the
    /// same names as the emoteName table in SetCurrentEnemyDeckDataFromAIDeck.
    /// </summary>
    public void LoadAIEmoteData()
    {
        foreach (KeyValuePair<string, List<AIEmoteDataAsset>> item in Wizard.Data.Master.AIEmoteDic )
        {
            AIEmoteSet emotedata = new AIEmoteSet();

            emotedata.CreateFromAsset(item.Value);

            m_AIDataLibrary.RegisterEmoteSet(item.Key, emotedata);
        }
    }

    /// <summary>
    /// UIを作成するための解像度
    /// </summary>
    /// <param name="width"></param>
    public void SetNguiScreenWidth( float width )
    {
        m_NguiScreenWidth = width;
    }

    public void SetNguiScreenHeight( float height )
    {
        m_NguiScreenHeight = height;
    }

    public void SetNguiScreenWidthRatio()
    {
        // SetNguiScreenWidth must be called before this. For example, a layout width of 1280 on a
        // 1920-pixel screen gives a ratio of about 0.667.
        m_NguiScreenWidthRatio = m_NguiScreenWidth / Screen.width;
    }

    public void SetNguiScreenHeightRatio()
    {
        m_NguiScreenHeightRatio = m_NguiScreenHeight / Screen.height;
    }

    public void SetClassId( int classId )
    {
        // クラスIDの同時設定
        m_CurrentClassID = classId;
    }

    // スキンIDの設定
    public void SetSkinId( int skinId )
    {
        m_CurrentClassSkinId = skinId;
    }

    // 敵スキンID設定
    public void SetEnemySkinId(int skinId)
    {
        m_CurrentEnemyClassSkinId = skinId;
    }

    // スリーブIDの設定
    public void SetSleeveId(int sleeveId)
    {
        m_CurrentSleeveID = sleeveId;
    }

    public void SetEnemyClassId( int classId )
    {
        // 敵クラスIDの同時設定
        m_CurrentEnemyClassID = classId;
    }

    // Class and skin from a leader character id: the class character master's row, or the id as both when the master lacks it
    public void SetPlayerCharaId(int charaId)
    {
        ClassCharacter row = FindClassCharacter(charaId);
        // When a master row exists, the class id is the numeric value of the clan parsed from the
        // row and the skin is the row's skin_id. When none exists, the leader id itself is used
        // for both.
        SetClassId(row != null ? (int)CardBasePrm.ToStrClanType(row.clan) : charaId);
        SetSkinId(row != null ? row.skin_id : charaId);
    }

    public void SetEnemyCharaId(int charaId)
    {
        ClassCharacter row = FindClassCharacter(charaId);
        SetEnemyClassId(row != null ? (int)CardBasePrm.ToStrClanType(row.clan) : charaId);
        SetEnemySkinId(row != null ? row.skin_id : charaId);
    }

    private static ClassCharacter FindClassCharacter(int charaId)
    {
        List<ClassCharacter> rows = Data.Master.ClassCharacterList;
        // Matching is by string, so 5 matches "5" but not "05". A null master list gives null,
        // which the callers treat as no row.
        return rows == null ? null : rows.Find(r => r.class_chara_id == charaId.ToString());
    }

    public void SetEnemySleeveId(int sleeveId)
    {
        // 敵スリーブIDの設定
        m_CurrentEnemySleeveID = sleeveId;
    }

    public void SetSelectDefDeck(bool flag)
    {
        m_SelectDefDeck = flag;
    }

    public void SetSelectDeckId(int id)
    {
        m_SelectDeckId = id;
    }

    public void SetCurrentDeckData(IList<int> deckdata)
    {
        m_CurrentDeckCardIDs = deckdata;
    }

    public void SetCurrentEnemyDeckData(IList<int> deckdata)
    {
        m_CurrentEnemyDeckData = deckdata;
    }

    public void SetCurrentEnemyDeckDataFromAIDeck(int classID , int enemyLv = (int)AI_TYPE.WEAK)
    {
	    // The accepted AI levels. Each one has a case in the switch below, so its default branch
	    // is not reached once this check passes.
	    List<int> checkLvList = new List<int>{
            (int)AI_TYPE.WEAK,
            (int)AI_TYPE.MIDDLE , 
            (int)AI_TYPE.STRONG , 
            (int)AI_TYPE.LV4 , 
            (int)AI_TYPE.LV5 , 
            (int)AI_TYPE.BOSS_WEAK,
            (int)AI_TYPE.BOSS_MIDDLE ,
            (int)AI_TYPE.BOSS_MIDDLE_2 , 
            (int)AI_TYPE.BOSS_MIDDLE_3 , 
            (int)AI_TYPE.BOSS_NEXUS , 
        };

        // The level is stored before validation, so an unknown level is kept in m_EnemyAILevel
        // even though the fallback deck is used.
        m_EnemyAILevel = enemyLv;
        // classID indexes the deck-name arrays directly, and slot 0 is an empty placeholder, so
        // ids of 0 or less are rejected here. The fallback loads the royal deck by name only, so
        // it returns before AI_MAX_LIFE is set and before the battle setup is saved.
        if( classID <= 0 || classID > (int)ClanType.KING || checkLvList.Contains(enemyLv) == false)        //クランハズレてたらデフォで！
        {
            SetCurrentEnemyDeckDataFromAIDeck("ai/ai_deck_royal_1");
            return;
        }

        // Each array is indexed by class id. For example, with classID 3 at the weak level, the
        // deck name is "ai/ai_deck_witch_Weak".
        string[] deckNameArry_lvWeak =
            {
                string.Empty,
                "ai/ai_deck_elf_Weak",
                "ai/ai_deck_royal_Weak",
                "ai/ai_deck_witch_Weak",
                "ai/ai_deck_dragon_Weak",
                "ai/ai_deck_necromance_Weak",
                "ai/ai_deck_vampire_Weak",
                "ai/ai_deck_creric_Weak",
	            "ai/ai_deck_tutorial"};

        string[] deckNameArry_lvMiddle =
			{
				string.Empty,
                "ai/ai_deck_elf_Middle",
				"ai/ai_deck_royal_Middle",
				"ai/ai_deck_witch_Middle",
				"ai/ai_deck_dragon_Middle",
				"ai/ai_deck_necromance_Middle",
				"ai/ai_deck_vampire_Middle",
				"ai/ai_deck_creric_Middle",
				"ai/ai_deck_nexus_lv4"};

        string[] deckNameArry_lvStrong =
            {
                string.Empty,
                "ai/ai_deck_elf_Strong",
                "ai/ai_deck_royal_Strong",
                "ai/ai_deck_witch_Strong",
                "ai/ai_deck_dragon_Strong",
                "ai/ai_deck_necromance_Strong",
                "ai/ai_deck_vampire_Strong",
                "ai/ai_deck_creric_Strong",
                "ai/ai_deck_nexus_lv4",
        };

        string[] deckNameArry_lv4 =
			{
				string.Empty,
				"ai/ai_deck_elf_lv4",
				"ai/ai_deck_royal_cbt2",
				"ai/ai_deck_witch_lv4",
				"ai/ai_deck_dragon_lv4",
				"ai/ai_deck_necro_lv4",
				"ai/ai_deck_vampire_lv4",
				"ai/ai_deck_creric_cbt2",
				"ai/ai_deck_nexus_lv4" };

        string[] deckNameArry_lv5 =
            {
				string.Empty,
				"ai/ai_deck_elf_lv5",
				"ai/ai_deck_royal_lv5",
				"ai/ai_deck_witch_lv5",
				"ai/ai_deck_dragon_lv5",
				"ai/ai_deck_necro_lv5",
				"ai/ai_deck_vampire_lv5",
				"ai/ai_deck_creric_lv5",
                "ai/ai_deck_nexus_lv4" };

        // Max life starts at 20 and is lowered only by the cases that set it: 10 for WEAK,
        // BOSS_WEAK and BOSS_MIDDLE, 15 for BOSS_MIDDLE_2 and BOSS_MIDDLE_3. MIDDLE, STRONG, LV4,
        // LV5 and BOSS_NEXUS stay at 20.
        AITestGlobal.AI_MAX_LIFE = 20;
        AI_LOGIC_LV logicLv = AI_LOGIC_LV.STRONG;
        string deckname = string.Empty;
        // The boss levels reuse the weak and middle deck arrays but pair them with their own logic
        // level and life. For example, BOSS_MIDDLE_3 uses the middle deck with MIDDLE logic and 15
        // life.
        switch (enemyLv)
        {
            case (int)AI_TYPE.WEAK:
                logicLv = AI_LOGIC_LV.WEAK;
                AITestGlobal.AI_MAX_LIFE = 10;
                deckname = deckNameArry_lvWeak[classID];
                break;
            case (int)AI_TYPE.MIDDLE:
                logicLv = AI_LOGIC_LV.MIDDLE;
                deckname = deckNameArry_lvMiddle[classID];
                break;
            case (int)AI_TYPE.STRONG:
                logicLv = AI_LOGIC_LV.STRONG;
                deckname = deckNameArry_lvStrong[classID];
                break;
            case (int)AI_TYPE.LV4:
                logicLv = AI_LOGIC_LV.STRONG;
                deckname = deckNameArry_lv4[classID];
                break;
            case (int)AI_TYPE.LV5:
                logicLv = AI_LOGIC_LV.STRONG;
                deckname = deckNameArry_lv5[classID];
                break;
            case (int)AI_TYPE.BOSS_WEAK:
                logicLv = AI_LOGIC_LV.WEAK;
                AITestGlobal.AI_MAX_LIFE = 10;
                deckname = deckNameArry_lvWeak[classID];
                break;
            case (int)AI_TYPE.BOSS_MIDDLE:
                logicLv = AI_LOGIC_LV.WEAK;
                AITestGlobal.AI_MAX_LIFE = 10;
                deckname = deckNameArry_lvMiddle[classID];
                break;
            case (int)AI_TYPE.BOSS_MIDDLE_2:
                logicLv = AI_LOGIC_LV.WEAK;
                AITestGlobal.AI_MAX_LIFE = 15;
                deckname = deckNameArry_lvMiddle[classID];
                break;
            case (int)AI_TYPE.BOSS_MIDDLE_3:
                logicLv = AI_LOGIC_LV.MIDDLE;
                AITestGlobal.AI_MAX_LIFE = 15;
                deckname = deckNameArry_lvMiddle[classID];
                break;
            case (int)AI_TYPE.BOSS_NEXUS:
                logicLv = AI_LOGIC_LV.MIDDLE;
                AITestGlobal.AI_MAX_LIFE = 20;
                deckname = deckNameArry_lvMiddle[classID];
                break;
            default:
                break;
        }

        //セットアップを保存
        string[] emoteName =
        {
                    string.Empty,
                    "ai/ai_emote_elf",
                    "ai/ai_emote_royal",
                    "ai/ai_emote_witch",
                    "ai/ai_emote_dragon",
                    "ai/ai_emote_necromancer",
                    "ai/ai_emote_vampire",
                    "ai/ai_emote_bishop"
        };

        // The emote set is chosen by the enemy's skin id, not by the class id, so SetEnemySkinId
        // or SetEnemyCharaId should run before this.
        int havEmote = GetEnemySkinId();
        // Skin ids 1 through 7 have an emote set. Zero, negative and higher ids save the setup
        // with no emote key and the emote flag false.
        if( havEmote <= 0 || havEmote >= emoteName.GetLength(0) )
        {
                    m_AIDataLibrary.SaveBattleSetUpInfo(classID, logicLv, deckname ,deckname.Replace("deck" ,"style"),  string.Empty , false);
        }
        else
        {
            // For example, skin 3 saves "ai/ai_emote_witch" with the flag true. The style name is
            // derived from the deck name the same way as in LoadAIDeckData.
            string emotekey = emoteName[havEmote];
            m_AIDataLibrary.SaveBattleSetUpInfo(classID, logicLv , deckname , deckname.Replace("deck","style"),  emotekey , true);
        }

        // The setup is saved before the card list is built, so the setup exists even if the deck
        // name is not found in the library.
        SetCurrentEnemyDeckDataFromAIDeck(deckname);
    }

    // A practice enemy's AI logic and deck; the tutorial's is the tutorial AI deck (KING's weak slot) at the weak level
    public void SetPracticeAILogicAndDeckData(GlobalDefine.PracticeEnemyAILogic logic)
    {
        // Every other practice logic value leaves the enemy deck and AI setup unchanged.
        if (logic == GlobalDefine.PracticeEnemyAILogic.Tutorial3)
        {
            SetCurrentEnemyDeckDataFromAIDeck((int)ClanType.KING, (int)AI_TYPE.WEAK);
        }
    }

    public void SetCurrentEnemyDeckDataFromAIDeck(string deckName )
    {
        AIDeckData deck = this.m_AIDataLibrary.SearchDeckData(deckName);
        // An unknown deck name returns early, leaving any previous enemy deck in place.
        if ( null == deck )
        {
            return;
        }
        m_CurrentEnemyDeckData = new List<int>();
        foreach( var item in deck.CardDic )
        {
            int cardno = item.Key;
            // Each card id is repeated CardNum times. For example, card 100 with CardNum 3 adds
            // 100 three times. The order follows CardDic's enumeration.
            for ( int i = 0; i < item.Value.CardNum; i++ )
            {
                m_CurrentEnemyDeckData.Add(cardno);
            }
        }
    }

    public void SetDefaultCachedDeckList(IDictionary<int, IList<int>> decklist)
    {
        m_DefaultCachedDeckList = decklist;
    }

    public void SetUserOwnCardIdList(IList<int> userowncardid)
    {
        m_UserOwnCardId = userowncardid;
    }

    public void SetUserClanCardDict(IList<int> userowncardid)
    {
        // Ids are appended to the existing clan lists, so calling again with the same ids adds
        // them a second time. Ids missing from either master table are logged and skipped.
        for (int i = 0; i < userowncardid.Count; i++)
        {
            int cardid = userowncardid[i];
            if (m_AllCardPrm.ContainsKey(cardid) && m_AllPlayerLevelTable.ContainsKey(cardid))
            {
                PlayerPrm cardPrm = m_AllCardPrm[cardid];
                PlayerData cardData = m_AllPlayerLevelTable[cardid];

                CardBasePrm.ClanType clantype = cardPrm.GetClanType();

                // A clan's data list and parameter list are created together and grow together,
                // keeping matching indexes in both lists for the same card.
                if (m_ClanCardDataDict.ContainsKey(clantype))
                {
                    m_ClanCardDataDict[clantype].Add(cardData);
                    m_ClanCardPrmDict[clantype].Add(cardPrm);
                }
                else
                {
                    IList<PlayerData> list = new List<PlayerData>();
                    list.Add(cardData);
                    m_ClanCardDataDict[clantype] = list;

                    IList<PlayerPrm> listprm = new List<PlayerPrm>();
                    listprm.Add(cardPrm);
                    m_ClanCardPrmDict[clantype] = listprm;
                }
            }
            else
            {
                DebugManager.LogWarning("There is no key in m_AllCardPrm or m_AllPlayerLevelTable " + cardid);
            }
        }
    }

    public void SetUserOwnCardData(IDictionary<int, int> userowncarddata)
    {
        m_UserOwnCardData = userowncarddata;
    }

    //デッキ作成シーン等で利用するために持っているカードをgetで取ってきて自分の手の内で管理
    public void ResetOwnCardNum()
    {
        // Only ids in m_UserOwnCardId are refreshed, and each must have a stored count or the
        // lookup throws. Working-copy entries for other ids are left as they are.
        for (int i = 0; i < m_UserOwnCardId.Count; i++)
        {
            if (m_NowUserOwnCardData.ContainsKey(m_UserOwnCardId[i]))
            {
                this.m_NowUserOwnCardData[m_UserOwnCardId[i]] = this.m_UserOwnCardData[m_UserOwnCardId[i]];
            }
            else
            {
                m_NowUserOwnCardData.Add(m_UserOwnCardId[i], this.m_UserOwnCardData[m_UserOwnCardId[i]]);
            }
        }
    }

    public void ReduceUpdateOwnCardNum( int cardid )
    {
        if (m_NowUserOwnCardData.ContainsKey(cardid))
        {
            // The count is lowered without a floor, so repeated calls can go below zero. An id not
            // in the working copy only logs an error.
            int KeyData = this.m_NowUserOwnCardData[cardid] - 1;
            this.m_NowUserOwnCardData[cardid] = KeyData;
        }
        else
        {
            Debug.LogError( "ユーザーが持ってないカードです： " + cardid);
        }
    }

    public void    AddUpdateOwnCardNum( int cardid )
    {
        // The id must already be in the working copy, which ResetOwnCardNum fills; otherwise the
        // lookup throws.
        int KeyData = this.m_NowUserOwnCardData[cardid] + 1;
        this.m_NowUserOwnCardData[cardid] = KeyData;
    }

    public void SetClassCharaPrm( JsonData userClassCharaList , JsonData userRankMatchList )
    {
        Dictionary<int, ClassCharaPrm> classcharaprm = new Dictionary<int, ClassCharaPrm>();

        // Builds one ClassCharaPrm per server class entry, with skin equal to the class id, and
        // merges in that class's rank-match totals.
        for ( int i = 0; i < userClassCharaList.Count; i++ )
        {
            ClassCharaPrm data = new ClassCharaPrm();
            JsonData getData = userClassCharaList[i];

            // アンロック状況
            data.SetIsAvailable( getData["is_available"].ToBoolean() );

            // キャラクターID
            data.SetClassCharaId( (int)getData["class_id"] );

            // レベル
            data.SetClassCharaLv( (int)getData["level"]);

            // プレイヤーの経験値
            data.SetClassCharaExp( (int)getData["exp"]);

            // スキンIDの設定
            data.SetSkinId( data.GetClassCharaId() );

            // The whole rank list is scanned for each class. When several rows share a class_id,
            // the last one wins, and a class with no row keeps ClassCharaPrm's default win and
            // match counts.
            for ( int j = 0; j < userRankMatchList.Count; j++ )
            {
                JsonData rankdata = userRankMatchList[j];
                int ClassId = (int)rankdata["class_id"];

                if (ClassId == data.GetClassCharaId())
                {
                    data.SetClassCharaWin((int)rankdata["win"]);
                    data.SetClassCharaBattleCount((int)rankdata["match_count"]);
                }
            }

            // A class_id repeated in the server list throws on Add.
            classcharaprm.Add(data.GetClassCharaId(), data);
        }

        SetClassCharaPrm((IDictionary<int, ClassCharaPrm>)classcharaprm);
    }

    public void SetClassCharaPrm( IDictionary<int, ClassCharaPrm> classcharaprm )
    {
        m_ClassCharaPrm = classcharaprm;
    }

    //3Dフィールドの設定
    public void SetQuest3DFieldID( int fieldID )
    {
        m_Quest3DFieldID = fieldID;
    }

    public string GetClanNameByKey(int intclantype)
    {
        // The key is a class character id in the master class table, so 0 returns the name of the
        // synthetic ALL entry.
        return m_AllClassCharaPrm[intclantype].GetClassCharaClanName();
    }

    //===============Get======================

    //ナンちゃって解像度を利用したスクリーンのサイズを返す
    public float        GetNguiScreenWidth()
    {
        return m_NguiScreenWidth;
    }

    public float        GetNguiScreenHeight()
    {
        return m_NguiScreenHeight;
    }

    public float 	GetNguiScreenWidthRatio()
    {
        return m_NguiScreenWidthRatio;
    }

    public float	GetNguiScreenHeightRatio()
    {
        return m_NguiScreenHeightRatio;
    }

    //全てのPrmを返す。
    public PlayerData   GetAllLevelTable(int id)
    {
        // These getters index the master tables directly, so an unknown id throws, and calling
        // them before InitAllCard throws as well.
        return m_AllPlayerLevelTable[id];
    }

    //全てのPrmを返す。
    public PlayerPrm GetAllPrm(int id)
    {
        return m_AllCardPrm[id];
    }

    //全てのPrmを返す。
    public ClassCharaPrm GetAllClassPrm(int id)
    {
        return m_AllClassCharaPrm[id];
    }

    // 指定した作品のスリーブID一覧を返す
    public IList<int> GetSleeveIDList(int seriesID)
    {
        // A series with no sleeves has no key and throws; the returned list is the stored one, not
        // a copy.
        return m_SeriesSleeveDict[seriesID];
    }

    // スリーブID一覧全部を返す
    public IList<int> GetSleeveIDListAll()
    {
        return m_AllSleeveIDList;
    }

    public bool GetSelectDefDeck()
    {
        // With no deck chosen this session, the last battle's default-deck flag is read from
        // PlayerPrefsWrapper.
        if (m_SelectDeckId == 0)
        {
            return PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.LAST_BATTLE_IS_DEFDECK);
        }

        return m_SelectDefDeck;
    }

    public int GetSelectDeckId()
    {
        if (m_SelectDeckId == 0)
        {
            return PlayerPrefsWrapper.GetValue(PlayerPrefsWrapper.LAST_BATTLE_DECK_ID);
        }

        return m_SelectDeckId;
    }

    public IList<int> GetCurrentDeckData()
    {
        return m_CurrentDeckCardIDs;
    }

    public IList<int> GetCurrentEnemyDeckData()
    {
        return m_CurrentEnemyDeckData;
    }

    // the battle mode's title by the server's match type (1 free, 2 rank, 3 room, 4 2Pick)
    public string GetBattleNameFromMatchType(int matchType)
    {
        // The match type is padded to four digits for the text key. For example, 2 gives
        // "Battle_0002".
        return Wizard.Data.SystemText.Get("Battle_" + matchType.ToString("0000"));
    }

    public int GetClassId()
    {
        // With no class set this session, the last battle's leader id is read from
        // PlayerPrefsWrapper. GetSkinId and the other getters below have no such fallback.
        if (m_CurrentClassID == 0)
        {
            return PlayerPrefsWrapper.GetValue(PlayerPrefsWrapper.LAST_BATTLE_LEADER_ID);
        }

        return m_CurrentClassID;
    }

    //SkinIDを取得
    public int GetSkinId()
    {
        return m_CurrentClassSkinId;
    }

    // 敵スキンID取得
    public int GetEnemySkinId()
    {
        return m_CurrentEnemyClassSkinId;
    }

    // スリーブIDを取得
    public int GetSleeveId()
    {
        return m_CurrentSleeveID;
    }

    public int	GetEnemyClassId()
    {
        return m_CurrentEnemyClassID;
    }

    // 敵スリーブID取得
    public int GetEnemySleeveId()
    {
        return m_CurrentEnemySleeveID;
    }

    public IDictionary<int, IList<int>> GetDefaultDeckList()
    {
        return m_DefaultCachedDeckList;
    }

    public IList<int> GetUserOwnCardIdList()
    {
        return m_UserOwnCardId;
    }

    public IList<PlayerData> GetUserOwnClanCardDataList(CardBasePrm.ClanType clantype)
    {
        // A missing clan gets an empty list stored under it, so callers always receive a live
        // list. SetUserClanCardDict later fills the data and parameter dictionaries together.
        if (m_ClanCardDataDict.ContainsKey(clantype) == false)
        {
            m_ClanCardDataDict.Add(clantype, new List<PlayerData>());
        }

        return m_ClanCardDataDict[clantype];
    }

    public IList<PlayerPrm> GetUserOwnClanCardPrmList(CardBasePrm.ClanType clantype)
    {
        if (m_ClanCardPrmDict.ContainsKey(clantype) == false)
        {
            m_ClanCardPrmDict.Add(clantype, new List<PlayerPrm>());
        }

        return m_ClanCardPrmDict[clantype];
    }

    public int GetOwnCardNum(int cardid)
    {
        int kosuu = 0;
        // TryGetValue leaves the count at 0 for an id missing from the working copy.
        this.m_NowUserOwnCardData.TryGetValue(cardid, out kosuu);

        return kosuu;
    }

    public IDictionary<int, int> getNowUserOwnCardData()
    {
        return m_NowUserOwnCardData;
    }

    public IList<PlayerPrm> getUserOwnCardPrm()
    {
        IList<PlayerPrm> userowncardprms = new List<PlayerPrm>();
        // Builds a new list in m_UserOwnCardId order. An owned id missing from the master table
        // throws.
        for (int i = 0; i < m_UserOwnCardId.Count; i++)
        {
            int cardid = m_UserOwnCardId[i];
            userowncardprms.Add(m_AllCardPrm[cardid]);
        }

        return userowncardprms;
    }

    public IList<PlayerData> getUserOwnCardLevelTable()
    {
        IList<PlayerData> userowncardleveltables = new List<PlayerData>();
        for (int i = 0; i < m_UserOwnCardId.Count; i++)
        {
            int cardid = m_UserOwnCardId[i];
            userowncardleveltables.Add(m_AllPlayerLevelTable[cardid]);
        }

        return userowncardleveltables;
    }


    public IList<int> GetAllCardID()
    {
        return m_AllCardList;
    }

    public IDictionary<int, int> GetUserOwnCardData()
    {
        return m_UserOwnCardData;
    }

    //カードを使って1枚減らす
    public void ReduceUserOwnCardData(int cardid)
    {
        // This changes the stored counts, not the working copy. An id that is not stored throws.
        m_UserOwnCardData[cardid]--;
    }

    //カードを１枚増やす
    public void IncreseUserOwnCardData(int cardid, int count = 1)
    {
        // An absent id is added with the given count. For example, a new card with count 2 is
        // stored as 2.
        if (m_UserOwnCardData.ContainsKey(cardid))
        {
            m_UserOwnCardData[cardid] += count;
        }
        else
        {
            m_UserOwnCardData.Add(cardid, count);
        }
    }

    public IDictionary<int, ClassCharaPrm> GetClassCharaPrm()
    {
        return m_ClassCharaPrm;
    }

    //3Dフィールド
    public int GetQuest3DFieldID()
    {
        return m_Quest3DFieldID;
    }

    //カスタムデッキ データ
    public void SetCustomDeck(JsonData responseData, bool isCreate)
    {
        IList<UserDeck> infoList = new List<UserDeck>();

        // Each server deck becomes a UserDeck. The card_id_array and maintenance_card_ids values
        // are converted with ToInt, and the two flags stay as 0 or 1 integers.
        for (int i = 0; i < responseData.Count; i++)
        {
            JsonData deckData = responseData[i];

            UserDeck info = new UserDeck();
            info.deck_no = (int)deckData["deck_no"];
            info.class_chara_id = (int)deckData["class_id"];
            info.sleeve_id = (int)deckData["sleeve_id"];
            info.deck_name = (string)deckData["deck_name"];

            // リストのカウント
            JsonData cardIdArray = deckData["card_id_array"];
            int infocount = cardIdArray.Count;
            info.card_id_array = new int[infocount];
            for (int x = 0; x < infocount; x++)
            {
                info.card_id_array[x] = cardIdArray[x].ToInt();
            }

            info.is_complete_deck = (int)deckData["is_complete_deck"];
            info.is_available_deck = (int)deckData["is_available_deck"];

            JsonData mcids = deckData["maintenance_card_ids"];
            info.maintenance_card_ids = new int[mcids.Count];
            for (int j = 0; j < mcids.Count; j++)
            {
                info.maintenance_card_ids[j] = mcids[j].ToInt();
            }

            infoList.Add(info);
        }

        SetCustomDeck(infoList, isCreate);
    }

    public void SetCustomDeck(IList<UserDeck> infoList, bool isCreate)
    {
        // With isCreate true, the decks are rebuilt in response order. With isCreate false,
        // existing decks are updated in place, so every deck_no must already exist or the lookup
        // below throws.
        if (isCreate)
        {
            m_CustomDeckIdList.Clear();
            m_CustomDeckDataDict.Clear();
        }

        for (int i = 0; i < infoList.Count; i++)
        {
            UserDeck info = infoList[i];

            int deckId = info.deck_no;

            if (isCreate)
            {
                m_CustomDeckIdList.Add(deckId);
                m_CustomDeckDataDict.Add(deckId, new DeckData());
            }

            // Name, flags, class, sleeve, maintenance ids and cards are all overwritten, so an
            // update replaces every field of the deck.
            DeckData deckData = m_CustomDeckDataDict[deckId];

            deckData.SetDeckID(deckId);
            deckData.SetDeckName(info.deck_name);
            deckData.SetDeckIsComplete(info.is_complete_deck == 1);
            deckData.SetDeckIsAvailable(info.is_available_deck == 1);

            // クラスID
            deckData.SetDeckClassID(info.class_chara_id);

            // スリーブID
            deckData.SetDeckSleeveID(info.sleeve_id);

            deckData.MaintenanceCardIds = info.maintenance_card_ids;

            List<int> cardIdList = null;
            // An empty or missing card array sets a null card list rather than an empty one.
            if (null != info.card_id_array && info.card_id_array.Length > 0)
            {
                cardIdList = new List<int>();
                for (int j = 0; j < info.card_id_array.Length; j++)
                {
                    cardIdList.Add(info.card_id_array[j]);
                }
            }

            deckData.SetCardIdList(cardIdList);
        }
    }

    //カスタムデッキ データ
    public DeckData GetCustomDeck_UsingDeckId(int deckId)
    {
        DeckData deckData = null;
        // A deck id that does not exist gives null.
        m_CustomDeckDataDict.TryGetValue(deckId, out deckData);
        return deckData;
    }

    public DeckData GetCustomDeck_UsingOffset(int offsetFromTop = 0)
    {
        // The offset is a position in server order, so the default of 0 is the first deck. An
        // offset past the end throws.
        return GetCustomDeck_UsingDeckId(m_CustomDeckIdList[offsetFromTop]);
    }

    public int GetCustomDeckNum()
    {
        return m_CustomDeckIdList.Count;
    }

    public bool HasCustomDeckById(int deckId)
    {
        return m_CustomDeckIdList.Contains(deckId);
    }

    /// <summary>
    /// スキンに対応した表情のデータを返す。
    /// </summary>
    /// <param name="skin_id"></param>
    /// <returns></returns>
    public Dictionary<ClassCharaPrm.EmotionType, Emotion> GetEmotionDataBySkinId(int skin_id)
    {
        // The emotion table is read straight from the master dictionary, so a skin with no entry
        // throws.
        return Wizard.Data.Master._emotionDic[skin_id];
    }

    /// <summary>
    //　NGUI-GNドキュメント　スクリーン別々に分かれているのでそれをここで変換
    /// </summary>
    /// <param name="posx"></param>
    /// <returns></returns>
    public float	ToNGUIPosX(float posx)
    {
        // Position is multiplied by the layout-to-device ratio. For example, a ratio of 0.5 maps x
        // 200 to 100.
        posx *= m_NguiScreenWidthRatio;
        return posx;
    }

    public float	ToNGUIPosY(float posy)
    {
        posy *= m_NguiScreenHeightRatio;
        return posy;
    }

    //　NGUI-GNドキュメント　スクリーン別々に分かれているのでそれをここで変換
    public Vector2	ToNGUIPos(Vector2 Pos)
    {
        Vector2 newPos;
        newPos.x = ToNGUIPosX(Pos.x);
        newPos.y = ToNGUIPosY(Pos.y);
        return newPos;
    }

    //　NGUI-GNドキュメント　スクリーン別々に分かれているのでそれをここで変換
    public Vector2	ToGamePos(Vector2 Pos)
    {
        Vector2 newPos;
        Vector2 A;
        A.x = 640.0f;			//画面サイズがわかっている
        A.y = 320.0f;
        newPos.x = ToNGUIPosX(Pos.x);	//使用する画面サイズにしたXYを計算
        newPos.y = ToNGUIPosY(Pos.y);
        // The scaled position is divided by the fixed 640 by 320 size. For example, with a ratio
        // of 0.5, x 640 becomes 320 and then 0.5.
        newPos.x /= A.x;				//0-1の割合に変換する。これで内分になるはず。
        newPos.y /= A.y;
        return newPos;
    }

    public Vector2	ToNGUIGamePos(Vector2 Pos)
    {
        Vector2 newPos;
        Vector2 A;
        A.x = 640.0f;			//画面サイズがわかっている
        A.y = 320.0f;
        // No screen ratio is used here. For example, x 5 becomes 5 × 640 / 10 = 320, and y 5
        // becomes 160.
        newPos.x = Pos.x * A.x / 10f;	//0-1の割合に変換する。これで外分になるはず。
        newPos.y = Pos.y * A.y / 10f;
        return newPos;
    }

    public Vector2	ToGameNGUIPos(Vector2 Pos)
    {
        Vector2 newPos;
        Vector2 A;
        A.x = 640.0f;			//画面サイズがわかっている
        A.y = 320.0f;
        // Only the 640 by 320 division is applied, with no ratio and no factor of 10. For example,
        // x 320 becomes 0.5.
        newPos.x = Pos.x / A.x;	//0-1の割合に変換する。これで外分になるはず。
        newPos.y = Pos.y / A.y;
        return newPos;
    }

    //ネームテクスチャ
    public static string GetNameTextureName(int classid)
    {
        // Unlike FindClassCharacter, this parses each row's id, so "05" matches 5. A non-numeric
        // id throws.
        ClassCharacter Data = Wizard.Data.Master.ClassCharacterList.Find(
            ClassData => int.Parse(ClassData.class_chara_id) == classid
            );

        if (Data == null)
        {
            return "";
        }

        // No matching class gives an empty string. Otherwise the texture number is padded to two
        // digits; for example, 3 gives "03".
        return Data.name_texture.ToString("00");
    }
}
