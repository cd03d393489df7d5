/*
 * Loads the game's master data in two asynchronous phases and keeps the results as lists and
 * lookup dictionaries on one object. Refresh collects the paths of every master asset into one
 * group and asks the resources manager to load it; when that group is ready, LoadCardData reads
 * each asset in turn. CSV assets become rows of string arrays, and each row is passed to its
 * record's constructor. JSON text assets are reduced to the key/value pairs of the current region.
 * The per-character emote files are named from the skin ids of the class characters just read, so
 * they are fetched as a second group; only when that finishes are both groups released and
 * isMasterDataLoaded set to true.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;

using UnityEngine;
using UnityEngine.UI;

using static Wizard.Data;
//using Battle;
using Cute;
using Enco;

using LitJson;

namespace Wizard
{
  /// <summary>
  /// Holds all loaded master records. Every StartLoad* call assigns a fresh list or dictionary to
  /// its property, so a caller that kept a reference to an earlier collection keeps the old
  /// contents after a reload. Until isMasterDataLoaded is true, properties whose loader has not yet
  /// run are still null.
  /// </summary>
  public class Master
  {
    /// <summary>
    /// The same list object is used twice. It is handed to the first asynchronous group load in
    /// Refresh, and later passed to RemoveAssetGroup in the final emote callback, which releases
    /// exactly the assets that were requested here.
    /// </summary>
    List<string> Paths = new List<string>();
    int AssetLoadCount = 0;

    /// <summary>
    /// One Card per data row of the card CSV, kept in file order; nothing here indexes it by id.
    /// </summary>
    public List<Card> CardList { set; get; }
    public List<ClassCharacter> ClassCharacterList { set; get; }
    public List<Sleeve> SleeveList { set; get; }
    /// <summary>
    /// Built from SleeveList after it is read, keyed by sleeve_id and holding the same Sleeve
    /// objects, so a change made through either collection is seen through the other.
    /// </summary>
    public Dictionary<int, Sleeve> SleeveIdDic { set; get; }
    public List<SleeveSeries> SleeveSeriesList { set; get; }
    /// <summary>
    /// Built from SleeveSeriesList, keyed by each series' id, and holding the same objects as the
    /// list.
    /// </summary>
    public Dictionary<int, SleeveSeries> SleeveSeriesIdDic { set; get; }
    public List<Rank> RankList { set; get; }
    public List<Emblem> EmblemList { set; get; }
    public List<Degree> DegreeList { set; get; }
    public List<Country> CountryList { set; get; }
    public List<Emote> EmoteList {set; get; }
    public List<Item> ItemList { set; get; }
    /// <summary>
    /// Keyed by tutorial_id. Each list holds that id's rows in file order, with rows from the
    /// tutorial master (when it is loaded) placed before rows from the story tutorial master for
    /// the same id.
    /// </summary>
    public Dictionary<int, List<Tutorial>> TutorialDictionary { set; get; }
    /// <summary>
    /// Filled only when the tutorial condition in LoadCardData holds; otherwise it stays null
    /// unless an earlier load filled it.
    /// </summary>
    public List<TutorialAreaSelect> TutorialAreaSelectList { set; get; }
    public List<AICardDataAsset> AICommonDataList { set; get; }
    /// <summary>
    /// Keyed by the folder-prefixed name passed in, such as "ai/ai_deck_royal_Middle", not by the
    /// resolved asset path, so lookups must use that exact string.
    /// </summary>
    public Dictionary<string, List<AICardDataAsset>> AIDeckDic { set; get; }
    public List<AIPolicyDataAsset> AIStyleCommonDataList { set; get; }
    /// <summary>
    /// Keyed the same way as AIDeckDic, by names such as "ai/ai_style_royal_sneak".
    /// </summary>
    public Dictionary<string, List<AIPolicyDataAsset>> AIStyleDic { set; get; }
    /// <summary>
    /// Keyed by names such as "ai/ai_emote_royal"; each list holds that file's rows in order.
    /// </summary>
    public Dictionary<string, List<AIEmoteDataAsset>> AIEmoteDic { set; get; }

    /// <summary>
    /// Outer key is a class character's skin_id, inner key the emotion type. Only the first row for
    /// each emotion type is kept, and a skin whose emote asset failed to load has no entry.
    /// </summary>
    public Dictionary<int, Dictionary<ClassCharaPrm.EmotionType, Emotion>> _emotionDic {set; get; }

    /// <summary>
    /// Region-specific tutorial texts. StartLoadTutorial uses them to replace the text keys in each
    /// tutorial row, so this dictionary must be filled before any tutorial master is read.
    /// </summary>
    public IDictionary<string, string> TutorialDic { set; get; }
    public IDictionary<string, string> BattleKeyWordDic { set; get; }
    public IDictionary<string, string> EmoteWordDic { set; get; }
    public IDictionary<string, string> StoryWordDic {set; get; }
    public IDictionary<string, string> CardNameDic { set; get; }
    public IDictionary<string, string> TribeNameDic { set; get; }
    public IDictionary<string, string> SkillDescDic { set; get; }
    public IDictionary<string, string> FlavourTextDic { set; get; }
    public IDictionary<string, string> BuffTextDic { set; get; }
    public IDictionary<string, string> ItemTextDic { set; get; }
    public IDictionary<string, string> SleeveTextDic { set; get; }
    public IDictionary<string, string> SleeveSeriesTextDic { set; get; }
    public IDictionary<string, string> ClassCharaTextDic { set; get; }
    public IDictionary<string, string> BuildDeckSeriesTextDic { set; get; }
    public IDictionary<string, string> BuildDeckProductTextDic { set; get; }
    public IDictionary<string, string> LeaderSkinSeriesTextDic { set; get; }
    /// <summary>
    /// Keyed by each series row's _id. A duplicate _id in the CSV makes Dictionary.Add throw.
    /// </summary>
    public Dictionary<int, BuildDeckSeries> BuildDeckSeriesIdDic { set; get; }
    /// <summary>
    /// Groups build-deck card rows by their _id. Rows that share an _id end up in one list, in file
    /// order.
    /// </summary>
    public Dictionary<int, List<BuildDeckCard>> BuildDeckCardListDic { set; get; }
    /// <summary>
    /// Created anew each time StartLoadEmblem runs and fed every emblem in EmblemList order.
    /// </summary>
    public EmblemMgr EmblemMgr { set; get; }
    public DegreeMgr DegreeMgr { set; get; }

    /// <summary>
    /// 階級名テキストのディクショナリ
    /// </summary>
    /// <value>The emblem text dictionary.</value>
    public IDictionary<string, string> EmblemTextDic { set; get; }

    /// <summary>
    /// 称号テキストのディクショナリ
    /// </summary>
    /// <value>The degree text dictionary.</value>
    public IDictionary<string, string> DegreeTextDic { set; get; }

    /// <summary>
    /// Dictionary of master_ranking_season texts
    /// </summary> 
    public IDictionary<int, string> MasterRankingSeasonTextDic { get; set; }

    bool bTestAsync = false;

    string[] strAssetBundleTestNameActiveVariants = { "" };

    Type typeAsset = typeof (UnityEngine.Object);

    /// <summary>
    /// マスターデータがロードされたかどうか
    /// </summary>
    public bool isMasterDataLoaded = false;

    /// <summary>
    /// Starts the first phase of loading. It builds the list of master assets to fetch, then hands
    /// it to the resources manager. LoadCardData runs once the whole group has loaded.
    /// </summary>
    public void Refresh()
    {
      // The tutorial text is requested regardless of the tutorial state, because the story
      // tutorial master is always read and StartLoadTutorial needs TutorialDic to resolve its text
      // keys.
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("tutorialtextmaster"                     , ResourcesManager.AssetLoadPathType.Master, false));

      // This condition is written the same way in LoadCardData. Both must stay in step, so that
      // the tutorial masters are read only in the case where they were requested. For example,
      // with tutorial_step at 100 and IsLoadTutorialData false, neither file is requested here nor
      // read there.
      if (Data.Load.data.user_tutorial.tutorial_step != 100 || Toolbox.ResourcesManager.IsLoadTutorialData())
      {
        //チュートリアル
        Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("tutorial_master"                      , ResourcesManager.AssetLoadPathType.Master, false));
        Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("tutorial_areaselect_master"           , ResourcesManager.AssetLoadPathType.Master, false));
      }
      // The story tutorial master sits outside the condition and is requested on every call;
      // LoadCardData reads it on every call too.
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("story_tutorial_master"                  , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("cardnametextmaster"                     , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("tribenametextmaster"                    , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("skilldesctextmaster"                    , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("flavourtextmaster"                      , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("bufftextmaster"                         , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("sleevenametextmaster"                   , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("sleeveseriesnametextmaster"             , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("classcharanametextmaster"               , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("emblemtextmaster"                       , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("degreetextmaster"                       , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("masterrankingseasontextmaster"          , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("battlekeywordmaster"                    , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("emotetextmaster"                        , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("storytextmaster"                        , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("itemtextmaster"                         , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("builddeckseriestextmaster"              , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("builddeckproducttextmaster"             , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("leaderskinseriestextmaster"             , ResourcesManager.AssetLoadPathType.Master, false));
      // Both build-deck files are requested together, because StartLoadBuildDeck reads the series
      // file and the card file in one call.
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("build_deck_series_master"               , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("build_deck_card_master"                 , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("card_master"                            , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("class_chara_master"                     , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("sleeve_master"                          , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("sleeve_series_master"                   , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("emblem_data"                            , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("degree_data"                            , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("country_data"                           , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("rank_data"                              , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("item_master"                            , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_common"                              , ResourcesManager.AssetLoadPathType.Master, false));
      // Here the AI files are named bare, without the "ai/" folder and with false as the last
      // argument. LoadCardData names the same files with the folder and true. Any file added to
      // one list needs its matching entry in the other.
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_creric_Middle"                  , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_witch_Middle"                   , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_royal_Middle"                   , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_dragon_Middle"                  , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_necromance_Middle"              , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_vampire_Middle"                 , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_elf_Middle"                     , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_royal_Weak"                     , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_witch_Weak"                     , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_dragon_Weak"                    , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_necromance_Weak"                , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_vampire_Weak"                   , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_elf_Weak"                       , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_creric_Weak"                    , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_royal_Strong"                   , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_witch_Strong"                   , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_dragon_Strong"                  , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_necromance_Strong"              , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_vampire_Strong"                 , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_elf_Strong"                     , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_creric_Strong"                  , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_royal_Most_Strong"              , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_witch_Most_Strong"              , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_dragon_Most_Strong"             , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_vampire_Most_Strong"            , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_elf_Most_Strong"                , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_elf_Nexus"                      , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_tutorial"                       , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_royal_cbt2"                     , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_creric_cbt2"                    , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_witch_lv4"                      , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_dragon_lv4"                     , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_necro_lv4"                      , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_elf_lv4"                        , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_vampire_lv4"                    , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_nexus_lv4"                      , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_elf_lv5"                        , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_necro_lv5"                      , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_dragon_lv5"                     , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_royal_lv5"                      , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_creric_lv5"                     , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_witch_lv5"                      , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_vampire_lv5"                    , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_deck_royal_sneak"                    , ResourcesManager.AssetLoadPathType.Master, false));
      // The common style file and the per-deck style files are requested together. LoadCardData
      // reads the common one through StartLoadAIStyleCommonParam and the others through
      // StartLoadAIStyleData.
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_style_common"                        , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_style_royal_sneak"                   , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_style_witch_lv5"                     , ResourcesManager.AssetLoadPathType.Master, false));
      // One emote file per class. LoadCardData passes the same seven names, with the "ai/" prefix,
      // to StartLoadAIEmoteData.
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_emote_royal"                        , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_emote_elf"                          , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_emote_witch"                        , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_emote_dragon"                       , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_emote_necromancer"                  , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_emote_vampire"                      , ResourcesManager.AssetLoadPathType.Master, false));
      Paths.Add(Toolbox.ResourcesManager.GetAssetTypePath("ai_emote_bishop"                       , ResourcesManager.AssetLoadPathType.Master, false));

      // Starts the first group load and names LoadCardData as the completion callback. Every
      // synchronous LoadObject call in LoadCardData relies on this group having finished.
      Toolbox.ResourcesManager.StartCoroutine_LoadAssetGroupAsync(Paths, () => LoadCardData(), true);
    }

    // マスターデータの読み込み
    void LoadCardData()
    {
      // Text
      StartLoadTutorialText(Toolbox.ResourcesManager.GetAssetTypePath("text/tutorialtextmaster"                     , ResourcesManager.AssetLoadPathType.Master, true));

      // Repeats the check from Refresh. It comes after StartLoadTutorialText on purpose:
      // StartLoadTutorial looks up TutorialDic, and reaching it before the texts are loaded would
      // fail on the first row with a text key.
      if (Data.Load.data.user_tutorial.tutorial_step != 100 || Toolbox.ResourcesManager.IsLoadTutorialData())
      {
        // The tutorial master and the story tutorial master both go into TutorialDictionary,
        // because StartLoadTutorial creates it only when it is null.
        StartLoadTutorial(Toolbox.ResourcesManager.GetAssetTypePath("tutorial/tutorial_master"                      , ResourcesManager.AssetLoadPathType.Master, true));
        StartLoadTutorialAreaSelect(Toolbox.ResourcesManager.GetAssetTypePath("tutorial/tutorial_areaselect_master"           , ResourcesManager.AssetLoadPathType.Master, true));
      }
      // Always read, so TutorialDictionary exists after every load even when the tutorial masters
      // are skipped.
      StartLoadTutorial(Toolbox.ResourcesManager.GetAssetTypePath("tutorial/story_tutorial_master"                  , ResourcesManager.AssetLoadPathType.Master, true));

      StartLoadCardNameText(Toolbox.ResourcesManager.GetAssetTypePath("text/cardnametextmaster"                     , ResourcesManager.AssetLoadPathType.Master, true));

      StartLoadTribeNameText(Toolbox.ResourcesManager.GetAssetTypePath("text/tribenametextmaster"                    , ResourcesManager.AssetLoadPathType.Master, true));
      StartLoadSkillDescText(Toolbox.ResourcesManager.GetAssetTypePath("text/skilldesctextmaster"                    , ResourcesManager.AssetLoadPathType.Master, true));
      StartLoadFlavourText(Toolbox.ResourcesManager.GetAssetTypePath("text/flavourtextmaster"                      , ResourcesManager.AssetLoadPathType.Master, true));
      StartLoadBuffText(Toolbox.ResourcesManager.GetAssetTypePath("text/bufftextmaster"                         , ResourcesManager.AssetLoadPathType.Master, true));

      StartLoadSleeveText(Toolbox.ResourcesManager.GetAssetTypePath("text/sleevenametextmaster"                   , ResourcesManager.AssetLoadPathType.Master, true));

      StartLoadSleeveSeriesText(Toolbox.ResourcesManager.GetAssetTypePath("text/sleeveseriesnametextmaster"             , ResourcesManager.AssetLoadPathType.Master, true));
      StartLoadClassCharaText(Toolbox.ResourcesManager.GetAssetTypePath("text/classcharanametextmaster"               , ResourcesManager.AssetLoadPathType.Master, true));
      StartLoadEmblemText(Toolbox.ResourcesManager.GetAssetTypePath("text/emblemtextmaster"                       , ResourcesManager.AssetLoadPathType.Master, true));
      StartLoadDegreeText(Toolbox.ResourcesManager.GetAssetTypePath("text/degreetextmaster"                       , ResourcesManager.AssetLoadPathType.Master, true));
      StartLoadMasterRankingSeazonText(Toolbox.ResourcesManager.GetAssetTypePath("text/masterrankingseasontextmaster"          , ResourcesManager.AssetLoadPathType.Master, true));
      StartLoadBattleKeyWordText(Toolbox.ResourcesManager.GetAssetTypePath("text/battlekeywordmaster"                    , ResourcesManager.AssetLoadPathType.Master, true));
      StartLoadEmoteMasterText(Toolbox.ResourcesManager.GetAssetTypePath("text/emotetextmaster"                        , ResourcesManager.AssetLoadPathType.Master, true));
      StartLoadStoryMasterText(Toolbox.ResourcesManager.GetAssetTypePath("text/storytextmaster"                        , ResourcesManager.AssetLoadPathType.Master, true));
      StartLoadItemMasterText(Toolbox.ResourcesManager.GetAssetTypePath("text/itemtextmaster"                         , ResourcesManager.AssetLoadPathType.Master, true));
      // The assignment inside the argument both stores the new dictionary in the property and
      // passes that same object to be filled.
      LoadJsonAndParse(BuildDeckSeriesTextDic = new Dictionary<string, string>(), Toolbox.ResourcesManager.GetAssetTypePath("text/builddeckseriestextmaster", ResourcesManager.AssetLoadPathType.Master, true));
      LoadJsonAndParse(BuildDeckProductTextDic = new Dictionary<string, string>(), Toolbox.ResourcesManager.GetAssetTypePath("text/builddeckproducttextmaster", ResourcesManager.AssetLoadPathType.Master, true));
      LoadJsonAndParse(LeaderSkinSeriesTextDic = new Dictionary<string, string>(), Toolbox.ResourcesManager.GetAssetTypePath("text/leaderskinseriestextmaster", ResourcesManager.AssetLoadPathType.Master, true));
      // The series file and the card file are read in one call, so the two dictionaries are
      // rebuilt together.
      StartLoadBuildDeck(Toolbox.ResourcesManager.GetAssetTypePath("deck/build_deck_series_master", ResourcesManager.AssetLoadPathType.Master, true),
                         Toolbox.ResourcesManager.GetAssetTypePath("deck/build_deck_card_master", ResourcesManager.AssetLoadPathType.Master, true));
      // Loaded from the same first group as the text masters. Card rows keep their own text keys;
      // nothing here joins them to CardNameDic.
      StartLoadCard(Toolbox.ResourcesManager.GetAssetTypePath("card/card_master"                            , ResourcesManager.AssetLoadPathType.Master, true));
      // Must run before the emote loop below, which walks ClassCharacterList to name the emote
      // files.
      StartLoadClassCharacter(Toolbox.ResourcesManager.GetAssetTypePath("chara/class_chara_master"                     , ResourcesManager.AssetLoadPathType.Master, true));

      StartLoadSleeve(Toolbox.ResourcesManager.GetAssetTypePath("sleeve/sleeve_master"                          , ResourcesManager.AssetLoadPathType.Master, true));
      StartLoadSleeveSeries(Toolbox.ResourcesManager.GetAssetTypePath("sleeve/sleeve_series_master"                   , ResourcesManager.AssetLoadPathType.Master, true));
      // StartLoadEmblem and StartLoadDegree also rebuild EmblemMgr and DegreeMgr, which then hold
      // the newly read objects.
      StartLoadEmblem(Toolbox.ResourcesManager.GetAssetTypePath("emblem/emblem_data"                            , ResourcesManager.AssetLoadPathType.Master, true));
      StartLoadDegree(Toolbox.ResourcesManager.GetAssetTypePath("degree/degree_data"                            , ResourcesManager.AssetLoadPathType.Master, true));
      StartLoadCountry(Toolbox.ResourcesManager.GetAssetTypePath("etc/country_data"                           , ResourcesManager.AssetLoadPathType.Master, true));

      StartLoadRank(Toolbox.ResourcesManager.GetAssetTypePath("rank/rank_data"                              , ResourcesManager.AssetLoadPathType.Master, true));

      StartLoadItem(Toolbox.ResourcesManager.GetAssetTypePath("item/item_master"                            , ResourcesManager.AssetLoadPathType.Master, true));

      // AIデータ読み込み
      StartLoadAICommonParam(Toolbox.ResourcesManager.GetAssetTypePath("ai/ai_common"                              , ResourcesManager.AssetLoadPathType.Master, true));
      // The common style data is read here; the per-deck style files follow in
      // StartLoadAIStyleData.
      StartLoadAIStyleCommonParam(Toolbox.ResourcesManager.GetAssetTypePath("ai/ai_style_common"                        , ResourcesManager.AssetLoadPathType.Master, true));

      // Every name here must also be in Refresh's path list (without "ai/"), or LoadObject is
      // asked for an asset that was never requested. The strings become the keys of AIDeckDic.
      StartLoadAIDeckData(new string[]
                          {
                          "ai/ai_deck_creric_Middle",
                          "ai/ai_deck_witch_Middle",
                          "ai/ai_deck_royal_Middle",
                          "ai/ai_deck_necromance_Middle",
                          "ai/ai_deck_dragon_Middle",
                          "ai/ai_deck_vampire_Middle",
                          "ai/ai_deck_elf_Middle",

                          "ai/ai_deck_royal_Strong",
                          "ai/ai_deck_witch_Strong",
                          "ai/ai_deck_dragon_Strong",
                          "ai/ai_deck_necromance_Strong",
                          "ai/ai_deck_vampire_Strong",
                          "ai/ai_deck_elf_Strong",
                          "ai/ai_deck_creric_Strong",

                          // 2015/07/03 再読み込み対象追加
                          "ai/ai_deck_royal_Weak",
                          "ai/ai_deck_witch_Weak",
                          "ai/ai_deck_dragon_Weak",
                          "ai/ai_deck_necromance_Weak",
                          "ai/ai_deck_vampire_Weak",
                          "ai/ai_deck_elf_Weak",
                          "ai/ai_deck_creric_Weak",
                          // --->>>

                          // 2015/05/07 Nexusシーン用AI追加
                          "ai/ai_deck_elf_Nexus",
                          // --->>>
                                  
                          // 2015/07/06 エレメンタルマスターズ用AI追加
                          "ai/ai_deck_royal_Most_Strong",
                          "ai/ai_deck_witch_Most_Strong",
                          "ai/ai_deck_dragon_Most_Strong",
                          "ai/ai_deck_vampire_Most_Strong",
                          "ai/ai_deck_elf_Most_Strong",
                          // --->>>

                          // 2015/08/26 チュートリアル用AI追加
                          "ai/ai_deck_tutorial",
                          // --->>>
                          // 2015/10/19 ロイヤル CBT2用AI追加
                          "ai/ai_deck_royal_cbt2",
                          // --->>>
                          // 2015/11/03 クレリック CBT2用AI追加
                          "ai/ai_deck_creric_cbt2",
                          // --->>>
                                  
                          // 2015/11/04 LV4 新AI追加・修正
                          "ai/ai_deck_elf_lv4",
                          "ai/ai_deck_witch_lv4",
                          "ai/ai_deck_vampire_lv4",
                          "ai/ai_deck_necro_lv4",
                          "ai/ai_deck_dragon_lv4",

                          "ai/ai_deck_nexus_lv4",
                          // --->>>

                          // 2015/11/24 LV5 新AI追加・修正
                          "ai/ai_deck_elf_lv5",
                          "ai/ai_deck_royal_lv5",
                          "ai/ai_deck_creric_lv5",
                          "ai/ai_deck_necro_lv5",
                          "ai/ai_deck_dragon_lv5",
                          "ai/ai_deck_vampire_lv5",
                          "ai/ai_deck_witch_lv5",
                          // --->>>

                          //Story
                          "ai/ai_deck_royal_sneak",
                          });

      //AIの方針を変更するようのデータ
      StartLoadAIStyleData(new string[]
                           {
                             //Story
                             "ai/ai_style_royal_sneak",
                             "ai/ai_style_witch_lv5"
                           });

      //AIのエモート
      StartLoadAIEmoteData(new string[]
                          {
                            "ai/ai_emote_royal",
                            "ai/ai_emote_elf",
                            "ai/ai_emote_witch",
                            "ai/ai_emote_dragon",
                            "ai/ai_emote_necromancer",
                            "ai/ai_emote_vampire",
                            "ai/ai_emote_bishop"
                          });

      //エモートテキスト
      List<string> emotionCsvDownLoadPath = new List<string>();
      // Two parallel lists are built, index for index with ClassCharacterList. Download paths go
      // to the second group load, and bare names go to StartLoadEmoteData, which pairs list[i]
      // with ClassCharacterList[i]. The order must therefore stay the same.
      List<string> emotionCsvLoadPath = new List<string>();
      for ( int i = 0 ; i < ClassCharacterList.Count ; i++ )
      {
        // A skin id of 3 gives the name "emote_chara_3". Two characters that share a skin id add
        // the same name twice; StartLoadEmoteData reads that skin's file only once.
        int id = ClassCharacterList[i].skin_id;
        string strEmoteCsv = string.Format("emote_chara_{0}", id);
        // Built with the CharaMaster path type and false, the same form used for master files in
        // Refresh. StartLoadEmoteData later resolves the name again with true to read it.
        string downLoadStr = Toolbox.ResourcesManager.GetAssetTypePath( strEmoteCsv , ResourcesManager.AssetLoadPathType.CharaMaster, false);

        emotionCsvDownLoadPath.Add(downLoadStr);
        emotionCsvLoadPath.Add(strEmoteCsv);
      }

      // The second asynchronous phase. If anything above throws, this line is never reached, so
      // isMasterDataLoaded stays false and Paths is never released.
      Toolbox.ResourcesManager.StartCoroutine_LoadAssetGroupAsync(emotionCsvDownLoadPath, () => 
                                                                  {
                                                                    // Runs after the emote group has loaded, so the
                                                                    // synchronous reads inside StartLoadEmoteData can
                                                                    // find their assets.
                                                                    StartLoadEmoteData(emotionCsvLoadPath);
                                                                    // The emote assets are released as soon as their
                                                                    // CSVs have been turned into Emotion records.
                                                                    Toolbox.ResourcesManager.RemoveAssetGroup(emotionCsvDownLoadPath);
                                                                  
                                                                    // By this point every read in LoadCardData has
                                                                    // finished synchronously, so the first group can be
                                                                    // released as well.
                                                                    Toolbox.ResourcesManager.RemoveAssetGroup(Paths);
                                                                    // Set last, after both groups are read and released.
                                                                    // A caller polling this flag sees every collection
                                                                    // filled.
                                                                    isMasterDataLoaded = true;
                                                                  }, true);
    }

    // カードマスターの読み込み
    public void StartLoadCard(string fileName)
    {
      // A new list is made on each call, so a reload replaces the cards instead of appending to
      // them.
      CardList = new List<Card>();
        TextAsset srcCardCSV = (TextAsset)Toolbox.ResourcesManager.LoadObject(fileName);
        // Each element of the result is itself an ArrayList holding one row's fields.
        ArrayList cards = Cute.Utility.ConvertCSV(srcCardCSV.ToString(), true);
        foreach (ArrayList card in cards)
        {
          // The row is copied into a string array in column order; Card's constructor reads the
          // fields from that array.
          string[] cardStr = (string[])card.ToArray(typeof(string));
          CardList.Add(new Card(cardStr));
        }
        srcCardCSV = null;
    }

    // 構築済みデッキ: the series (by id) and the card list of each product (by product id)
    public void StartLoadBuildDeck(string seriesFileName, string cardFileName)
    {
      // The series dictionary is filled first, then the cards. The two files are independent, and
      // a card row whose _id has no series is still stored.
      BuildDeckSeriesIdDic = new Dictionary<int, BuildDeckSeries>();
      TextAsset csv = (TextAsset)Toolbox.ResourcesManager.LoadObject(seriesFileName);
      foreach (ArrayList array in Cute.Utility.ConvertCSV(csv.ToString(), true))
      {
        BuildDeckSeries series = new BuildDeckSeries((string[])array.ToArray(typeof(string)));
        // Dictionary.Add throws ArgumentException on a repeated series _id, which stops the rest
        // of LoadCardData.
        BuildDeckSeriesIdDic.Add(series._id, series);
      }
      BuildDeckCardListDic = new Dictionary<int, List<BuildDeckCard>>();
      csv = (TextAsset)Toolbox.ResourcesManager.LoadObject(cardFileName);
      foreach (ArrayList array in Cute.Utility.ConvertCSV(csv.ToString(), true))
      {
        BuildDeckCard card = new BuildDeckCard((string[])array.ToArray(typeof(string)));
        // The first row with a new _id creates that id's list, and later rows append to it. For
        // example, three rows with _id 5 give BuildDeckCardListDic[5] a list of three cards in
        // file order.
        if (!BuildDeckCardListDic.ContainsKey(card._id))
        {
          BuildDeckCardListDic.Add(card._id, new List<BuildDeckCard>());
        }
        BuildDeckCardListDic[card._id].Add(card);
      }
    }

    /// <summary>
    /// チュートリアル用テキストの読み込み
    /// </summary>
    /// <param name="fileName">File name.</param>
    public void StartLoadTutorialText(string fileName)
    {
      // A fresh dictionary per call, because LoadJsonAndParse uses Add and would throw on keys
      // left over from an earlier load.
      TutorialDic = new Dictionary<string, string>();
      LoadJsonAndParse(TutorialDic, fileName);
    }

    /// <summary>
    /// カード名テキストの読み込み
    /// </summary>
    /// <param name="fileName">File name.</param>
    public void StartLoadCardNameText(string fileName)
    {
      CardNameDic = new Dictionary<string, string>();
      LoadJsonAndParse(CardNameDic, fileName);
    }

    /// <summary>
    /// バトルシーン キーワード
    /// </summary>
    /// <param name="fileName">File name.</param>
    public void StartLoadBattleKeyWordText(string fileName)
    {
      BattleKeyWordDic = new Dictionary<string, string>();
      LoadJsonAndParse(BattleKeyWordDic, fileName);
    }

    /// <summary>
    /// チャットワード
    /// </summary>
    /// <param name="fileName">File name.</param>
    public void StartLoadEmoteMasterText(string fileName)
    {
      EmoteWordDic = new Dictionary<string, string>();
      LoadJsonAndParse(EmoteWordDic, fileName);
    }

    /// <summary>
    /// ストーリーモードのテキストを読み込む
    /// </summary>
    /// <param name="fileName">File name.</param>
    public void StartLoadStoryMasterText(string fileName)
    {
      StoryWordDic = new Dictionary<string, string>();
      LoadJsonAndParse(StoryWordDic, fileName);
    }

    /// <summary>
    /// アイテム説明テキスト
    /// </summary>
    /// <param name="fileName">File name.</param>
    public void StartLoadItemMasterText(string fileName)
    {
      ItemTextDic = new Dictionary<string, string>();
      LoadJsonAndParse(ItemTextDic, fileName);
    }

    // 種族テキストの読み込み
    public void StartLoadTribeNameText(string fileName)
    {
      TribeNameDic = new Dictionary<string, string>();
      LoadJsonAndParse(TribeNameDic, fileName);
    }
    // カードスキルテキストの読み込み
    public void StartLoadSkillDescText(string fileName)
    {
      SkillDescDic = new Dictionary<string, string>();
      LoadJsonAndParse(SkillDescDic, fileName);
    }
    // フレーバーテキストの読み込み
    public void StartLoadFlavourText(string fileName)
    {
      FlavourTextDic = new Dictionary<string, string>();
      LoadJsonAndParse(FlavourTextDic, fileName);
    }
    // バフテキストの読み込み
    public void StartLoadBuffText(string fileName)
    {
      BuffTextDic = new Dictionary<string, string>();
      LoadJsonAndParse(BuffTextDic, fileName);
    }
    //スリーブテキストの読み込み
    public void StartLoadSleeveText(string fileName)
    {
      SleeveTextDic = new Dictionary<string, string>();
      LoadJsonAndParse(SleeveTextDic, fileName);
    }

    //スリーブシリーズテキストの読み込み 
    public void StartLoadSleeveSeriesText(string fileName)
    {
      SleeveSeriesTextDic = new Dictionary<string, string>();
      LoadJsonAndParse(SleeveSeriesTextDic, fileName);
    }

    //クラスキャラテキストの読み込み 
    public void StartLoadClassCharaText(string fileName)
    {
      ClassCharaTextDic = new Dictionary<string, string>();
      LoadJsonAndParse(ClassCharaTextDic, fileName);
    }

    /// <summary>
    /// 階級名テキストのロード
    /// </summary>
    /// <param name="fileName">File name.</param>
    void StartLoadEmblemText(string fileName)
    {
      // Emblem texts are loaded with key trimming on, so a key written with spaces around it in
      // the JSON is stored without them.
      EmblemTextDic = new Dictionary<string, string>();
      LoadJsonAndParse(EmblemTextDic, fileName, true);
    }

    /// <summary>
    /// 称号テキストのロード
    /// </summary>
    /// <param name="fileName">File name.</param>
    void StartLoadDegreeText(string fileName)
    {
      // Trimmed keys, as for the emblem texts.
      DegreeTextDic = new Dictionary<string, string>();
      LoadJsonAndParse(DegreeTextDic, fileName, true);
    }

    /// <summary>
    /// EPランキング期間のロード
    /// </summary>
    /// <param name="fileName">File name.</param>
    void StartLoadMasterRankingSeazonText(string fileName)
    {
      // Filled from a temporary string-keyed dictionary, because LoadJsonAndParse only fills
      // string-to-string dictionaries.
      MasterRankingSeasonTextDic = new Dictionary<int, string>();
      
       IDictionary<string,string> tempDic= new Dictionary<string,string>();
       LoadJsonAndParse(tempDic, fileName, true);

      foreach(var item in tempDic)
      { 
        // int.Parse throws FormatException on a non-numeric key. Keys "01" and "1" both parse to
        // 1, and the second Add throws ArgumentException.
        MasterRankingSeasonTextDic.Add( int.Parse(item.Key), item.Value);
      }
    }

    /// <summary>
    /// Copies one region's text pairs into dic. The JSON root must hold an object named after the
    /// asset, and that object must hold one object per region code. Only the entry equal to
    /// SystemText.RegionCode is copied. If no region key matches, dic stays empty and no error is
    /// raised.
    /// </summary>
    public void LoadJsonAndParse(IDictionary<string, string> dic, string fileName, bool isTrimKey = false)
    {
        TextAsset srcJson = (TextAsset)Toolbox.ResourcesManager.LoadObject(fileName);

        // The whole asset is parsed with LitJson before any key is looked at. Malformed JSON
        // throws here and leaves dic untouched.
        JsonData jObj = LitJson.JsonMapper.ToObject(srcJson.ToString());
        // The asset's own name is the lookup key. An asset named "cardnametextmaster" must
        // therefore have "cardnametextmaster" as its top-level key.
        JsonData jLang = jObj[srcJson.name];
        IDictionary d = jLang;
      
        // JsonData is used through its IDictionary interface so that the region keys can be
        // listed.
        foreach( string key in d.Keys )
        {
            if(key != SystemText.RegionCode)
            {
                continue;
            }
            IDictionary textKeys = jLang[key];
            foreach (string textKey in textKeys.Keys)
            {
              // Add throws ArgumentException on a key already in dic. With trimming, " 7" and "7"
              // also collide. Each value is converted with ToString.
              dic.Add(isTrimKey ? textKey.Trim() : textKey, textKeys[textKey].ToString());
            }
            // Stops after the matching region, since only one region's texts are wanted.
            break;
        }
    }

    /// <summary>
    /// チュートリアルマスターの読み込み
    /// </summary>
    /// <param name="fileName">File name.</param>
    public void StartLoadTutorial(string fileName)
    {
      // Rows are first gathered in a local list; their text keys are replaced while they are moved
      // into TutorialDictionary.
      List<Tutorial> tutList = new List<Tutorial>();     
        TextAsset objCSV     = (TextAsset)Toolbox.ResourcesManager.LoadObject(fileName);
        ArrayList preLoadCSV = Cute.Utility.ConvertCSV(objCSV.ToString(), true);
        foreach (ArrayList csv in preLoadCSV)
        {
          string[] infStr = (string[])csv.ToArray(typeof(string));
          tutList.Add(new Tutorial(infStr));
        }
        // ロードされたリストの情報をマスターにセットし、ディクショナリへ格納する
        if (TutorialDictionary == null)
        {
            // Created only when null. This lets the tutorial master and the story tutorial master
            // add into one dictionary, and lets a later Refresh add to what an earlier one loaded.
            TutorialDictionary = new Dictionary<int, List<Tutorial>>();
          }

        // Every row with a given tutorial_id is appended to that id's list in file order.
        for ( int i = 0 ; i < tutList.Count ; i++ )
        {
          int tutorialId = tutList[i].tutorial_id;
          if ( !TutorialDictionary.ContainsKey(tutorialId) )
            {
                TutorialDictionary.Add( tutorialId  , new List<Tutorial>() );
            }

          // Each non-empty text field holds a key into TutorialDic and is overwritten with the
          // looked-up text. A key that is missing from TutorialDic throws KeyNotFoundException.
          // Empty or null fields are left as they are.
          if(!string.IsNullOrEmpty(tutList[i].popup_title))
          {
            tutList[i].popup_title = TutorialDic [tutList [i].popup_title];
          }
          if(!string.IsNullOrEmpty(tutList[i].text1))
          {
            tutList[i].text1 =       TutorialDic [tutList [i].text1 ];
          }
          if(!string.IsNullOrEmpty(tutList[i].text2))
          {
            tutList[i].text2 =       TutorialDic [tutList [i].text2 ];
          }
          if(!string.IsNullOrEmpty(tutList[i].text3))
          {
            tutList[i].text3 =       TutorialDic [tutList [i].text3 ];
          }
          // The row is stored only after all four fields have been resolved.
          TutorialDictionary [tutorialId].Add (tutList [i]);
        }
        objCSV = null;
    }

    /// <summary>
    /// チュートリアルエリア選択演出用マスターの読み込み
    /// </summary>
    /// <param name="fileName">File name.</param>
    public void StartLoadTutorialAreaSelect(string fileName)
    {
        TextAsset objCSV = (TextAsset)Toolbox.ResourcesManager.LoadObject(fileName);
        ArrayList preLoadCSV = Cute.Utility.ConvertCSV(objCSV.ToString(), true);

        // Created only when null, so each call appends to the rows already in the list.
        if (TutorialAreaSelectList == null)
        {
          TutorialAreaSelectList = new List<TutorialAreaSelect>();
        }

        foreach (ArrayList csv in preLoadCSV)
        {
          string[] infStr = (string[])csv.ToArray(typeof(string));
          TutorialAreaSelectList.Add(new TutorialAreaSelect(infStr));
        }
        objCSV = null;
    }

    // クラスキャラマスターの読み込み
    public void StartLoadClassCharacter(string fileName)
    {
      // Rebuilt from scratch. The emote loop in LoadCardData and StartLoadEmoteData index this
      // list, so their order follows this file's row order.
      ClassCharacterList = new List<ClassCharacter>();
        TextAsset csv = (TextAsset)Toolbox.ResourcesManager.LoadObject(fileName);
        ArrayList arrayL = Cute.Utility.ConvertCSV(csv.ToString(), true);
        foreach (ArrayList array in arrayL)
        {
          string[] str = (string[])array.ToArray(typeof(string));
          ClassCharacterList.Add(new ClassCharacter(str));
        }
        csv = null;
    }

    // スリーブマスターの読み込み
    public void StartLoadSleeve(string fileName)
    {
      SleeveList = new List<Sleeve>();
        TextAsset csv = (TextAsset)Toolbox.ResourcesManager.LoadObject(fileName);
        ArrayList arrayL = Cute.Utility.ConvertCSV(csv.ToString(), true);
        foreach (ArrayList array in arrayL)
        {
          string[] str = (string[])array.ToArray(typeof(string));
          SleeveList.Add(new Sleeve(str));
        }
        csv = null;

        // Sized to the list up front. A repeated sleeve_id makes Add throw, after SleeveList has
        // already been replaced.
        SleeveIdDic = new Dictionary<int, Sleeve>(SleeveList.Count);
        for(int i = 0; i < SleeveList.Count; i++)
        {
        	  SleeveIdDic.Add(SleeveList[i].sleeve_id, SleeveList[i]);
        }
    }

    // スリーブシリーズマスターの読み込み
    public void StartLoadSleeveSeries(string fileName)
    {
      SleeveSeriesList = new List<SleeveSeries>();
        TextAsset csv = (TextAsset)Toolbox.ResourcesManager.LoadObject(fileName);
        ArrayList arrayL = Cute.Utility.ConvertCSV(csv.ToString(), true);
        foreach (ArrayList array in arrayL)
        {
          string[] str = (string[])array.ToArray(typeof(string));
          SleeveSeriesList.Add(new SleeveSeries(str));
        }
        csv = null;

        // Same indexing as for sleeves, keyed by the series id. A duplicate id throws.
        SleeveSeriesIdDic = new Dictionary<int, SleeveSeries>(SleeveSeriesList.Count);
        for(int i = 0; i < SleeveSeriesList.Count; i++)
        {
        	    SleeveSeriesIdDic.Add(SleeveSeriesList[i].id, SleeveSeriesList[i]);
        }
    }

    // 階級マスターの読み込み
    public void StartLoadEmblem(string fileName)
    {
      EmblemList = new List<Emblem>();
        TextAsset csv = (TextAsset)Toolbox.ResourcesManager.LoadObject(fileName);
        ArrayList arrayL = Cute.Utility.ConvertCSV(csv.ToString(), true);
        foreach (ArrayList array in arrayL)
        {
          string[] str = (string[])array.ToArray(typeof(string));
          EmblemList.Add(new Emblem(str));
        }
        csv = null;
        // A new manager is created and each emblem is passed to its Add in list order.
        EmblemMgr = new EmblemMgr();
        EmblemList.ForEach(EmblemMgr.Add);
    }
    // 称号マスターの読み込み
    public void StartLoadDegree(string fileName)
    {
      DegreeList = new List<Degree>();
          TextAsset csv = (TextAsset)Toolbox.ResourcesManager.LoadObject(fileName);
          ArrayList arrayL = Cute.Utility.ConvertCSV(csv.ToString(), true);
          foreach (ArrayList array in arrayL)
          {
            string[] str = (string[])array.ToArray(typeof(string));
            DegreeList.Add(new Degree(str));
          }
          csv = null;
          // Same pattern as the emblems: a new DegreeMgr fed every degree in list order.
          DegreeMgr = new DegreeMgr();
          DegreeList.ForEach(DegreeMgr.Add);
    }

    // 国マスターの読み込み
    public void StartLoadCountry(string fileName)
    {
      CountryList = new List<Country>();
          TextAsset csv = (TextAsset)Toolbox.ResourcesManager.LoadObject(fileName);
          ArrayList arrayL = Cute.Utility.ConvertCSV(csv.ToString(), true);
          foreach (ArrayList array in arrayL)
          {
            CountryList.Add(new Country((string[])array.ToArray(typeof(string))));
          }
          csv = null;
    }

    // エモート
    public void StartLoadEmote(string fileName)
    {
      // Fills EmoteList from one CSV, replacing any earlier list.
      EmoteList = new List<Emote>();
          TextAsset csv = (TextAsset)Toolbox.ResourcesManager.LoadObject(fileName);
          ArrayList arrayL = Cute.Utility.ConvertCSV(csv.ToString(), true);
          foreach (ArrayList array in arrayL)
          {
            string[] str = (string[])array.ToArray(typeof(string));
            EmoteList.Add(new Emote(str));
          }
          csv = null;
    }

    /// <summary>
    /// Expects list to line up with ClassCharacterList, index for index, as built in LoadCardData.
    /// A shorter list would throw on list[i].
    /// </summary>
    public void StartLoadEmoteData(List<string> list)
    {
      // Rebuilt on each call, so skins left out of the current character list do not carry over.
      _emotionDic = new Dictionary<int, Dictionary<ClassCharaPrm.EmotionType, Emotion>>();
      for(int i = 0 ; i < ClassCharacterList.Count ; i++ )
      {
        int id = ClassCharacterList[i].skin_id;

        // A skin id already read is skipped, so characters that share a skin read its file once.
        if( _emotionDic.ContainsKey(id) == false )
        {
        string assetFilename = Toolbox.ResourcesManager.GetAssetTypePath(list[i], ResourcesManager.AssetLoadPathType.CharaMaster, false);

        // The name is resolved with true, the form used for reading, while the download in
        // LoadCardData used false.
        TextAsset asset      = (TextAsset)Toolbox.ResourcesManager.LoadObject(Toolbox.ResourcesManager.GetAssetTypePath(list[i], ResourcesManager.AssetLoadPathType.CharaMaster, true));
        // A missing asset is skipped, and that skin gets no entry in _emotionDic.
        if (asset != null)
        {
          	  ArrayList arrayL = Cute.Utility.ConvertCSV(asset.ToString(), true);
          	  Dictionary<ClassCharaPrm.EmotionType, Emotion> emotionDic = new Dictionary<ClassCharaPrm.EmotionType, Emotion>();
              foreach (ArrayList array in arrayL)
              {
                string[] str = (string[])array.ToArray(typeof(string));
                  Emotion emotionData = new Emotion(str);
                  //複数行同じデータが存在するので、１つ目のデータのみ取得する
                  ClassCharaPrm.EmotionType enumEmotion = (ClassCharaPrm.EmotionType)emotionData.emotion_id;
                  // The first row for each emotion type wins. For example, two rows with
                  // emotion_id 2 keep only the first.
                  if(!emotionDic.ContainsKey(enumEmotion))
                  {
                    emotionDic.Add(enumEmotion,emotionData);
                  }
              }
            // Added only after the whole file is read, so a skin never maps to a partly filled
            // dictionary.
            _emotionDic.Add(id,emotionDic);
              asset = null;
          }
        }
      }
    }

    // アイテムマスターの読み込み
    public void StartLoadItem(string fileName)
    {
      // One Item per CSV row, rebuilt on each call.
      ItemList = new List<Item>();
          TextAsset csv = (TextAsset)Toolbox.ResourcesManager.LoadObject(fileName);
          ArrayList arrayL = Cute.Utility.ConvertCSV(csv.ToString(), true);
          foreach (ArrayList array in arrayL)
          {
            string[] str = (string[])array.ToArray(typeof(string));
            ItemList.Add(new Item(str));
          }
          csv = null;
    }

    /// <summary>
    /// RankPointのマスターデータを読み込む
    /// </summary>
    /// <param name="fileName">File name.</param>
    public void StartLoadRank(string fileName)
    {
      // One Rank per CSV row in file order; no lookup table is built.
      RankList = new List<Rank>();
          TextAsset csv = (TextAsset)Toolbox.ResourcesManager.LoadObject(fileName);
          ArrayList arrayL = Cute.Utility.ConvertCSV(csv.ToString(), true);
          foreach (ArrayList array in arrayL)
          {
            string[] str = (string[])array.ToArray(typeof(string));
            RankList.Add(new Rank(str));
          }
          csv = null;
    }
    /// <summary>
    /// AIの共通データを読み込む
    /// </summary>
    public void StartLoadAICommonParam(string fileName)
    {
      // Common AI card data shared across decks, as opposed to the per-deck data in AIDeckDic.
      AICommonDataList = new List<AICardDataAsset>();
          TextAsset csv = (TextAsset)Toolbox.ResourcesManager.LoadObject(fileName);
          ArrayList arrayL = Cute.Utility.ConvertCSV(csv.ToString(), true);
          foreach (ArrayList array in arrayL)
          {
            string[] str = (string[])array.ToArray(typeof(string));
            AICommonDataList.Add(new AICardDataAsset(str));
          }
          csv = null;
    }

    // デッキの種族ごとの情報
    public void StartLoadAIDeckData(string[] fileList)
    {
      // Rebuilt on each call. Each name in fileList becomes one key, and the same name twice makes
      // Add throw.
      AIDeckDic = new Dictionary<string, List<AICardDataAsset>>();

      foreach (string filename in fileList)
      {
        // Resolved with true, the reading form; Refresh requested the bare name with false.
        string downLoadStr = Toolbox.ResourcesManager.GetAssetTypePath(filename, ResourcesManager.AssetLoadPathType.Master, true);
        
        List<AICardDataAsset> list = new List<AICardDataAsset>();
          TextAsset csv = (TextAsset)Toolbox.ResourcesManager.LoadObject(downLoadStr);
          ArrayList arrayL = Cute.Utility.ConvertCSV(csv.ToString(), true);

          // Each file's rows go into their own list, which is then stored under the unresolved
          // name.
          foreach (ArrayList array in arrayL)
          {
            string[] str = (string[])array.ToArray(typeof(string));
            list.Add(new AICardDataAsset(str));
          }
          // □ AI-DeckDataを取得
          AIDeckDic.Add(filename, list);

          csv = null;
      }
    }

    /// <summary>
    /// AIの方針を決めるときの補正値共通データを読み込む
    /// </summary>
    /// <param name="fileName">File name.</param>
    public void StartLoadAIStyleCommonParam(string fileName)
    {
      // Read separately from the per-deck style files; it holds the shared values.
      AIStyleCommonDataList = new List<AIPolicyDataAsset>();
          TextAsset csv = (TextAsset)Toolbox.ResourcesManager.LoadObject(fileName);
          ArrayList arrayL = Cute.Utility.ConvertCSV(csv.ToString(), true);

          foreach (ArrayList array in arrayL)
          {
            string[] str = (string[])array.ToArray(typeof(string));
            AIStyleCommonDataList.Add(new AIPolicyDataAsset(str));
          }
          csv = null;
        }

        /// <summary>
        /// AIの方針を決めるときの補正値個別データを読み込む
        /// </summary>
        public void StartLoadAIStyleData(string[] fileList)
        {
      // Same pattern as StartLoadAIDeckData: one list per file, keyed by the name as passed.
      AIStyleDic = new Dictionary<string, List<AIPolicyDataAsset>>();

      foreach (string filename in fileList)
      {
         string downLoadStr = Toolbox.ResourcesManager.GetAssetTypePath(filename, ResourcesManager.AssetLoadPathType.Master, true);
        
          List<AIPolicyDataAsset> list = new List<AIPolicyDataAsset>();
            TextAsset csv = (TextAsset)Toolbox.ResourcesManager.LoadObject(downLoadStr);
            ArrayList arrayL = Cute.Utility.ConvertCSV(csv.ToString(), true);
            foreach (ArrayList array in arrayL)
            {
              string[] str = (string[])array.ToArray(typeof(string));
              list.Add(new AIPolicyDataAsset(str));
            }

            // A repeated file name throws ArgumentException here.
            AIStyleDic.Add(filename, list);
            csv = null;
        }
    }

    // エモートの情報
    public void StartLoadAIEmoteData(string[] fileList)
    {
      // Rebuilt on each call, one list per emote file.
      AIEmoteDic = new Dictionary<string, List<AIEmoteDataAsset>>();
      foreach (string filename in fileList)
      {
         string downLoadStr = Toolbox.ResourcesManager.GetAssetTypePath(filename, ResourcesManager.AssetLoadPathType.Master, true);
        List<AIEmoteDataAsset> list = new List<AIEmoteDataAsset>();
            TextAsset csv = (TextAsset)Toolbox.ResourcesManager.LoadObject(downLoadStr);
            ArrayList arrayL = Cute.Utility.ConvertCSV(csv.ToString(), true);
            foreach (ArrayList array in arrayL)
            {
              string[] str = (string[])array.ToArray(typeof(string));
              list.Add(new AIEmoteDataAsset(str));
            }
            csv = null;
        // Keyed by the name as passed, for example "ai/ai_emote_royal".
        AIEmoteDic.Add(filename, list);
        }
    }

    /// <summary>
    /// 階級を探す
    /// </summary>
    /// <param name="emblemId">The emblem identifier.</param>
    public Emblem FindEmblem(int emblemId)
    {
      // A linear scan that returns the first emblem with a matching id. EmblemList must already be
      // loaded, because foreach over a null list throws.
      foreach (Emblem emblem in EmblemList)
      {
        if (emblem.emblem_id == emblemId)
          return emblem;
      }
      // An unknown id returns null; AcquiredEmblem and UnsetEmblemNew check for it.
      return null;
    }

    /// <summary>
    /// 称号を探す
    /// </summary>
    /// <param name="degreeId">The degree identifier.</param>
    public Degree FindDegree(int degreeId)
    {
      // A linear scan like FindEmblem, returning the first degree whose degree_id matches;
      // DegreeList must already be loaded.
      foreach (Degree degree in DegreeList)
      {
        if (degree.degree_id == degreeId)
          return degree;
      }
      return null;
    }

    /// <summary>
    /// 獲得する
    /// </summary>
    /// <param name="emblemId">The emblem identifier.</param>
    public void AcquiredEmblem(int emblemId)
    {
      // An unknown id is ignored without error.
      Emblem emblem = FindEmblem(emblemId);
      if (emblem != null)
      {
        emblem.Acquired();
      }
    }

    /// <summary>
    /// 獲得する
    /// </summary>
    /// <param name="degreeId">The degree identifier.</param>
    public void AcquiredDegree(int degreeId)
    {
      // An unknown degree id is ignored, as for emblems.
      Degree degree = FindDegree(degreeId);
      if (degree != null)
      {
        degree.Acquired();
      }
    }

    /// <summary>
    /// Newフラグを取る
    /// </summary>
    /// <param name="emblemId">The emblem identifier.</param>
    public void UnsetEmblemNew(int emblemId)
    {
      // Clears the new flag on the object held in EmblemList. It is not cloned, so the change
      // shows wherever that emblem is referenced.
      Emblem emblem = FindEmblem(emblemId);
      if (emblem != null)
      {
        emblem.UnsetNew();
      }
    }

    /// <summary>
    /// Newフラグを取る
    /// </summary>
    /// <param name="degreeId">The degree identifier.</param>
    public void UnsetDegreeNew(int degreeId)
    {
      // Same lookup-then-act pattern as UnsetEmblemNew; an unknown id does nothing.
      Degree degree = FindDegree(degreeId);
      if (degree != null)
      {
        degree.UnsetNew();
      }
    }
  }
}
