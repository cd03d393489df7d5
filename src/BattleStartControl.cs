/*
 * Plays the pre-battle versus intro between the player (P fields) and the opponent (E fields).
 * Start hides the panel and fills both user panels with degree, emblem and country textures plus
 * name and battle point, picking the opponent's data from the network battle or the local data
 * manager. It then records the resting local position of every widget that gets animated.
 * CreateStartVfx builds one SequentialVfxPlayer of instant steps and waits: reset, title,
 * slide-in, fade-out, card deal and shuffle, a first-or-second reveal driven by BattleMgrBase's
 * m_FirstFlg, and finally hiding the object. Every step reads DefaultPosDict, so
 * InitBattleStartControl must have run before the sequence plays.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Cute;
using Wizard;
using Wizard.Battle.View.Vfx;

public class BattleStartControl : MonoBehaviour
{
    #region SerializeField
    /// <summary>
    /// Hidden in Start and made visible only by the first step of the sequence, once every widget
    /// has been reset.
    /// </summary>
    [SerializeField]
    private UIPanel MainPanel = null;

    [SerializeField]
    private UISprite BgBlack = null;
    [SerializeField]
    private UITexture CharP = null;
    [SerializeField]
    private UITexture CharE = null;
    [SerializeField]
    private UITexture NameP = null;
    [SerializeField]
    private UITexture NameE = null;
    /// <summary>
    /// Slot layout used by this class: textures 0, 1 and 2 hold the degree, emblem and country
    /// images; labels 0, 1 and 2 hold the name, a shared caption and the battle point.
    /// </summary>
    [SerializeField]
    private NguiObjs UserPanelP = null;
    [SerializeField]
    private NguiObjs UserPanelE = null;
    [SerializeField]
    private UISprite VsArcane = null;
    [SerializeField]
    private UISprite VsLine = null;
    [SerializeField]
    private UISprite VsTitle = null;

    /// <summary>
    /// Starts each run 1000 units below its rest position and switches between the front and back
    /// sprite names during the shuffle.
    /// </summary>
    [SerializeField]
    private UISprite CardP = null;
    [SerializeField]
    private UISprite CardE = null;
    [SerializeField]
    private UILabel CardLabelP = null;
    [SerializeField]
    private UILabel CardLabelE = null;
    [SerializeField]
    private UILabel TurnLabel = null;
    #endregion

    /// <summary>
    /// Keyed by the field name as a string and filled once in InitBattleStartControl; the sequence
    /// reads it with the indexer, so a key missing here throws KeyNotFoundException.
    /// </summary>
    private IDictionary<string, Vector3> DefaultPosDict = new Dictionary<string, Vector3>();

    private WaitCallbackVfx m_waitLoadEndCallbackVfx = new WaitCallbackVfx();

    /// <summary>
    /// The front sprite is shown at the deal and at the reveal; the back sprite is shown through
    /// the shuffle passes.
    /// </summary>
    private string CardFrontSpriteName = "battle_card_marigan_00";
    private string CardBackSpriteName = "battle_card_marigan_03";

    /// <summary>
    /// The panel goes to alpha 0 before any setup, so nothing shows between activation and the
    /// first step of the sequence.
    /// </summary>
    void Start()
    {
        MainPanel.alpha = 0.0f;

        InitBattleStartControl();
    }

    /// <summary>
    /// Opponent assets are loaded only in network battles, except the emblem, which has an offline
    /// fallback; offline, the opponent's degree and country keep whatever texture the scene gave
    /// them.
    /// </summary>
    void InitBattleStartControl()
    {
        PlayerStaticData.AttachUserDegreeTexture(UserPanelP.textures[0], PlayerStaticData.DegreeTexSize._256_64);

        // The same m_isNetworkBattle check is repeated for each asset kind, so each opponent slot
        // loads independently of the others.
        if (GameMgr.GetIns().m_isNetworkBattle == true)
        {
            UserPanelE.textures[0].mainTexture = Toolbox.ResourcesManager.LoadObject<Texture>(Toolbox.ResourcesManager.GetAssetTypePath(ToolboxGame.RealTimeNetworkBattle.GetOpponentDegreeId().ToString(), ResourcesManager.AssetLoadPathType.Degree_256_64, true), true, false);
        }

        PlayerStaticData.AttachUserEmblemTexture(UserPanelP.textures[1], PlayerStaticData.EmblemTexSize._256_256);

        if (GameMgr.GetIns().m_isNetworkBattle == true)
        {
            UserPanelE.textures[1].mainTexture = Toolbox.ResourcesManager.LoadObject<Texture>(Toolbox.ResourcesManager.GetAssetTypePath(ToolboxGame.RealTimeNetworkBattle.GetOpponentEmblemId().ToString(), ResourcesManager.AssetLoadPathType.Emblem_256_256, true), true, false);
        }
        else
        {
            // Offline, the opponent emblem always uses this fixed id, turned into a string the
            // same way the network ids are.
            UserPanelE.textures[1].mainTexture = Toolbox.ResourcesManager.LoadObject<Texture>(Toolbox.ResourcesManager.GetAssetTypePath(100000000.ToString(), ResourcesManager.AssetLoadPathType.Emblem_256_256, true), true, false);
        }

        PlayerStaticData.AttachUserCountryTexture(UserPanelP.textures[2], PlayerStaticData.CountryTexSize._64_32);

        if (GameMgr.GetIns().m_isNetworkBattle == true)
        {
            // Unlike the other loads, this one uses the non-generic LoadObject with "as Texture",
            // so an asset of another type leaves a null texture rather than throwing a cast error.
            UserPanelE.textures[2].mainTexture = Toolbox.ResourcesManager.LoadObject(Toolbox.ResourcesManager.GetAssetTypePath(ToolboxGame.RealTimeNetworkBattle.GetOpponentCountryCode().ToString(), ResourcesManager.AssetLoadPathType.Country_64_32, true), true, false) as Texture;
        }

        var dataMgr = GameMgr.GetIns().GetDataMgrIns();

        // The player side always comes from PlayerStaticData, whatever the battle type.
        UserPanelP.labels[0].text = PlayerStaticData.UserName.ToString();
        UserPanelP.labels[2].text = PlayerStaticData.UserBattlePoint.ToString();

        if (GameMgr.GetIns().m_isNetworkBattle == true)
        {
            // The name shown is whatever GetUserNameHidden returns for the opponent's name, not
            // the raw string.
            UserPanelE.labels[0].text = VideoHostingUtil.GetUserNameHidden(ToolboxGame.RealTimeNetworkBattle.GetOpponentName().ToString());
            UserPanelE.labels[2].text = ToolboxGame.RealTimeNetworkBattle.GetOpponentBattlePoint().ToString();
        }
        else
        {
            // Offline, the opponent's name is the class character name for the enemy class id. The
            // point label is set to "0" but stays hidden unless this is a rank battle.
            UserPanelE.labels[0].text = dataMgr.GetAllClassPrm(dataMgr.GetEnemyClassId()).GetClassCharaName();
            UserPanelE.labels[2].text = "0";
        }

        // Only rank battles show the caption and battle point labels; every other battle type
        // hides them on both panels.
        bool isRankBattle = dataMgr.m_BattleType == DataMgr.BattleType.RANKBATTLE;
        UserPanelE.labels[1].gameObject.SetActive(isRankBattle);
        UserPanelE.labels[2].gameObject.SetActive(isRankBattle);
        UserPanelP.labels[1].gameObject.SetActive(isRankBattle);
        UserPanelP.labels[2].gameObject.SetActive(isRankBattle);

        // A chained assignment, so both captions always carry the same system text.
        UserPanelP.labels[1].text = UserPanelE.labels[1].text = Data.SystemText.Get("Common_0047");

        // Captures the scene-authored positions before any tween moves them. Every later step
        // offsets from and returns to these values, so anything that moves a widget before Start
        // would shift the whole animation.
        DefaultPosDict["UserPanelP"] = UserPanelP.transform.localPosition;
        DefaultPosDict["UserPanelE"] = UserPanelE.transform.localPosition;
        DefaultPosDict["CharP"] = CharP.transform.localPosition;
        DefaultPosDict["CharE"] = CharE.transform.localPosition;
        DefaultPosDict["NameP"] = NameP.transform.localPosition;
        DefaultPosDict["NameE"] = NameE.transform.localPosition;
        DefaultPosDict["CardP"] = CardP.transform.localPosition;
        DefaultPosDict["CardE"] = CardE.transform.localPosition;
        DefaultPosDict["TurnLabel"] = TurnLabel.transform.localPosition;
    }

    /// <summary>
    /// バトル開始演出の生成
    /// </summary>
    public VfxBase CreateStartVfx()
    {
        // Returns a new player on each call, with steps run in listed order. The actions only
        // start tweens and do not wait for them, so motion keeps running across later steps and
        // the WaitVfx entries set the pacing. Their values add up to 5.58.
        return new SequentialVfxPlayer(
            //-------------------------------------------
            InstantVfx.Create(()=>
            {
                Texture tex;
                // Skin ids are formatted with "00", so skin 7 becomes "07" in the asset path; the
                // enemy side uses GetEnemySkinId the same way.
                var skinId = GameMgr.GetIns().GetDataMgrIns().GetSkinId();
                tex = Toolbox.ResourcesManager.LoadObject(Toolbox.ResourcesManager.GetAssetTypePath(skinId.ToString("00"), ResourcesManager.AssetLoadPathType.ClassCharaBase, true), true, false) as Texture;
                CharP.mainTexture = tex;
                CharP.material = null;
                tex = Toolbox.ResourcesManager.LoadObject(Toolbox.ResourcesManager.GetAssetTypePath(GameMgr.GetIns().GetDataMgrIns().GetEnemySkinId().ToString("00"), ResourcesManager.AssetLoadPathType.ClassCharaBase, true), true, false) as Texture;
                CharE.mainTexture = tex;
                CharE.material = null;

                // Name art comes from DataMgr.GetNameTextureName for each skin id, through a
                // separate ClassCharaName load path.
                NameP.mainTexture =
                    Toolbox.ResourcesManager.LoadObject(Toolbox.ResourcesManager.GetAssetTypePath(DataMgr.GetNameTextureName(skinId), ResourcesManager.AssetLoadPathType.ClassCharaName, true), true, false) as Texture;
                NameE.mainTexture =
                    Toolbox.ResourcesManager.LoadObject(Toolbox.ResourcesManager.GetAssetTypePath(DataMgr.GetNameTextureName(GameMgr.GetIns().GetDataMgrIns().GetEnemySkinId()), ResourcesManager.AssetLoadPathType.ClassCharaName, true), true, false) as Texture;


                // Resetting positions here, not only in Init, lets a second run start from the
                // same layout even after the exit tweens have moved everything.
                UserPanelP.transform.localPosition = DefaultPosDict["UserPanelP"];
                UserPanelE.transform.localPosition = DefaultPosDict["UserPanelE"];
                CharP.transform.localPosition = DefaultPosDict["CharP"];
                CharE.transform.localPosition = DefaultPosDict["CharE"];
                NameP.transform.localPosition = DefaultPosDict["NameP"];
                NameE.transform.localPosition = DefaultPosDict["NameE"];
                // The cards start 1000 units below their rest spots, so the deal step can slide
                // them up into view.
                CardP.transform.localPosition = DefaultPosDict["CardP"] + Vector3.down * 1000.0f;
                CardE.transform.localPosition = DefaultPosDict["CardE"] + Vector3.down * 1000.0f;
                TurnLabel.transform.localPosition = DefaultPosDict["TurnLabel"];

                // All versus widgets start transparent and are faded in by later steps.
                BgBlack.alpha = 0.0f;
                CharP.alpha = 0;
                CharE.alpha = 0;
                NameP.alpha = 0;
                NameE.alpha = 0;
                VsArcane.alpha = 0.0f;
                VsLine.alpha = 0.0f;
                VsTitle.alpha = 0.0f;
                // Undoes the gray tint that the reveal step puts on CardE in an earlier run.
                CardP.color = Color.white;
                CardE.color = Color.white;
                TurnLabel.alpha = 0.0f;

                // A zero-duration tween drops the user panels straight to alpha 0.
                TweenAlpha.Begin(UserPanelP.gameObject, 0.0f, 0.0f);
                TweenAlpha.Begin(UserPanelE.gameObject, 0.0f, 0.0f);

                // The exit step scales VsArcane up to 5, so its scale must go back to 1 before the
                // next entrance.
                VsArcane.transform.localScale = Vector3.one;

                // ラベル
                CardLabelP.text = Data.SystemText.Get("Battle_0430");       // 「先攻」
                // These labels are cleared when the cards turn to their backs, then rewritten at
                // the reveal according to turn order.
                CardLabelE.text = Data.SystemText.Get("Battle_0431");       // 「後攻」

                // Made visible last, so the reset state is the first frame anyone sees.
                MainPanel.alpha = 1.0f;
            }),
            InstantVfx.Create(() =>
            {
                // タイトル表示
                TweenAlpha.Begin(VsTitle.gameObject, 0.3f, 1.0f);
                // The title starts ten times too large and shrinks to 1 over 0.3 with easeInCubic;
                // the 0.3 wait that follows matches this tween.
                VsTitle.transform.localScale = Vector3.one*10.0f;
                iTween.ScaleTo(VsTitle.gameObject,iTween.Hash("scale",Vector3.one,"time",0.3f,"islocal",true,"easetype",iTween.EaseType.easeInCubic));
            }),

            WaitVfx.Create(0.3f),

            InstantVfx.Create(() =>
            {
                // 背景スクリーン
                TweenAlpha.Begin(BgBlack.gameObject, 0.3f, 0.5f);

                // 相手を表示
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.BATTLE_START_VS);
                // The VS effect spawns at the world origin, with the versus sound played just
                // before it.
                GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_START_VS_1, Vector3.zero);
                TweenAlpha.Begin(VsLine.gameObject,0.3f,1.0f);
                // The line starts at one tenth of its width and stretches to full in 0.3.
                VsLine.transform.localScale = new Vector3(0.1f,1.0f,1.0f);
                iTween.ScaleTo(VsLine.gameObject,iTween.Hash("scale",Vector3.one,"time",0.3f,"islocal",true,"easetype",iTween.EaseType.easeOutQuad));

                TweenAlpha.Begin(VsArcane.gameObject, 0.3f, 1.0f);
                VsArcane.transform.localRotation = Quaternion.identity;
                VsArcane.transform.localScale = Vector3.one*0.1f;
                iTween.ScaleTo(VsArcane.gameObject,iTween.Hash("scale",Vector3.one,"time",0.3f,"islocal",true,"easetype",iTween.EaseType.easeInOutQuad));
                // The 360-degree spin lasts 2.0, the same length as the wait after this step, so
                // the emblem settles just as the exit starts.
                iTween.RotateAdd(VsArcane.gameObject,iTween.Hash("z",360.0f,"time",2.0f,"islocal",true,"easetype",iTween.EaseType.easeOutExpo));

                TweenAlpha.Begin(CharP.gameObject, 0.3f, 1.0f);
                TweenAlpha.Begin(CharE.gameObject, 0.3f, 1.0f);
                // Each character starts 500 units out, P to the right and E to the left, and
                // slides home over 0.5 with easeOutExpo.
                CharP.transform.localPosition = DefaultPosDict["CharP"] + Vector3.right * 500.0f;
                CharE.transform.localPosition = DefaultPosDict["CharE"] + Vector3.left * 500.0f;
                iTween.MoveTo(CharP.gameObject,iTween.Hash("position",DefaultPosDict["CharP"],"time",0.5f,"islocal",true,"easetype",iTween.EaseType.easeOutExpo));
                iTween.MoveTo(CharE.gameObject,iTween.Hash("position",DefaultPosDict["CharE"],"time",0.5f,"islocal",true,"easetype",iTween.EaseType.easeOutExpo));

                // Names follow the characters with a 0.1 delay on both fade and move, from a
                // shorter 200-unit offset.
                TweenAlpha.Begin(NameP.gameObject, 0.3f, 1.0f).delay = 0.1f;
                TweenAlpha.Begin(NameE.gameObject, 0.3f, 1.0f).delay = 0.1f;
                NameP.transform.localPosition = DefaultPosDict["NameP"] + Vector3.right * 200.0f;
                NameE.transform.localPosition = DefaultPosDict["NameE"] + Vector3.left * 200.0f;
                iTween.MoveTo(NameP.gameObject,iTween.Hash("position",DefaultPosDict["NameP"],"time",0.5f,"delay",0.1f,"islocal",true,"easetype",iTween.EaseType.easeOutExpo));
                iTween.MoveTo(NameE.gameObject,iTween.Hash("position",DefaultPosDict["NameE"],"time",0.5f,"delay",0.1f,"islocal",true,"easetype",iTween.EaseType.easeOutExpo));


                TweenAlpha.Begin(UserPanelP.gameObject, 0.3f, 1.0f);
                TweenAlpha.Begin(UserPanelE.gameObject, 0.3f, 1.0f);
                // The user panels enter from the side opposite their character: P from the left, E
                // from the right.
                UserPanelP.transform.localPosition = DefaultPosDict["UserPanelP"] + Vector3.left * 500.0f;
                UserPanelE.transform.localPosition = DefaultPosDict["UserPanelE"] + Vector3.right * 500.0f;
                iTween.MoveTo(UserPanelP.gameObject,iTween.Hash("position",DefaultPosDict["UserPanelP"],"time",0.5f,"islocal",true,"easetype",iTween.EaseType.easeOutExpo));
                iTween.MoveTo(UserPanelE.gameObject,iTween.Hash("position",DefaultPosDict["UserPanelE"],"time",0.5f,"islocal",true,"easetype",iTween.EaseType.easeOutExpo));
            }),

            WaitVfx.Create(2.0f),

            InstantVfx.Create(() =>
            {
                // Darkens the background from 0.5 to 0.9 for the card phase.
                TweenAlpha.Begin(BgBlack.gameObject, 0.3f, 0.9f);

                TweenAlpha.Begin(VsTitle.gameObject, 0.3f, 0.0f);
                iTween.ScaleTo(VsTitle.gameObject, iTween.Hash("scale", Vector3.one * 2.0f, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.easeInExpo));

                TweenAlpha.Begin(VsArcane.gameObject, 0.3f, 0.0f);
                iTween.ScaleTo(VsArcane.gameObject, iTween.Hash("scale", Vector3.one * 5.0f, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.easeInExpo));

                TweenAlpha.Begin(NameP.gameObject, 0.3f, 0.0f);
                // This MoveTo sets only x, so the names leave sideways by 200 in the direction
                // opposite to their entry.
                iTween.MoveTo(NameP.gameObject, iTween.Hash("x", DefaultPosDict["NameP"].x - 200.0f, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInExpo));

                TweenAlpha.Begin(NameE.gameObject, 0.3f, 0.0f);
                iTween.MoveTo(NameE.gameObject, iTween.Hash("x", DefaultPosDict["NameE"].x + 200.0f, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInExpo));


                TweenAlpha.Begin(UserPanelP.gameObject, 0.3f, 0.0f);
                // The user panels also reverse direction on exit, with P moving right and E moving
                // left, in 0.3 rather than 0.5.
                iTween.MoveTo(UserPanelP.gameObject, iTween.Hash("x",  DefaultPosDict["UserPanelP"].x + 200.0f, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.easeInExpo));

                TweenAlpha.Begin(UserPanelE.gameObject, 0.3f, 0.0f);
                iTween.MoveTo(UserPanelE.gameObject, iTween.Hash("x",  DefaultPosDict["UserPanelE"].x - 200.0f, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.easeInExpo));
            }),

            InstantVfx.Create(()=>
            {
                // カード対戦演出
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.DRAW);

                // No wait separates this step from the exit step, so the cards deal while the
                // fade-out is still playing.
                CardP.spriteName = CardFrontSpriteName;
                CardE.spriteName = CardFrontSpriteName;

                // カードを出現させる
                iTween.MoveTo(CardP.gameObject, iTween.Hash(
                        "position", DefaultPosDict["CardP"],
                        "time", 0.4f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeOutExpo
                    ));
                // CardE's 0.05 delay staggers it just behind CardP; the center move below uses the
                // same stagger.
                iTween.MoveTo(CardE.gameObject, iTween.Hash(
                        "position", DefaultPosDict["CardE"],
                        "time", 0.4f,
                        "delay", 0.05f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeOutExpo
                    ));
            }),

            WaitVfx.Create(0.5f),

            InstantVfx.Create(()=>
            {
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_CARD_MOVE_SINGLE_1);

                // カードを中央に持ってくる
                iTween.MoveTo(CardP.gameObject, iTween.Hash(
                        "position", Vector3.zero,
                        "time", 0.3f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeInOutCubic
                    ));
                // Both cards meet at the local origin and overlap there.
                iTween.MoveTo(CardE.gameObject, iTween.Hash(
                        "position", Vector3.zero,
                        "time", 0.3f,
                        "delay", 0.05f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeInOutCubic
                    ));

                // 少し押し出す
                iTween.ScaleTo(CardP.gameObject, iTween.Hash(
                        "scale", new Vector3(0.01f, 1.2f, 1.0f),
                        "time", 0.1f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeInQuad
                    ));
                iTween.ScaleTo(CardE.gameObject, iTween.Hash(
                        "scale", new Vector3(0.01f, 1.2f, 1.0f),
                        "time", 0.1f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeInQuad
                    ));
            }),

            WaitVfx.Create(0.1f),

            InstantVfx.Create(()=>
            {
                // 裏のスプライトに変更する
                CardP.depth = 0;
                CardE.depth = 2;

                // The back faces carry no label text until the reveal.
                CardLabelP.text = string.Empty;
                CardLabelE.text = string.Empty;

                // The cards scale back to 1 while showing their backs, completing the flip.
                CardP.spriteName = CardBackSpriteName;
                CardE.spriteName = CardBackSpriteName;

                iTween.ScaleTo(CardP.gameObject, iTween.Hash(
                        "scale", Vector3.one,
                        "time", 0.1f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeOutQuad
                    ));
                iTween.ScaleTo(CardE.gameObject, iTween.Hash(
                        "scale", Vector3.one,
                        "time", 0.1f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeOutQuad
                    ));
            }),

            WaitVfx.Create(0.2f),

            InstantVfx.Create(()=>
            {
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_CARD_MOVE_SINGLE_2);

                // Random.value gives 0 to 1, so rot falls between -15 and 15. The curve runs from
                // the origin out through p1 (400 along rot) and p2 (100 the opposite way) and back
                // to the origin, sampled at 20 points, so the card swings out and returns.
                var rot = UnityEngine.Random.value * 30.0f - 15.0f;
                var p1 = MotionUtils.GetPositionByAngle(rot) * 400.0f;
                var p2 = MotionUtils.GetPositionByAngle(rot + 180.0f) * 100.0f;
                var path = MotionUtils.GetBezierCubic(Vector3.zero, p1, p2, Vector3.zero, 20);

                // カードがめくれる感じ
                iTween.MoveTo(CardP.gameObject, iTween.Hash(
                        "path", path,
                        "movetopath", false,
                        "time", 0.2f,
                        "islocal", true,
                        "easetype", iTween.EaseType.linear
                    ));
                // Negated control points mirror the curve, so CardE swings out opposite CardP and
                // both end back at the origin.
                path = MotionUtils.GetBezierCubic(Vector3.zero, p1 * -1.0f, p2 * -1.0f, Vector3.zero, 20);
                iTween.MoveTo(CardE.gameObject, iTween.Hash(
                        "path", path,
                        "movetopath", false,
                        "time", 0.2f,
                        "islocal", true,
                        "easetype", iTween.EaseType.linear
                    ));
            }),

            WaitVfx.Create(0.1f),

            InstantVfx.Create(()=>
            {
                // Swapped halfway through the 0.2 swing, while the cards are apart, so they come
                // back with the other card on top.
                CardP.depth = 2;
                CardE.depth = 0;
            }),

            WaitVfx.Create(0.1f),

            InstantVfx.Create(()=>
            {
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_CARD_MOVE_SINGLE_2);

                // Adding 180 sends this pass the opposite way, with shorter reach (320 and 80) and
                // a faster 0.16, then 0.12 on the next pass.
                var rot = UnityEngine.Random.value * 30.0f - 15.0f + 180.0f;
                var p1 = MotionUtils.GetPositionByAngle(rot) * 320.0f;
                var p2 = MotionUtils.GetPositionByAngle(rot + 180.0f) * 80.0f;
                var path = MotionUtils.GetBezierCubic(Vector3.zero, p1, p2, Vector3.zero, 20);

                // カードがめくれる感じ
                iTween.MoveTo(CardP.gameObject, iTween.Hash(
                        "path", path,
                        "movetopath", false,
                        "time", 0.16f,
                        "islocal", true,
                        "easetype", iTween.EaseType.linear
                    ));
                path = MotionUtils.GetBezierCubic(Vector3.zero, p1 * -1.0f, p2 * -1.0f, Vector3.zero, 20);
                iTween.MoveTo(CardE.gameObject, iTween.Hash(
                        "path", path,
                        "movetopath", false,
                        "time", 0.16f,
                        "islocal", true,
                        "easetype", iTween.EaseType.linear
                    ));
            }),

            WaitVfx.Create(0.08f),

            InstantVfx.Create(()=>
            {
                // Again halfway through the swing (0.08 of 0.16); after the pass at 454, CardP
                // ends on top with depth 2.
                CardP.depth = 0;
                CardE.depth = 2;
            }),

            WaitVfx.Create(0.08f),

            InstantVfx.Create(()=>
            {
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_CARD_MOVE_SINGLE_2);

                var rot = UnityEngine.Random.value * 30.0f - 15.0f;
                var p1 = MotionUtils.GetPositionByAngle(rot) * 320.0f;
                var p2 = MotionUtils.GetPositionByAngle(rot + 180.0f) * 80.0f;
                var path = MotionUtils.GetBezierCubic(Vector3.zero, p1, p2, Vector3.zero, 20);

                // カードがめくれる感じ
                iTween.MoveTo(CardP.gameObject, iTween.Hash(
                        "path", path,
                        "movetopath", false,
                        "time", 0.12f,
                        "islocal", true,
                        "easetype", iTween.EaseType.linear
                    ));
                path = MotionUtils.GetBezierCubic(Vector3.zero, p1 * -1.0f, p2 * -1.0f, Vector3.zero, 20);
                iTween.MoveTo(CardE.gameObject, iTween.Hash(
                        "path", path,
                        "movetopath", false,
                        "time", 0.12f,
                        "islocal", true,
                        "easetype", iTween.EaseType.linear
                    ));
            }),

            WaitVfx.Create(0.06f),

            InstantVfx.Create(()=>
            {
                CardP.depth = 2;
                CardE.depth = 0;
            }),

            WaitVfx.Create(0.06f),

            InstantVfx.Create(()=>
            {
                // The cards split to mirrored spots: CardP to (240, -160) and CardE to (-240,
                // 160).
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_CARD_MOVE_SINGLE_1);

                // 左上と右下に移動する
                iTween.MoveTo(CardP.gameObject, iTween.Hash(
                        "position", new Vector3(240, -160, 0),
                        "time", 0.3f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeOutExpo
                    ));
                iTween.MoveTo(CardE.gameObject, iTween.Hash(
                        "position", new Vector3(-240, 160, 0),
                        "time", 0.3f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeOutExpo
                    ));
            }),

            WaitVfx.Create(0.3f),

            InstantVfx.Create(()=>
            {
                // The same edge-on squash as the flip to the backs, so the sprite change in the
                // next step happens at the thinnest point.
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_CARD_MOVE_SINGLE_3);

                // 光る
                iTween.ScaleTo(CardP.gameObject, iTween.Hash(
                        "scale", new Vector3(0.01f, 1.2f, 1.0f),
                        "time", 0.1f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeInQuad
                    ));
                iTween.ScaleTo(CardE.gameObject, iTween.Hash(
                        "scale", new Vector3(0.01f, 1.2f, 1.0f),
                        "time", 0.1f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeInQuad
                    ));
            }),

            WaitVfx.Create(0.1f),

            InstantVfx.Create(()=>
            {
                // エフェクト
                GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_START_CARD_1, CardP.transform.position);

                // 表のスプライトに変更する
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.DRAW_CARD_OPEN);

                CardP.spriteName = CardFrontSpriteName;
                CardE.spriteName = CardFrontSpriteName;

                // When m_FirstFlg is set, the labels match the ones set at the start of the run;
                // otherwise the two card labels swap and TurnLabel uses Battle_0433 instead of
                // Battle_0432.
                if(BattleMgrBase.GetIns().m_FirstFlg)
                {
                    CardLabelP.text = Data.SystemText.Get("Battle_0430");
                    CardLabelE.text = Data.SystemText.Get("Battle_0431");
                    TurnLabel.text = Data.SystemText.Get("Battle_0432");
                }
                else
                {
                    CardLabelP.text = Data.SystemText.Get("Battle_0431");
                    CardLabelE.text = Data.SystemText.Get("Battle_0430");
                    TurnLabel.text = Data.SystemText.Get("Battle_0433");
                }

                TweenAlpha.Begin(TurnLabel.gameObject, 0.3f, 1.0f);
                // The turn label slides in from 50 units right of its rest spot while fading in.
                TurnLabel.transform.localPosition = DefaultPosDict["TurnLabel"] + Vector3.right * 50.0f;
                iTween.MoveTo(TurnLabel.gameObject,iTween.Hash("position",DefaultPosDict["TurnLabel"],"time",0.5f,"islocal",true,"easetype",iTween.EaseType.easeOutExpo));

                // CardE and its label are grayed in both turn-order cases; only the text decides
                // which side reads as first.
                TweenColor.Begin(CardE.gameObject, 0.1f, Color.gray);
                TweenColor.Begin(CardLabelE.gameObject, 0.1f, Color.gray);

                iTween.ScaleTo(CardP.gameObject, iTween.Hash(
                        "scale", Vector3.one,
                        "time", 0.1f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeOutQuad
                    ));
                iTween.ScaleTo(CardE.gameObject, iTween.Hash(
                        "scale", Vector3.one,
                        "time", 0.1f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeOutQuad
                    ));
            }),

            // 演出終了待機
            WaitVfx.Create(1.5f),

            InstantVfx.Create(()=>
            {
                // 演出終了
                TweenAlpha.Begin(BgBlack.gameObject, 0.1f, 0.0f);
                TweenAlpha.Begin(CardP.gameObject, 0.1f, 0.0f);
                TweenAlpha.Begin(CardE.gameObject, 0.1f, 0.0f);
                TweenAlpha.Begin(CharP.gameObject, 0.1f, 0.0f);
                TweenAlpha.Begin(CharE.gameObject, 0.1f, 0.0f);
                TweenAlpha.Begin(VsLine.gameObject, 0.1f, 0.0f);
                TweenAlpha.Begin(TurnLabel.gameObject, 0.1f, 0.0f);
            }),

            WaitVfx.Create(0.1f),

            InstantVfx.Create(()=>
            {
                // Unity runs Start only once per component, so a later run after reactivation
                // depends on the first step's reset and on the positions captured in the first
                // Start.
                this.gameObject.SetActive(false);
            })
        );
    }
}
