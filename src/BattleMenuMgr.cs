/*
 * Builds and shows the pre-battle versus panel for the player and the opponent. DisplayBattleMenu
 * first calls InitializeBattleMenu. That method fills both user panels with name, battle point,
 * emblem, degree, rank, country and character art, then records each panel's resting local
 * position in defPosDict and moves the panels off it. DisplayBattleMenu then tweens the panels
 * back to those recorded positions and fades the user panel in. Opponent data comes from
 * RealTimeNetworkBattle in network battles and from the data manager's enemy class otherwise.
 */
using System.Collections.Generic;

using UnityEngine;
using Cute;
using Toolbox = Cute.Toolbox;
using Wizard;
using static Wizard.Data;
using static Wizard.ToolboxGame;
using ResourcesManager = Cute.ResourcesManager;

public class BattleMenuMgr : MonoBehaviour
{
    /// <summary>
    /// Emblem id loaded for the opponent's 256x256 emblem when the battle is not a network battle.
    /// </summary>
    public const int DEFAULT_EMBLEM_ID = 100000000;

    [SerializeField]
    private GameObject          UserPanel;
    /// <summary>
    /// UserPanelP and UserPanelE share one slot layout that InitializeBattleMenu relies on:
    /// labels[0] name, labels[1] battle point; textures[0] emblem, [1] degree, [2] rank icon, [3]
    /// country flag, [4] character name image. Reordering those widgets in the scene would put data
    /// in the wrong slots.
    /// </summary>
    [SerializeField]
    private NguiObjs            UserPanelP;
    [SerializeField]
    private NguiObjs            UserPanelE;
    [SerializeField]
    private GameObject          CharPanelP;
    [SerializeField]
    private GameObject          CharPanelE;
    [SerializeField]
    private UITexture           CharTextureP;
    [SerializeField]
    private UITexture           CharTextureE;
    private bool firstLoad = true;
    
    /// <summary>
    /// Resting local positions keyed "UserPanel", "CharPanelP" and "CharPanelE".
    /// InitializeBattleMenu writes them and DisplayBattleMenu reads them, so the keys must be
    /// written before any lookup or the dictionary throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string,Vector3> defPosDict = new Dictionary<string,Vector3>();

    public void DisplayBattleMenu()
    {
        // Must come before the tweens: it records the target positions and moves the panels to
        // their start offsets.
        this.InitializeBattleMenu();
        
        // Each MoveTo slides a panel from its offset back to the recorded position over 0.3 s in
        // local space; with easeOutExpo most of the motion happens early.
        iTween.MoveTo(UserPanel,iTween.Hash(new object[]{
                    "position",defPosDict["UserPanel"],
                    "time", 0.3f,
                    "islocal", true,
                    "easetype", iTween.EaseType.easeOutExpo}));
        iTween.MoveTo(CharPanelP,iTween.Hash(new object[]{
                    "position",defPosDict["CharPanelP"],
                    "time", 0.3f,
                    "islocal", true,
                    "easetype", iTween.EaseType.easeOutExpo}));
        iTween.MoveTo(CharPanelE,iTween.Hash(new object[]{
                    "position",defPosDict["CharPanelE"],
                    "time", 0.3f,
                    "islocal", true,
                    "easetype", iTween.EaseType.easeOutExpo}));
        // A zero-length tween to alpha 0 followed by a 0.3 s tween to 1 makes the user panel fade
        // in from fully transparent, whatever alpha it had before.
        TweenAlpha.Begin(UserPanel,0.0f,0.0f);
        TweenAlpha.Begin(UserPanel,0.3f,1.0f);
    }

    private void InitializeBattleMenu()
    {
        DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();
        
        // 名前セット
        UserPanelP.labels[0].text = PlayerStaticData.UserName.ToString();
        if( GameMgr.GetIns().m_isNetworkBattle )
        {
            // In network battles the opponent's name is passed through
            // VideoHostingUtil.GetUserNameHidden before display rather than shown as received.
            UserPanelE.labels[0].text = VideoHostingUtil.GetUserNameHidden( RealTimeNetworkBattle.GetOpponentName().ToString() );
        }
        else
        {
            // Offline there is no opponent user, so the label shows the character name of the
            // enemy class.
            UserPanelE.labels[0].text = GameMgr.GetIns().GetDataMgrIns().GetAllClassPrm( GameMgr.GetIns().GetDataMgrIns().GetEnemyClassId() ).GetClassCharaName();
        }

        // バトルポイントセット
        if( dataMgr.m_BattleType == DataMgr.BattleType.RANKBATTLE )
        {
            // Only rank battles show battle points; the opponent's value is read from
            // RealTimeNetworkBattle without checking m_isNetworkBattle. Other battle types hide
            // both labels.
            UserPanelP.labels[1].text = PlayerStaticData.UserBattlePoint.ToString();
            UserPanelE.labels[1].text = RealTimeNetworkBattle.GetOpponentBattlePoint().ToString();
        }
        else
        {
            UserPanelP.labels[1].gameObject.SetActive( false );
            UserPanelE.labels[1].gameObject.SetActive( false );
        }
        
        // アイコンセット
        PlayerStaticData.AttachUserEmblemTexture( UserPanelP.textures[0], PlayerStaticData.EmblemTexSize._256_256 );
        if( GameMgr.GetIns().m_isNetworkBattle )
        {
            // Opponent emblem id from the network session, loaded through the Emblem_256_256 asset
            // path.
            UserPanelE.textures[0].mainTexture = ResourcesManager.LoadObject<Texture>( ResourcesManager.GetAssetTypePath(
                                                            RealTimeNetworkBattle.GetOpponentEmblemId().ToString(),
                                                            Cute.ResourcesManager.AssetLoadPathType.Emblem_256_256,
                                                            true ), true, false );
        }
        else
        {
            // Offline opponents get the DEFAULT_EMBLEM_ID emblem. The path built with false is
            // used only for the IsLoadedAssetBundle check, and each branch loads the texture
            // through the path built with true.
            string path = ResourcesManager.GetAssetTypePath( BattleMenuMgr.DEFAULT_EMBLEM_ID.ToString(), Cute.ResourcesManager.AssetLoadPathType.Emblem_256_256, false );
            if( ResourcesManager.IsLoadedAssetBundle( path ) )
            {
                UserPanelE.textures[0].mainTexture = ResourcesManager.LoadObject<Texture>( ResourcesManager.GetAssetTypePath(
                                                                BattleMenuMgr.DEFAULT_EMBLEM_ID.ToString(),
                                                                Cute.ResourcesManager.AssetLoadPathType.Emblem_256_256,
                                                                true ), true, false );
            }
            else
            {
                UserPanelE.textures[0].mainTexture = ResourcesManager.LoadObject<Texture>( ResourcesManager.GetAssetTypePath(
                                                                BattleMenuMgr.DEFAULT_EMBLEM_ID.ToString(),
                                                                Cute.ResourcesManager.AssetLoadPathType.Emblem_256_256,
                                                                true ), true, false );
            }
        }
        
        // 階級アイコンセット
        PlayerStaticData.AttachUserDegreeTexture( UserPanelP.textures[1], PlayerStaticData.DegreeTexSize._256_64 );
        if( GameMgr.GetIns().m_isNetworkBattle )
        {
            UserPanelE.textures[1].mainTexture = ResourcesManager.LoadObject(ResourcesManager.GetAssetTypePath(
                                                            RealTimeNetworkBattle.GetOpponentDegreeId().ToString(),
                                                            Cute.ResourcesManager.AssetLoadPathType.Degree_256_64,
                                                            true ), true, false)as Texture;
        }
        else
        {
            // Degree, and further down the country flag, exist only for network opponents; offline
            // their widgets are deactivated.
            UserPanelE.textures[1].gameObject.SetActive( false );
        }
        
        // ランクアイコンセット
        if( dataMgr.m_BattleType == DataMgr.BattleType.RANKBATTLE )
        {
            PlayerStaticData.AttachUserRankTexture( UserPanelP.textures[2], PlayerStaticData.RankTexSize._64_64 );
            // Rank is formatted with "00", so rank 7 becomes "07" in the asset name; outside rank
            // battles both rank icons are hidden instead.
            UserPanelE.textures[2].mainTexture = ResourcesManager.LoadObject(ResourcesManager.GetAssetTypePath(
                                                            RealTimeNetworkBattle.GetOpponentRank().ToString( "00" ),
                                                            Cute.ResourcesManager.AssetLoadPathType.RankIcon_64_64,
                                                            true ), true, false)as Texture;
        }
        else
        {
            UserPanelP.textures[2].gameObject.SetActive( false );
            UserPanelE.textures[2].gameObject.SetActive( false );
        }
        
        // 国旗セット
        PlayerStaticData.AttachUserCountryTexture( UserPanelP.textures[3], PlayerStaticData.CountryTexSize._64_32 );
        if( GameMgr.GetIns().m_isNetworkBattle )
        {
            UserPanelE.textures[3].mainTexture = ResourcesManager.LoadObject(ResourcesManager.GetAssetTypePath(
                                                            RealTimeNetworkBattle.GetOpponentCountryCode().ToString(),
                                                            Cute.ResourcesManager.AssetLoadPathType.Country_64_32,
                                                            true ), true, false)as Texture;
        }
        else
        {
            UserPanelE.textures[3].gameObject.SetActive( false );
        }
        
        // キャラ名セット
        UserPanelP.textures[4].mainTexture = ResourcesManager.LoadObject<Texture>( ResourcesManager.GetAssetTypePath(
                                                                    DataMgr.GetNameTextureName( dataMgr.GetSkinId() ),
                                                                    Cute.ResourcesManager.AssetLoadPathType.ClassCharaName,
                                                                    true ), true, false );
        UserPanelE.textures[4].mainTexture = ResourcesManager.LoadObject<Texture>( ResourcesManager.GetAssetTypePath(
                                                                    DataMgr.GetNameTextureName( dataMgr.GetEnemySkinId() ),
                                                                    Cute.ResourcesManager.AssetLoadPathType.ClassCharaName,
                                                                    true ), true, false );
        
        // キャラテクスチャセット
        CharTextureP.mainTexture = ResourcesManager.LoadObject<Texture>( ResourcesManager.GetAssetTypePath(
                                                                    dataMgr.GetSkinId().ToString( "00" ),
                                                                    Cute.ResourcesManager.AssetLoadPathType.ClassCharaBase,
                                                                    true ), true, false );
        CharTextureE.mainTexture = ResourcesManager.LoadObject<Texture>( ResourcesManager.GetAssetTypePath(
                                                                    dataMgr.GetEnemySkinId().ToString( "00" ),
                                                                    Cute.ResourcesManager.AssetLoadPathType.ClassCharaBase,
                                                                    true ), true, false );

        // Positions are captured here, after the data is filled and before the offset, so they are
        // the scene's resting positions that the tweens return to.
        defPosDict["UserPanel"] = UserPanel.transform.localPosition;
        defPosDict["CharPanelP"] = CharPanelP.transform.localPosition;
        defPosDict["CharPanelE"] = CharPanelE.transform.localPosition;

        // Start offsets: user panel 50 units below, player character 300 left, enemy character 300
        // right; e.g. a panel resting at (0, 100, 0) starts at (0, 50, 0). Alpha is zeroed as well
        // so nothing shows before DisplayBattleMenu animates.
        UserPanel.transform.localPosition = defPosDict["UserPanel"] + Vector3.down * 50.0f;
        CharPanelP.transform.localPosition = defPosDict["CharPanelP"] + Vector3.left * 300.0f;
        CharPanelE.transform.localPosition = defPosDict["CharPanelE"] + Vector3.right * 300.0f;
        TweenAlpha.Begin(UserPanel,0.0f,0.0f);
    }
}
