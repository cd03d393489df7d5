/*
 * Prepares the battle screen each time it opens: once global loading is done it creates the battle
 * manager, registers this screen's battle control with the game manager, loads the shared battle
 * prefabs on the first open only, sets up the enemy AI and waits on the battle loader. When the
 * loader reports completion, OnEndSetup is raised so listeners know the screen is ready.
 */
using System.Collections;
using Cute;

public class BattleUI : UIBase {

    /// <summary>
    /// セットアップ終了を通知
    /// </summary>
    public event System.Action OnEndSetup;

    /// <summary>
    /// Fetched on the first setup and reused on later opens.
    /// </summary>
    private GameMgr m_GameMgrIns = null;

    /// <summary>
    /// Cleared during the first setup, so the shared prefabs are loaded once per instance of this
    /// screen.
    /// </summary>
    bool isFirstLoad = true;

    [UnityEngine.SerializeField] private SBattleLoad m_SBattleLoad = null;

    [UnityEngine.SerializeField] private BattleControl m_BattleControl = null;

    public override void onFirstStart() {
        base.onFirstStart();

        UIManager.GetInstance().DestroyView(UIManager.ViewScene.MyPageSub);
    }

    protected override void onOpen() {
        base.onOpen();
        // Setup runs as a coroutine because it has to wait across frames for loading to finish.
        StartCoroutine(WaitForSetUp());
    }

    /// <summary>
    /// Polls once per frame until the global load flag is set, then runs the setup steps strictly
    /// in order.
    /// </summary>
    private IEnumerator WaitForSetUp() {

        while (!Global.IS_LOAD_ALLDONE) yield return null;

        if (m_GameMgrIns == null) {
            m_GameMgrIns = GameMgr.GetIns();
        }

        // A battle manager is created on every open, not only the first, before SetupEnemyAI is
        // called further down.
        m_GameMgrIns.CreateBattleMgr();

        GameMgr.GetIns().m_BattleCtrlIns = m_BattleControl;

        if (this.isFirstLoad) {
            this.isFirstLoad = false;

            // Awaited, so the enemy AI setup and the loader wait begin only after every prefab has
            // loaded.
            yield return StartCoroutine(InitBattleBase());
        }

        BattleMgrBase.GetIns().SetupEnemyAI();

        // The handler is attached before WaitCallBack so that a callback raised during that call
        // is still forwarded to OnEndSetup.
        m_SBattleLoad.OnEndWaitCallBack += () => this.OnEndSetup.Call();
        m_SBattleLoad.WaitCallBack();

    }

    /// <summary>
    /// Each load is awaited before the next one starts, so the prefabs load one at a time in the
    /// listed order.
    /// </summary>
    private IEnumerator InitBattleBase() {
        //基本的に使い回すプレハブはここで読み込みます

        //Cardに使うプレハブ
        yield return StartCoroutine(m_GameMgrIns.GetPrefabMgrIns().LoadAync("Prefab/CardDeco/SkillIcon"));
        yield return StartCoroutine(m_GameMgrIns.GetPrefabMgrIns().LoadAync("Prefab/CardDeco/Name"));
        yield return StartCoroutine(m_GameMgrIns.GetPrefabMgrIns().LoadAync("Prefab/CardDeco/SkillDisc"));
        yield return StartCoroutine(m_GameMgrIns.GetPrefabMgrIns().LoadAync("Prefab/CardDeco/DeathIcon"));

        //UIObject
        yield return StartCoroutine(m_GameMgrIns.GetPrefabMgrIns().LoadAync("Prefab/UI/Arrow"));
        yield return StartCoroutine(m_GameMgrIns.GetPrefabMgrIns().LoadAync("Prefab/UI/ArrowEvo"));
        yield return StartCoroutine(m_GameMgrIns.GetPrefabMgrIns().LoadAync("Prefab/UI/ArrowHead"));
        yield return StartCoroutine(m_GameMgrIns.GetPrefabMgrIns().LoadAync("Prefab/UI/AlertDialogue"));
        yield return StartCoroutine(m_GameMgrIns.GetPrefabMgrIns().LoadAync("Prefab/UI/BattleStart"));
        yield return StartCoroutine(m_GameMgrIns.GetPrefabMgrIns().LoadAync("Prefab/UI/BattleResultNew"));
        yield return StartCoroutine(m_GameMgrIns.GetPrefabMgrIns().LoadAync("Prefab/UI/StatusPanelP"));
        yield return StartCoroutine(m_GameMgrIns.GetPrefabMgrIns().LoadAync("Prefab/UI/StatusPanelE"));
        yield return StartCoroutine(m_GameMgrIns.GetPrefabMgrIns().LoadAync("Prefab/UI/DetailPanel"));
        yield return StartCoroutine(m_GameMgrIns.GetPrefabMgrIns().LoadAync("Prefab/UI/CharPanelP"));
        yield return StartCoroutine(m_GameMgrIns.GetPrefabMgrIns().LoadAync("Prefab/UI/CharPanelE"));
        yield return StartCoroutine(m_GameMgrIns.GetPrefabMgrIns().LoadAync("Prefab/UI/TurnPanel"));
        yield return StartCoroutine(m_GameMgrIns.GetPrefabMgrIns().LoadAync("Prefab/Container/BattleSubUI"));
        yield return StartCoroutine(m_GameMgrIns.GetPrefabMgrIns().LoadAync("Prefab/Menu/BattleMenuBG"));
        yield return StartCoroutine(this.m_GameMgrIns.GetPrefabMgrIns().LoadAync("Prefab/UI/MulliganInfo"));
        yield return StartCoroutine(this.m_GameMgrIns.GetPrefabMgrIns().LoadAync("Prefab/UI/DrawCardSelectInfo"));
        yield return StartCoroutine(this.m_GameMgrIns.GetPrefabMgrIns().LoadAync("Prefab/UI/SideLogP"));
        yield return StartCoroutine(this.m_GameMgrIns.GetPrefabMgrIns().LoadAync("Prefab/UI/SideLogE"));



    }
}
