/*
 * Pools visual effect instances. JSON rows give each effect type, prefab path, optional sound cue
 * and copy count, and the manager instantiates that many copies under a shared container; when
 * asked to play a type, it hands out a free copy of it. InitTouchEffect must run first, since it
 * creates the container that InitCommonEffect parents into and, through Init, marks it to survive
 * scene loads. InitCommonEffect loads prefabs asynchronously and passes the first copies to
 * SetUIParticleShader to load their materials and 3D assets; only then does it clone the remaining
 * copies and raise its ready flags. Update returns finished copies to the pool, and the player and
 * enemy battle dictionaries are reset separately.
 */
#define USE_DBGSYS
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Wizard.GameData;
using Wizard.Common;
using static Wizard.ToolboxGame;
using Cute;

public class EffectMgr {
    /// <summary>
    /// Player and enemy readiness flags. Each is raised at the end of InitBattleEffect or
    /// InitEnemyBattleEffect, which reset the matching dictionaries in one synchronous call, so
    /// callers only see them false before the first such call.
    /// </summary>
    public bool isPlayerBattleEffectReady = false;
    public bool isEnemyBattleEffectReady = false;

    /// <summary>
    /// Parent of every pooled instance. It is created by InitTouchEffect and kept across scene
    /// loads by Init, so InitCommonEffect must not run before it exists.
    /// </summary>
    private GameObject m_EffectContainer;	//エフェクトコンテナ

    /// <summary>
    /// Created once on demand by SetupEffectContainer and returned by GetBattleEffectContainer; it
    /// stays null until then.
    /// </summary>
    private GameObject m_BattleEffectContainer = null;//バトルエフェクトコンテナ

    /// <summary>
    /// Pool scanned linearly by every Start, Stop and Fade method. It holds one Effect per
    /// instantiated copy, so a type with NUM 3 adds three entries that differ only in their on
    /// state.
    /// </summary>
    public IList<Effect> m_Effect;
    /// <summary>
    /// Collects the GameObjects made by InitCommonEffect calls with isbattle set, first copies and
    /// clones alike.
    /// </summary>
    public System.Collections.Generic.IList<GameObject> BattleFieldEffectList = new System.Collections.Generic.List<GameObject>();
    /// <summary>
    /// Player and enemy dictionaries are created in the constructor and emptied by InitBattleEffect
    /// and InitEnemyBattleEffect; GetEffectBattle and GetEnemyEffectBattle read the non-field pair.
    /// </summary>
    public IDictionary<string, EffectBattle> m_BattleEffect;//シーンレスのバトルエフェクト
    public IDictionary<string, EffectBattle> m_EnemyBattleEffect;//シーンレスのバトルエフェクト
    public IDictionary<string, EffectBattle> m_FieldBattleEffect;//シーンレスのフィールドエフェクト
    public IDictionary<string, EffectBattle> m_EnemyFieldBattleEffect;//シーンレスのフィールドエフェクト

    /// <summary>
    /// Raised by Init and by each SetUIParticleShader once its 2D materials are applied. No method
    /// in this class lowers it.
    /// </summary>
    public bool isPreInEffectReady = false;
    /// <summary>
    /// isFieldEffectReady is lowered at the start of a battle InitCommonEffect and raised once all
    /// its clones exist; isBattleUIEffectReady does the same for calls with isBattleEffect set.
    /// </summary>
    public bool isFieldEffectReady = false;
    public bool isBattleUIEffectReady = false;

    /// <summary>
    /// Effects made by the latest non-battle InitCommonEffect call, first copies and clones alike,
    /// so that DisposeLatestMadeEffects can tear them down. It stays null until such a call
    /// happens.
    /// </summary>
    public List<Effect> m_LatestEffectObjList {private set; get;}

    /// <summary>
    /// ToStrType matches JSON TYPE strings against these names exactly. Renaming a member therefore
    /// breaks any data row that still uses the old name, and that row then falls back to NONE.
    /// </summary>
    public enum EffectType {	//エフェクトタイプ
        NONE,               //
        CMN_INPUT_TOUCH_1,  //タッチ03
        CMN_INPUT_TOUCH_2,  //タッチ04
        CMN_INPUT_DRAG_1,   //ドラッグ01
        CMN_CARD_MOVE_1,    //カードの移動01
        CMN_CARD_DRAW_2,    //ドロー時02
        CMN_CARD_DRAW_4,    //ドロー時04
        CMN_CARD_DRAW_5,    //ドロー時05
        CMN_CARD_DRAW_6,    //ドロー時06
        CMN_CARD_RETURN_1,  //カードの元に戻る場合01
        CMN_CARD_SET_1,     //カードをセットした時00
        CMN_CARD_SET_2,     //カードをセットした時02
        CMN_CARD_SET_3,     //カードをセットした時03
        CMN_CARD_SET_4,     //カードをセットした時04
        CMN_CARD_RARE_1,    //レアカード
        CMN_CARD_ATTACK_1,  //攻撃時01
        CMN_CARD_LANDING_1, //着地時01
        CMN_CARD_TARGET_1,  //対象エリアの出現01
        CMN_CARD_TARGET_2,  //対象エリアの出現02
        CMN_CARD_TARGET_3,  //対象エリアの出現03
        CMN_CARD_SELECT_3,  //対象決定03
        CMN_CARD_DAMAGE_1,  //ダメージを受けた時01
        CMN_CARD_DAMAGE_2,  //ダメージを受けた時02
        CMN_CARD_DAMAGE_3,  //ダメージを受けた時03
        CMN_CARD_EVO_4,     //進化時04
        CMN_CLASS_APPEAR_1, //クラスカード出現01
        CMN_CLASS_DESTROY_1,//クラスカード破壊01
        CMN_CLASS_DECKOUT_1,//ＣＬＡＳＳＡＳＳＩＳＴ出現
        CMN_UI_COST_1,      //コストが上がった時01
        CMN_UI_COST_2,      //コストが上がった時02
        CMN_UI_COST_3,      //コストが上がった時03
        CMN_UI_COST_4,      //コストが上がった時04
        CMN_UI_EP_2,        //EPゲージが増える場合02
        CMN_UI_EP_3,        //EPゲージが増える場合03
        CMN_UI_EP_4,        //EPゲージが増える場合04
        CMN_UI_TURN_1,      //ターン開始（1秒未満）
        CMN_UI_TURN_4,      //ターン開始04
        CMN_UI_TURN_5,      //ターン開始05
        CMN_UI_TURN_6,      //ターン開始06
        CMN_UI_YOURTURN_3,  //YOURTURN 発動03
        CMN_START_VS_1,     //バトル開始VS表示01
        CMN_START_CARD_1,   //バトル開始カード演出01

        CMN_FRAME_BTN_1,    //枠出現02
        CMN_FRAME_BTN_2,    //枠出現01

        CMN_RESULT_TITLE_1, //リザルト　タイトル01
        CMN_RESULT_TITLE_2, //リザルト　タイトル02
        CMN_RESULT_TITLE_3, //リザルト　タイトル03
        CMN_RESULT_LVUP_1,  //リザルト　LVUP01
        CMN_RESULT_RANKUP_1,//リザルト　RANKUP01
        CMN_RESULT_RANKDOWN_1, //リザルト　RANKDOWN01
        CMN_RESULT_TIERUP_1,//リザルト　TIERUP01
        CMN_RESULT_MATCH_1, //リザルト　MATCH導入01
        CMN_RESULT_FAILED_1,//リザルト　FAILED01
        CMN_RESULT_ORB_1,   //リザルト　オーブ増加01
        CMN_RESULT_ORB_2,   //リザルト　オーブ増加02
        CMN_RESULT_GAUGE_1, //リザルト　バトルポイント01
        CMN_RESULT_GAUGE_2, //リザルト　バトルポイント02
        CMN_RESULT_BACK_1,  //リザルト　カメラ01
        CMN_RESULT_BACK_2,  //リザルト　カメラ02
        CMN_RESULT_BACK_3,  //リザルト　カメラ03

        CMN_FIELD_SET_1,    //フィールド配置
        CMN_FIELD_SET_2, 
        CMN_FIELD_SET_3,    //フィールド配置被呪
        CMN_FIELD_SET_4,     //法呪　処理
        CMN_FIELD_SET_5, 
        CMN_FIELD_SET_6,          // 地面を溶かす
        CMN_FIELD_SET_7,          // 切れ目が600％
        CMN_FIELD_SET_8, 
        CMN_FIELD_SET_9,          // カード決定のキャンセル
        CMN_FIELD_TAP_1_1,  //戦闘テロップ01
        CMN_FIELD_TAP_1_2,  //戦闘テロップ02
        CMN_FIELD_TAP_2_1,  //通常攻撃演出01
        CMN_FIELD_TAP_3_1,  //スペル発動
        CMN_FIELD_TAP_3_2,  //スペル発動
        CMN_FIELD_TAP_4_1,  //詠唱テロップ
        CMN_FIELD_TAP_4_2,  //詠唱テロップ
        CMN_FIELD_TAP_5_1,  //ヒット演出

        CMN_FIELD_TAP_6_1,  //一撃必殺
        CMN_FIELD_TAP_6_2,  //一撃必殺攻撃
        CMN_FIELD_TAP_7_1,  //スペル効果
        CMN_FIELD_TAP_8_1,  //フェーズ進行

        CMN_FIELD_TAP_9_1,  //フラッグ公開

        CMN_MYPAGE_EVO_1,		//開始演出

        //ガチャ演出
        CMN_GACHA_CURSOR_1,    //カーソルとカードの動き
        CMN_GACHA_OPEN_2,     //ゲーム画面のみ：陣営の影のみ時
        CMN_GACHA_OPEN_3,     //ゲーム画面：陣営の影が出てキャラ登場
        CMN_GACHA_OPEN_4,     //リミテッド：リミテッドの影が出てキャラ登場

        CMN_TUTORIAL_DRAG_1,    //対象1、対象2
        CMN_TUTORIAL_DRAG_2,    //対象3、対象4
        CMN_TUTORIAL_TAP_1,
        CMN_TUTORIAL_TAP_2,
        CMN_TUTORIAL_NICE_1, //Nice01

        CMN_CRAFT_CARD_1,       //固定演出pos y　-
        CMN_CRAFT_CARD_2,       //固定演出pos y　+
        CMN_CRAFT_ICON_1,       //カードの演出
        CMN_CRAFT_TRACK_1,      //タイムトラック01（泡）
        CMN_CRAFT_SPLASH_1,     //スプラッシュ01
        CMN_CRAFT_SPLASH_2,     //スプラッシュ02
        CMN_CRAFT_SPLASH_3,     //スプラッシュ03
        CMN_CRAFT_SPLASH_4,     //スプラッシュ04
        CMN_ENDING_IN_1,        //エンディングイントロ１シーン目
        CMN_ENDING_LOGO_1,      //エンディングミッシング・エンジン
        CMN_ENDING_LOGO_2,      //エンディングWIZ
        CMN_ENDING_TEXT_1,      //エンディングテキスト背景

        CMN_PROLOGUE_NAME_1,    //プロローグ追加テロップ

        //公開プロローグ
        CMN_ARENA_ARCANE_1,    //カードをなげる
        CMN_ARENA_ARCANE_2,    //残像
        CMN_ARENA_CARD_1,      //山札のアニメ
        CMN_ARENA_CARD_2,      //山札のアニメ
        CMN_ARENA_DECIDE_1,    //カード決定演出
        CMN_ARENA_DECIDE_2,    //カード決定選択演出
        CMN_ARENA_DECIDE_3,    //decided card, on the place it left
        CMN_ARENA_DECK_1,      //cards reaching the deck info
        CMN_ARENA_CLASS_1,     //class chosen in the 2Pick class select
        CMN_ARENA_CLASS_2,     //class decided in the 2Pick class select
        CMN_MAP_CHAPTER_1,     //章情報

        CMN_MAP_MAPICON_CLEARED,    // クリアしたマップアイコン
        CMN_MAP_MAPICON_NOTCLEARED, // クリアしていないマップアイコン
        CMN_MAP_PLAYERICON,         // プレイヤーアイコン

        CMN_EMBLEM_GET_1,           // エンブレム獲得時
        // 状態表示
        STT_ACT_PLAY_1,  //行動をした
        STT_ACT_GUARD_1,  //防御をした
        STT_ACT_FLAG_1, //防御時発動状態異常した

        STT_LOOP_GUARD_1,  //防御表示
        STT_LOOP_UP_1,  //上昇表示
        STT_LOOP_DOWN_1,  //減少表示
        STT_LOOP_SNEAK_1,  //神隠れ表示
        STT_LOOP_REDUCTION_1,  //封印表示
        STT_LOOP_INVINCIBLE_1,  //無敵表示
        STT_LOOP_INVINCIBLE_2,  //invincible mark on the leader
        STT_LOOP_HOLD_3,  //結界表示
        STT_LOOP_BUFFER_1, //守護表示
        STT_LOOP_SPELLCHARGE_1,//詠唱表示
        STT_LOOP_UNATTACKED_1,//攻撃不可
        STT_LOOP_UNSELECTED_1,//対象不可
        STT_LOOP_SKILL_INVINCIBLE_1, // skill shield mark
        STT_ACT_REFLECTION_1, // reflection starts
        STT_LOOP_REFLECTION_1, // reflection mark
        MAX
    };

    /// <summary>
    /// Parsed from upper-case names by ToStrMoveType; any string not listed there gives NONE.
    /// </summary>
    public enum MoveType {
        NONE,
        LINEAR,         //直進
        LINEAR_REF,     //直進（相対）
        LINEAR_LOOK,    //相手を追跡しながら進む演出
        REVERSE,        //直進の反対
        REVERSE_CLASS,  //クラスはエフェクトが反対に動く
        SKIP,           //早送り
        DIRECT,         //直打ち
        DIRECT_LOOK,    //移動中も相手方向を向く
        LOOK,           //相手の方をみる
        PARABOLA,       //放物線を描いて行く
        HOMING,         //相手を追跡して行く
        ARC,            //相手に向かって弧を描いて行く
        CENTER,         //現在位置から移動先まで中央に出して移動する
        CENTER_SELF,    //自分の中央から中央に現れる
        CENTER_SELF_REF,//自分の中央から中央に現れる（相対座標）
        CENTER_TARGET,  //相手の中央から中央に現れる
        CENTER_TARGET_REF,//相手の中央から中央に現れる（相対座標）
    };

    /// <summary>
    /// Parsed by ToStrEngineType from the same upper-case names; unknown strings give NONE.
    /// </summary>
    public enum EngineType {
        NONE,
        SHURIKEN,       //パーティクル使用形式
        MELVEFEN,        //アニメーション使用形式
        SOLID,          //スタティック形式
    };

    //ターゲットエリアタイプ
    public enum TargetType {
        /// <summary>
        /// Unlike the other parsers, ToStrTargetType maps lower-case strings onto these, so
        /// "SINGLE" in upper case would give NONE.
        /// </summary>
        NONE,           //全て自動
        NONE_WAIT,      //エフェクトまち
        SINGLE,         //単体
        AREA_SELF,      //周囲（自分を中心に3触媒）
        AREA_OPPONENT,  //隣接（相手を中心に3x3）
        AREA_ALL,       //全体（3x3）
    };

    /// <summary>
    /// Creates the pool and all four battle dictionaries but no containers; those come later from
    /// InitTouchEffect and SetupEffectContainer.
    /// </summary>
    public EffectMgr() {
        m_EffectContainer = null;
        m_BattleEffectContainer = null;

        m_Effect = new List<Effect>();

        m_BattleEffect = new Dictionary<string, EffectBattle>();
        m_EnemyBattleEffect = new Dictionary<string, EffectBattle>();
        m_FieldBattleEffect = new Dictionary<string, EffectBattle>();
        m_EnemyFieldBattleEffect = new Dictionary<string, EffectBattle>();
    }

    public GameObject EffectContainer { get { return m_EffectContainer; } }

    ~EffectMgr() {
    }

    /// <summary>
    /// Builds the container and fills the pool synchronously from the TouchEffectData rows, NUM
    /// copies per row, then calls Init. Each copy has its shaders re-resolved and is left inactive
    /// before it is parented. A row whose prefab fails to load adds nothing.
    /// </summary>
    public void InitTouchEffect() {
        #region
        // The loop below reads the rows through JsonMgr.DList, so it depends on this call having
        // just run.
        JsonMgr.GetJSON(@"Json/TouchEffectData");
        int num = 0;
        EffectType type = EffectType.NONE;

        //コントローラを準備
        GameMgr.PrefabMgrIns().Load("Prefab/Container/_EffectContainer");
        // The container prefab is loaded, instantiated and then unloaded; the instance stays under
        // the UI loading root.
        m_EffectContainer = UnityEngine.Object.Instantiate(GameMgr.PrefabMgrIns().Get("Prefab/Container/_EffectContainer")) as GameObject;
        m_EffectContainer.transform.parent = Wizard.ToolboxGame.UIManager.UIRootLoadingTransform;
        GameMgr.PrefabMgrIns().UnLoad("Prefab/Container/_EffectContainer");

        foreach(IDictionary ite in JsonMgr.DList) {
            type = ToStrType(ite["TYPE"].ToString());
            string path = ite["PATH"].ToString();
            num = int.Parse(ite["NUM"].ToString());

            //プレファブをロードする
            GameMgr.GetIns().GetPrefabMgrIns().Load(path);
            GameObject obj = GameMgr.GetIns().GetPrefabMgrIns().Get(path);
            // NUM copies per row: for example, NUM 2 makes two pooled instances of that type. A
            // null prefab makes the check below skip every one of them.
            for(int i = 0; i < num; i++) {
                if(obj != null) {
                    GameObject trans = UnityEngine.Object.Instantiate(obj) as GameObject;
                    SetParticleShader(trans);
                    trans.SetActive(false);
                    trans.transform.parent = m_EffectContainer.transform;

                    // Init is reached through the last pool index, which is the component just
                    // added.
                    m_Effect.Add(trans.AddComponent<Effect>());
                    m_Effect[m_Effect.Count - 1].Init(type, trans != null, string.Empty);   //初期化呼び出し
                }
            }
        }
        #endregion

        // Init must follow, as it marks the container to survive scene loads.
        Init();
    }

    /// <summary>
    /// Stops, unpools and destroys each effect from the latest non-battle InitCommonEffect call,
    /// which must already have created m_LatestEffectObjList. Unity defers Destroy to the end of
    /// the frame, but removal from m_Effect is immediate, so Start can no longer hand these out.
    /// </summary>
    public void DisposeLatestMadeEffects() {
        for(int i = 0; i < m_LatestEffectObjList.Count; i++) {
            m_LatestEffectObjList[i].Stop();
            m_Effect.Remove(m_LatestEffectObjList[i]);
            UnityEngine.Object.Destroy(m_LatestEffectObjList[i].gameObject);
        }
        m_LatestEffectObjList.Clear();
    }

    //Jsonファイルから共通エフェクトを初期化
    public void InitCommonEffect(string filePath, bool isbattle = false, bool isfield = false, bool isBattleEffect = false, System.Action callback = null) {
        // Clones only after SetUIParticleShader's callback, where it also raises the ready flags
        // and calls callback. A battle call leaves m_LatestEffectObjList untouched and records its
        // objects in BattleFieldEffectList instead; a non-battle call starts that list empty,
        // creating it on first use.
        if(isbattle) isFieldEffectReady = false;
        else if(m_LatestEffectObjList == null) m_LatestEffectObjList = new List<Effect>();
        else m_LatestEffectObjList.Clear();

        if(isBattleEffect)
            isBattleUIEffectReady = false;

        // The row loop below reads JsonMgr.DList filled by this call.
        JsonMgr.GetJSON(filePath);
        string effectpath;
        string se_path;
        int num = 0;
        EffectType type = EffectType.NONE;

        // Detail rows and first copies are kept index-aligned, so that row i describes
        // m_EffectObjList[i] in the clone loop.
        IList<EffectDetail> m_EffectDetailList = new List<EffectDetail>();
        var m_EffectObjList = new List<GameObject>();

        #region build asset list
        List<string> EffectAssetPathList = new List<string>();

        foreach(IDictionary ite in JsonMgr.DList) {
            EffectDetail ed = new EffectDetail();

            type = ToStrType(ite["TYPE"].ToString());
            se_path = ite["SEPATH"].ToString();
            effectpath = ite["PATH"].ToString();
            num = int.Parse(ite["NUM"].ToString());

            ed.m_EffectType = type;
            ed.m_EffectPath = effectpath;
            ed.m_EffectSePath = se_path;
            ed.m_EffectNum = num;

            // Every row's prefab path joins one group load, so no prefab is instantiated until all
            // rows have loaded.
            EffectAssetPathList.Add(Cute.Toolbox.ResourcesManager.GetAssetTypePath(effectpath, ResourcesManager.AssetLoadPathType.Effect2D, false));

            m_EffectDetailList.Add(ed);
        }
        #endregion

        // Everything inside runs in the load callback, after InitCommonEffect has returned.
        // Callers must wait for callback or the ready flags rather than use the new pool entries
        // at once.
        Cute.Toolbox.ResourcesManager.StartCoroutine_LoadAssetGroupAsync(EffectAssetPathList, () => {
            // Battle loads record their paths in ResourcesManager.BattleListAssetPathList.
            if(isbattle)
                Cute.Toolbox.ResourcesManager.BattleListAssetPathList.AddRange(EffectAssetPathList);

            GameObject obj = null;//プレファブをロードする
            for(int i = 0; i < m_EffectDetailList.Count; i++) {
                #region make basic object
                UnityEngine.Object prefab_asset = Cute.Toolbox.ResourcesManager.LoadObject(Cute.Toolbox.ResourcesManager.GetAssetTypePath(m_EffectDetailList[i].m_EffectPath, ResourcesManager.AssetLoadPathType.Effect2D, true), true, false) as GameObject;
                if(prefab_asset != null) {
                    obj = UnityEngine.Object.Instantiate(prefab_asset) as GameObject;
                    obj.transform.parent = m_EffectContainer.transform;

                    Effect moge = obj.AddComponent<Effect>();
                    m_Effect.Add(moge);

                    // A row with an SEPATH gets a CriAtomSource carrying that cue name. A row with
                    // an empty SEPATH gets none, and Init still receives the empty string.
                    if(!string.IsNullOrEmpty(m_EffectDetailList[i].m_EffectSePath)) {
                        obj.AddComponent<CriAtomSource>().cueName = m_EffectDetailList[i].m_EffectSePath;
                    }

                    m_Effect[m_Effect.Count - 1].Init(m_EffectDetailList[i].m_EffectType, true, m_EffectDetailList[i].m_EffectSePath); //初期化呼び出し
                    m_EffectObjList.Add(obj);

                    // The first copy goes to BattleFieldEffectList on battle calls and to
                    // m_LatestEffectObjList otherwise; the clones below follow the same split.
                    if(isbattle) {
                        BattleFieldEffectList.Add(obj);
                    } else {
                        m_LatestEffectObjList.Add(moge);
                    }
                } else {
                    // Dropping the row and stepping i back keeps rows aligned with
                    // m_EffectObjList. For example, if row 1 of 3 fails, the old row 2 becomes row
                    // 1 and pairs with the second object.
                    m_EffectDetailList.RemoveAt(i);
                    i--;
                }
                #endregion
            }

            // Cloning waits for this callback, so the clones copy first copies whose materials and
            // shaders have already been replaced.
            SetUIParticleShader(m_EffectObjList, () => {
                for(int i = 0; i < m_EffectDetailList.Count; i++) {
                    #region build additional
                    // The first copy counts toward NUM, so NUM 3 adds two clones, and NUM 1 or 0
                    // adds none.
                    for(int j = 0; j < m_EffectDetailList[i].m_EffectNum - 1; j++) {
                        // Instantiate copies components too, so the clone already carries the
                        // Effect and any CriAtomSource of its source. GetComponent reuses that
                        // Effect instead of adding a second one.
                        GameObject other_obj = UnityEngine.Object.Instantiate(m_EffectObjList[i]) as GameObject;
                        other_obj.transform.parent = m_EffectContainer.transform;

                        Effect m_comp = other_obj.GetComponent<Effect>();
                        m_Effect.Add(m_comp);

                        // Init is rerun on the clone so that its copied component gets the row's
                        // type and cue.
                        m_Effect[m_Effect.Count - 1].Init(m_EffectDetailList[i].m_EffectType, true, m_EffectDetailList[i].m_EffectSePath);     //初期化呼び出し
                        if(isbattle)
                            BattleFieldEffectList.Add(other_obj);
                        else {
                            m_LatestEffectObjList.Add(m_comp);
                        }
                    }
                    #endregion
                }

                // The flags rise only after every clone exists, so a caller polling them sees the
                // full pool.
                if(isbattle)
                    isFieldEffectReady = true;
                if(isBattleEffect)
                    isBattleUIEffectReady = true;

                if(callback != null)
                    callback();
                return;
            }, isbattle, isfield);
            return;
        }, true);
    }

    /// <summary>
    /// Scans each object for assets to load, loads the 2D materials as one group and assigns them,
    /// then loads the 3D assets and calls callback. The returned list is filled before any load
    /// starts, but its materials are applied only when the group load completes.
    /// </summary>
    public List<string> SetUIParticleShader(List<GameObject> EffectObjList, System.Action callback, bool isbattle = false, bool isfield = false) {
        List<string> EffectPathList = new List<string>();
        List<string> Effect3DPathList = new List<string>();

        for(int i = 0; i < EffectObjList.Count; i++) {
            Animation[] anims = EffectObjList[i].transform.GetComponentsInChildren<Animation>(true);
            for(int j = 0; j < anims.Length; j++) {
                // Child objects whose name contains md_ mark 3D assets. The (Clone) suffix Unity
                // appends to instantiated names is stripped so that the name maps back to an asset
                // path. Duplicates are not filtered here, unlike the material paths below.
                if(anims[j].gameObject.name.IndexOf("md_") > -1) {
                    string anim_name = anims[j].gameObject.name.Replace("(Clone)", string.Empty);
                    Effect3DPathList.Add(Cute.Toolbox.ResourcesManager.GetAssetTypePath(anim_name, ResourcesManager.AssetLoadPathType.Effect3D, false));
                }
            }

            Renderer[] renderers = EffectObjList[i].transform.GetComponentsInChildren<Renderer>(true);
            for(int j = 0; j < renderers.Length; j++) {
                // Renderers named with ef_, sp_ or img_ take their material from a separate asset.
                // Each path is added once, even when several renderers share it.
                if(renderers[j].gameObject.name.IndexOf("ef_") > -1 ||
                    renderers[j].gameObject.name.IndexOf("sp_") > -1 ||
                    renderers[j].gameObject.name.IndexOf("img_") > -1) {

                    string name_Buff = renderers[j].gameObject.name.Replace("(Clone)", string.Empty);
                    if(!EffectPathList.Contains(Cute.Toolbox.ResourcesManager.GetAssetTypePath(name_Buff, ResourcesManager.AssetLoadPathType.Effect2DMaterials, false)))
                        EffectPathList.Add(Cute.Toolbox.ResourcesManager.GetAssetTypePath(name_Buff, ResourcesManager.AssetLoadPathType.Effect2DMaterials, false));
                }
            }

            // Objects are deactivated while loading unless the call is both a battle and a field
            // call.
            if(!isbattle || !isfield)
                EffectObjList[i].SetActive(false);
        }

        Cute.Toolbox.ResourcesManager.StartCoroutine_LoadAssetGroupAsync(EffectPathList, () => {
            if(isbattle)
                Cute.Toolbox.ResourcesManager.BattleListAssetPathList.AddRange(EffectPathList);

            for(int i = 0; i < EffectObjList.Count; i++) {
                // Activated while materials are swapped, then deactivated again under the same
                // condition as before the load.
                EffectObjList[i].SetActive(true);

                Renderer[] renderers = EffectObjList[i].transform.GetComponentsInChildren<Renderer>(true);
                for(int j = 0; j < renderers.Length; j++) {
                    if(renderers[j].gameObject.name.IndexOf("ef_") > -1 ||
                        renderers[j].gameObject.name.IndexOf("sp_") > -1 ||
                        renderers[j].gameObject.name.IndexOf("img_") > -1) {

                        string name_Buff = renderers[j].gameObject.name.Replace("(Clone)", string.Empty);
                        // Only renderers whose path made it into the load list are touched.
                        if(EffectPathList.Contains(Cute.Toolbox.ResourcesManager.GetAssetTypePath(name_Buff, ResourcesManager.AssetLoadPathType.Effect2DMaterials, false))) {
                            renderers[j].sharedMaterial = Cute.Toolbox.ResourcesManager.LoadObject<Material>(Cute.Toolbox.ResourcesManager.GetAssetTypePath(name_Buff, ResourcesManager.AssetLoadPathType.Effect2DMaterials, true), true, false);
                            // Reading material gives this renderer its own material copy, and
                            // Shader.Find then reassigns the shader of the same name as it
                            // resolves at runtime.
                            renderers[j].material.shader = Shader.Find(renderers[j].material.shader.name);
                        }
                    }
                }

                if(!isbattle || !isfield)
                    EffectObjList[i].SetActive(false);
            }

            // Raised before the 3D group load finishes, so this flag covers only the 2D materials.
            isPreInEffectReady = true;
            Cute.Toolbox.ResourcesManager.StartCoroutine_LoadAssetGroupAsync(Effect3DPathList, () => {
                if(callback != null)
                    callback();
                return;
            }, true);
            return;
        }, true);

        // Returned at once, while the loads above complete later in their callbacks.
        return EffectPathList;
    }

    /// <summary>
    /// Single-object form of the list overload. It does not reactivate the object before assigning
    /// materials, and it assigns every matching renderer without checking the path list.
    /// </summary>
    public List<string> SetUIParticleShader(GameObject EffectObj, System.Action callback, bool isbattle = false, bool isfield = false) {
        List<string> EffectPathList = new List<string>();
        List<string> Effect3DPathList = new List<string>();

        Animation[] anims = EffectObj.transform.GetComponentsInChildren<Animation>(true);
        for(int j = 0; j < anims.Length; j++) {
            if(anims[j].gameObject.name.IndexOf("md_") > -1) {
                string anim_name = anims[j].gameObject.name.Replace("(Clone)", string.Empty);
                Effect3DPathList.Add(Cute.Toolbox.ResourcesManager.GetAssetTypePath(anim_name, ResourcesManager.AssetLoadPathType.Effect3D, false));
            }
        }

        Renderer[] renderers = EffectObj.transform.GetComponentsInChildren<Renderer>(true);
        for(int j = 0; j < renderers.Length; j++) {
            if(renderers[j].gameObject.name.IndexOf("ef_") > -1 ||
                renderers[j].gameObject.name.IndexOf("sp_") > -1 ||
                renderers[j].gameObject.name.IndexOf("img_") > -1) {

                string name_Buff = renderers[j].gameObject.name.Replace("(Clone)", string.Empty);
                if(!EffectPathList.Contains(Cute.Toolbox.ResourcesManager.GetAssetTypePath(name_Buff, ResourcesManager.AssetLoadPathType.Effect2DMaterials, false)))
                    EffectPathList.Add(Cute.Toolbox.ResourcesManager.GetAssetTypePath(name_Buff, ResourcesManager.AssetLoadPathType.Effect2DMaterials, false));
            }

            if(!isbattle || !isfield)
                EffectObj.SetActive(false);
        }

        Cute.Toolbox.ResourcesManager.StartCoroutine_LoadAssetGroupAsync(EffectPathList, () => {
            if(isbattle)
                Cute.Toolbox.ResourcesManager.BattleListAssetPathList.AddRange(EffectPathList);

            // Reuses the renderer array captured before the load started.
            for(int j = 0; j < renderers.Length; j++) {
                if(renderers[j].gameObject.name.IndexOf("ef_") > -1 ||
                    renderers[j].gameObject.name.IndexOf("sp_") > -1 ||
                    renderers[j].gameObject.name.IndexOf("img_") > -1) {

                    string name_Buff = renderers[j].gameObject.name.Replace("(Clone)", string.Empty);
                    renderers[j].sharedMaterial = Cute.Toolbox.ResourcesManager.LoadObject(Cute.Toolbox.ResourcesManager.GetAssetTypePath(name_Buff, ResourcesManager.AssetLoadPathType.Effect2DMaterials, true), true, false) as Material;
                    renderers[j].material.shader = Shader.Find(renderers[j].material.shader.name);
                }
            }

            isPreInEffectReady = true;

            Cute.Toolbox.ResourcesManager.StartCoroutine_LoadAssetGroupAsync(Effect3DPathList, () => {
                if(callback != null)
                    callback();
                return;
            }, true);
             return;
        }, false);

        return EffectPathList;
    }

    /// <summary>
    /// Reassigns each renderer's shader by name through Shader.Find, which also gives each renderer
    /// its own material copy. The object is then left inactive so it waits in the pool.
    /// </summary>
    public void SetParticleShader(GameObject EffectObj) {
        Renderer[] renderers = EffectObj.transform.GetComponentsInChildren<Renderer>(true);
        for(int j = 0; j < renderers.Length; j++) {
            renderers[j].material.shader = Shader.Find(renderers[j].material.shader.name);
        }
        EffectObj.SetActive(false);
    }

    // Swaps each renderer to the clipped variant of its shader (NGUI names it "<shader> 1"), so a clipping panel masks the effect.
    public void ChangeMaskShader(GameObject EffectObj) {
        Renderer[] renderers = EffectObj.transform.GetComponentsInChildren<Renderer>(true);
        for(int j = 0; j < renderers.Length; j++) {
            string name = renderers[j].material.shader.name;
            // Names already ending in " 1" are skipped, so repeated calls never ask for a "... 1
            // 1" shader.
            if(!name.EndsWith(" 1"))
                renderers[j].material.shader = Shader.Find(name + " 1");
        }
    }

    /// <summary>
    /// Holds one JSON row for InitCommonEffect between parsing and the load callback.
    /// </summary>
    private class EffectDetail {
        public EffectType m_EffectType;
        public int m_EffectNum;
        public string m_EffectPath = string.Empty;
        public string m_EffectSePath = string.Empty;
    }

    //文字列からEffectTypeに変換
    public static EffectType ToStrType(string str) {
        // Linear, case-sensitive scan of the enum names. Because NONE is also the fallback, a
        // misspelt or null TYPE cannot be told apart from an intended NONE.
        foreach(EffectType ite in System.Enum.GetValues(typeof(EffectType))) {
            if(str == ite.ToString())
                return ite;
        }
        return EffectType.NONE;
    }

    /// <summary>
    /// Exact-match switch; anything else, including lower-case or null input, gives NONE.
    /// </summary>
    public static MoveType ToStrMoveType(string str) {
        switch(str) {
        case "NONE":    return MoveType.NONE;
        case "LINEAR":  return MoveType.LINEAR;
        case "LINEAR_REF":  return MoveType.LINEAR_REF;
        case "LINEAR_LOOK": return MoveType.LINEAR_LOOK;
        case "REVERSE": return MoveType.REVERSE;
        case "REVERSE_CLASS": return MoveType.REVERSE_CLASS;
        case "SKIP":    return MoveType.SKIP;
        case "DIRECT":  return MoveType.DIRECT;
        case "DIRECT_LOOK":  return MoveType.DIRECT_LOOK;
        case "LOOK":    return MoveType.LOOK;
        case "PARABOLA": return MoveType.PARABOLA;
        case "HOMING":  return MoveType.HOMING;
        case "ARC":     return MoveType.ARC;
        case "CENTER":  return MoveType.CENTER;
        case "CENTER_SELF": return MoveType.CENTER_SELF;
        case "CENTER_SELF_REF": return MoveType.CENTER_SELF_REF;
        case "CENTER_TARGET": return MoveType.CENTER_TARGET;
        case "CENTER_TARGET_REF": return MoveType.CENTER_TARGET_REF;
        }
        return MoveType.NONE;
    }

    /// <summary>
    /// Same exact-match rule as ToStrMoveType, with NONE for any other string.
    /// </summary>
    public static EngineType ToStrEngineType(string str) {
        switch(str) {
        case "NONE":        return EngineType.NONE;
        case "SHURIKEN":    return EngineType.SHURIKEN;
        case "MELVEFEN":     return EngineType.MELVEFEN;
        case "SOLID":       return EngineType.SOLID;
        }
        return EngineType.NONE;
    }

    /// <summary>
    /// Expects lower-case input; a null or unknown string falls through to NONE.
    /// </summary>
    public static TargetType ToStrTargetType(string str) {
        switch(str) {
        case "none":        return TargetType.NONE;
        case "none_wait":   return TargetType.NONE_WAIT;
        case "single":      return TargetType.SINGLE;
        case "area_self":   return TargetType.AREA_SELF;
        case "area_opponent": return TargetType.AREA_OPPONENT;
        case "area_all":    return TargetType.AREA_ALL;
        }
        return TargetType.NONE;
    }

    /// <summary>
    /// Clears the player battle and field dictionaries, creating both if m_BattleEffect is null.
    /// The field dictionary is assumed to exist whenever m_BattleEffect does.
    /// </summary>
    public void InitBattleEffect() {
        isPlayerBattleEffectReady = false;

        if(m_BattleEffect == null) {
            m_BattleEffect = new Dictionary<string, EffectBattle>();
            m_FieldBattleEffect = new Dictionary<string, EffectBattle>();
        } else {
            m_BattleEffect.Clear();
            m_FieldBattleEffect.Clear();
        }

        isPlayerBattleEffectReady = true;
    }

    /// <summary>
    /// Enemy counterpart of InitBattleEffect, with the same rule that both dictionaries are created
    /// or cleared together.
    /// </summary>
    public void InitEnemyBattleEffect() {
        isEnemyBattleEffectReady = false;
        if(m_EnemyBattleEffect == null) {
            m_EnemyBattleEffect = new Dictionary<string, EffectBattle>();
            m_EnemyFieldBattleEffect = new Dictionary<string, EffectBattle>();
        } else {
            m_EnemyBattleEffect.Clear();
            m_EnemyFieldBattleEffect.Clear();
        }
        isEnemyBattleEffectReady = true;
    }

    /// <summary>
    /// Keeps the container across scene loads and raises isPreInEffectReady, so m_EffectContainer
    /// must already be set.
    /// </summary>
    public void Init() {
        UnityEngine.Object.DontDestroyOnLoad(m_EffectContainer);
        isPreInEffectReady = true;
    }

    /// <summary>
    /// Per-frame sweep: an effect that is on but has stopped playing is switched off and
    /// deactivated, which frees it for Start. The drag effect is exempt and stays on until it is
    /// stopped explicitly, so its instance is not handed out again in the meantime.
    /// </summary>
    public void Update() {
        for(int i = 0; i < m_Effect.Count; i++) {
            if(m_Effect[i] != null && m_Effect[i].IsOn()) {
                if(!m_Effect[i].IsPlay()) {
                    if(m_Effect[i].GetEffectType() == EffectType.CMN_INPUT_DRAG_1)
                        continue;

                    m_Effect[i].Off();
                    m_Effect[i].GetGameObjIns().SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Each Start overload hands out the first instance of the type that is off. When every
    /// instance is on, for example two playing with NUM 2, it logs the overflow and returns null,
    /// so callers must handle null.
    /// </summary>
    public Effect Start(EffectType type, Vector3 Pos, Quaternion Rot) {
        for(int i = 0; i < m_Effect.Count; i++) {
            if(m_Effect[i].GetEffectType() == type && !m_Effect[i].IsOn()) {
                m_Effect[i].Play(Pos, Rot);
                return m_Effect[i];
            }
        }
        Cute.Toolbox.DebugManager.Log(type + "OverFlow!");

        return null;
    }

    /// <summary>
    /// obj is passed through to Play unchanged and may be null.
    /// </summary>
    public Effect Start(EffectType type, Vector3 Pos, GameObject obj = null) {
        for(int i = 0; i < m_Effect.Count; i++) {
            if(m_Effect[i].GetEffectType() == type && !m_Effect[i].IsOn()) {
                m_Effect[i].Play(Pos, obj);
                return m_Effect[i];
            }
        }
        Cute.Toolbox.DebugManager.Log(type + "OverFlow!");

        return null;
    }

    public Effect Start(EffectType type, float PosX, float PosY, float PosZ) {
        for(int i = 0; i < m_Effect.Count; i++) {
            if(m_Effect[i].GetEffectType() == type && !m_Effect[i].IsOn()) {
                m_Effect[i].Play(PosX, PosY, PosZ);
                return m_Effect[i];
            }
        }
        Cute.Toolbox.DebugManager.Log(type + "OverFlow!");

        return null;
    }

    /// <summary>
    /// The z coordinate is fixed at 0.
    /// </summary>
    public Effect Start(EffectType type, float PosX, float PosY) {
        for(int i = 0; i < m_Effect.Count; i++) {
            if(m_Effect[i].GetEffectType() == type && !m_Effect[i].IsOn()) {
                m_Effect[i].Play(PosX, PosY, 0.0f);
                return m_Effect[i];
            }
        }
        Cute.Toolbox.DebugManager.Log(type + "OverFlow!");

        return null;
    }

    public Effect Start(EffectType type) {
        for(int i = 0; i < m_Effect.Count; i++) {
            if(m_Effect[i].GetEffectType() == type && !m_Effect[i].IsOn()) {
                m_Effect[i].Play();
                return m_Effect[i];
            }
        }
        Cute.Toolbox.DebugManager.Log(type + "OverFlow!");

        return null;
    }

    //２種類同時に再生させる場合
    public Effect StartTouchEffect(EffectType type, float PosX, float PosY) {
        // Fades the instance in before playing it at z 0. Unlike Start, it returns null without
        // logging when the pool is exhausted.
        for(int i = 0; i < m_Effect.Count; i++) {
            if(m_Effect[i].GetEffectType() == type && !m_Effect[i].IsOn()) {
                m_Effect[i].FadeIn();
                m_Effect[i].Play(PosX, PosY, 0.0f);
                return m_Effect[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Positions are converted by the data manager's ToNGUIPosX and ToNGUIPosY before playing.
    /// </summary>
    public Effect StartNGUI(EffectType type, float PosX, float PosY) {
        for(int i = 0; i < m_Effect.Count; i++) {
            if(m_Effect[i].GetEffectType() == type && !m_Effect[i].IsOn()) {
                m_Effect[i].Play(GameMgr.DataMgrIns().ToNGUIPosX(PosX), GameMgr.DataMgrIns().ToNGUIPosY(PosY));
                return m_Effect[i];
            }
        }
        Cute.Toolbox.DebugManager.Log(type + "OverFlow!");

        return null;
    }

    //疑似フェード呼び出し（ＡＰ呼びのみ）
    public Effect FadePlay(GameObject obj, float PosX, float PosY) {
        // Matches the exact GameObject rather than the type and ignores the on state, so it can
        // restart an instance that is already playing.
        for(int i = 0; i < m_Effect.Count; i++) {
            if(m_Effect[i].gameObject == obj) {
                m_Effect[i].FadeIn();
                m_Effect[i].Play(PosX, PosY, 0.0f);
                return m_Effect[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Fades out the instance that owns obj whether or not it is on; returns null if obj is not in
    /// the pool.
    /// </summary>
    public Effect FadeStop(GameObject obj) {
        for(int i = 0; i < m_Effect.Count; i++) {
            if(m_Effect[i].gameObject == obj) {
                m_Effect[i].FadeOut();
                return m_Effect[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Fades out only the first instance of the type that is on; other instances of the same type
    /// keep playing.
    /// </summary>
    public Effect FadeStop(EffectType type) {
        for(int i = 0; i < m_Effect.Count; i++) {
            if(m_Effect[i].GetEffectType() == type && m_Effect[i].IsOn()) {
                m_Effect[i].FadeOut();
                return m_Effect[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Stops only the first instance of the type that is on, so stopping all of them takes repeated
    /// calls.
    /// </summary>
    public Effect Stop(EffectType type) {
        for(int i = 0; i < m_Effect.Count; i++) {
            if(m_Effect[i].GetEffectType() == type && m_Effect[i].IsOn()) {
                m_Effect[i].Stop();
                return m_Effect[i];
            }
        }
        Cute.Toolbox.DebugManager.Log(type + "Nothins to Stop");

        return null;
    }

    /// <summary>
    /// A free instance of the type is attached to obj through PlayBuff, and StopBuff later finds it
    /// by that object.
    /// </summary>
    public Effect StartBuff(EffectType type, GameObject obj) {
        for(int i = 0; i < m_Effect.Count; i++) {
            if(m_Effect[i].GetEffectType() == type && !m_Effect[i].IsOn()) {
                m_Effect[i].PlayBuff(obj);
                return m_Effect[i];
            }
        }
        Cute.Toolbox.DebugManager.Log(type + "OverFlow!");

        return null;
    }

    /// <summary>
    /// StartLookAtEffect receives both objects; overflow is handled the same way as in Start.
    /// </summary>
    public Effect StartBuffLookAt(EffectType type, GameObject fromObject, GameObject toObject) {
        for(int i = 0; i < m_Effect.Count; i++) {
            if(m_Effect[i].GetEffectType() == type && !m_Effect[i].IsOn()) {
                m_Effect[i].StartLookAtEffect(fromObject, toObject);
                return m_Effect[i];
            }
        }
        Cute.Toolbox.DebugManager.Log(type + "OverFlow!");

        return null;
    }

    public Effect StartBuffLookAtCamera(EffectType type, GameObject fromObject, Camera toCamera) {
        for(int i = 0; i < m_Effect.Count; i++) {
            if(m_Effect[i].GetEffectType() == type && !m_Effect[i].IsOn()) {
                m_Effect[i].StartLookAtCameraEffect(fromObject, toCamera);
                return m_Effect[i];
            }
        }
        Cute.Toolbox.DebugManager.Log(type + "OverFlow!");

        return null;
    }

    /// <summary>
    /// Matches type, chase object and on state together, so each target's buff is stopped
    /// independently of other targets using the same type.
    /// </summary>
    public Effect StopBuff(EffectType type, GameObject obj) {
        for(int i = 0; i < m_Effect.Count; i++) {
            if(m_Effect[i].GetEffectType() == type && m_Effect[i].GetChaseObjIns() == obj && m_Effect[i].IsOn()) {
                m_Effect[i].StopBuff();
                return m_Effect[i];
            }
        }
        Cute.Toolbox.DebugManager.Log(type + "Nothins to Stop");

        return null;
    }

    /// <summary>
    /// Idempotent: the battle container is built once, and later calls return at once. It sits
    /// under the game manager object rather than the UI root.
    /// </summary>
    public void SetupEffectContainer() {
        if(m_BattleEffectContainer != null)
            return;

        GameMgr.PrefabMgrIns().Load("Prefab/Container/_BattleEffectContainer");
        m_BattleEffectContainer = UnityEngine.Object.Instantiate(GameMgr.PrefabMgrIns().Get("Prefab/Container/_BattleEffectContainer")) as GameObject;
        m_BattleEffectContainer.transform.parent = GameMgr.GetIns().m_GameManagerObj.transform;
        GameMgr.PrefabMgrIns().UnLoad("Prefab/Container/_BattleEffectContainer");
    }

    public GameObject GetBattleEffectContainer() {
        return m_BattleEffectContainer;
    }

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for a missing key rather than returning
    /// null.
    /// </summary>
    public EffectBattle GetEffectBattle(string key) {
        return m_BattleEffect[key];
    }

    /// <summary>
    /// Same lookup rule as GetEffectBattle, applied to the enemy dictionary.
    /// </summary>
    public EffectBattle GetEnemyEffectBattle(string key) {
        return m_EnemyBattleEffect[key];
    }
}
