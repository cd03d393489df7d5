/*
 * Builds the battle opening as one ordered sequence. The base constructor hides both card holders
 * and registers a loading stage (fade to black, class resource loads, life and PP reset for each
 * class, player resource loads), then calls the abstract RegisterOpeningVfx so the subclass
 * appends its stages behind it. The nested classes are the building blocks those overrides
 * combine: field pan with asset waits, versus screen, leader appearance with card holders flying
 * in, voices, EP panels and phase changes. DefaultOpeningVfx plays the full opening,
 * MidBattleOpeningVfx replaces the field pan with asset waits, a fade-in and BGM, and
 * RecoveryOpeningBeforeMulliganVfx goes from leader appearance to the mulligan phase.
 */
using System;
using System.Linq;
using Cute;
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
    /// <summary>オープニング全体のエフェクトを管理するクラスです。</summary>
    public abstract class OpeningVfx : SequentialVfxPlayer
    {
        /// <summary>ボイス再生待機時間</summary>
        protected const float VOICE_WAIT_TIME = 4.7F;
        /// <summary>背景オブジェクト</summary>
        protected readonly BackGroundBase _backGround;
        
        /// <summary>各オープニングVfxを登録します。</summary>
        public abstract void RegisterOpeningVfx(ClassBattleCardBase playerClass, ClassBattleCardBase enemyClass);
        
        /// <summary>リソースの読み込みと, 開始直後には表示しないエフェクトやプレイヤーの初期化を行うVfxを登録します。</summary>
        protected OpeningVfx(BackGroundBase backGround)
        {
            _backGround = backGround;
            var btlMgrIns = BattleMgrBase.GetIns();
            var battlePlayer = btlMgrIns.BattlePlayer;
            var battleEnemy = btlMgrIns.BattleEnemy;

            // Both holders stay hidden until the appearance steps re-enable them and fly their
            // children in.
            btlMgrIns.m_CardHolder.SetActive(false);
            btlMgrIns.m_ECardHolder.SetActive(false);

            // Both casts throw InvalidCastException if a player's Class is not a
            // ClassBattleCardBase.
            var playerClass = (ClassBattleCardBase)battlePlayer.Class;
            var enemyClass = (ClassBattleCardBase)battleEnemy.Class;
            // The black fade is the first registered step of the whole opening; each player's
            // LoadResources is called right now while this sequence is built, and only the vfx it
            // returns waits for its turn.
            Register(SequentialVfxPlayer.Create(
                InstantVfx.Create(() => UIManager.GetInstance().CreatFadeBlack()),
                playerClass.LoadResource(),
                enemyClass.LoadResource(),
                InitializeClassVfx(playerClass),
                InitializeClassVfx(enemyClass),
                battlePlayer.LoadResources(btlMgrIns.BattleResourceMgr),
                battleEnemy.LoadResources(btlMgrIns.BattleResourceMgr)));

            RegisterOpeningVfx(playerClass, enemyClass);
        }

        /// <summary>クラスのプロフィールを初期状態にするVfxを生成します。</summary>
        private VfxBase InitializeClassVfx(ClassBattleCardBase classBattleCard)
        {
            var battlePlayerBase = classBattleCard.SelfBattlePlayer;

            // Deferred: the life is read when this step runs, not when the vfx is built.
            var lifeVfx = InstantVfx.Create(() =>
            {
                classBattleCard.BattleCardView.UpdateLife(classBattleCard.Life);
                // Only a damaged class is recoloured, e.g. Life 15 of MaxLife 20; at full life the
                // label keeps its current colours. The colours come from the shared attack and
                // health helpers, given BaseMaxLife, Life and MaxLife.
                if (classBattleCard.Life < classBattleCard.MaxLife)
                {
                    var lifeLabel = classBattleCard.BattleCardView.CardTemplate.LifeLabelTemp;
                    lifeLabel.color = RefreshAttackVfx.GetParameterTextColor(classBattleCard.BaseMaxLife, classBattleCard.Life, classBattleCard.MaxLife);
                    lifeLabel.effectColor = RefreshHealthVfx.GetParameterHealthFrameColor(classBattleCard.BaseMaxLife, classBattleCard.Life, classBattleCard.MaxLife);
                }
            });
            // Unlike the life step, SetPpTotal is invoked immediately while the vfx is built,
            // re-applying the current PpTotal; only the vfx it returns is sequenced.
            var ppVfx = battlePlayerBase.SetPpTotal(battlePlayerBase.PpTotal, true);
            return SequentialVfxPlayer.Create(lifeVfx, ppVfx);
        }

        /// <summary>戦闘中に途中参加する場合などに使われる、UIを表示するためのVfxを生成します。</summary>
        public static VfxBase ShowBattleUIImmediatelyVfx(BattlePlayerBase battlePlayerBase, bool goFirst)
        {
            return InstantVfx.Create(() =>
            {
                var panelObject = battlePlayerBase.BattleView.StatusParentPanel;
                // The panel object must carry an IStatusPanelControl component; otherwise
                // GetComponent returns null and the calls below throw.
                var statusPanelControl = panelObject.GetComponent<IStatusPanelControl>();
                battlePlayerBase.HandControl.SetHandPosition();
                panelObject.SetActive(true);
                statusPanelControl.ShowStatus();
                statusPanelControl.ShowPpEp(goFirst);
                statusPanelControl.SetEp(battlePlayerBase.EvolveWaitTurnCount, battlePlayerBase.EvolCount);
                statusPanelControl.SetDeck(battlePlayerBase.DeckCardList.Count);
                statusPanelControl.SetGrave(battlePlayerBase.CemetaryList.Count);
            });
        }

        /// <summary>戦闘開始時にクラス全体を表示するエフェクトVfxを生成します。</summary>
        protected class OpeningFieldPanVfx : ParallelVfxPlayer
        {
            /// <summary>
            /// The constructor registers the fade-in, the field opening, a fixed 3-second wait and
            /// five resource-load waits on this one player. The same five waits appear in
            /// MidBattleOpeningVfx and RecoveryOpeningBeforeMulliganVfx, so changes to the asset
            /// list must be kept in step across all three.
            /// </summary>
            public OpeningFieldPanVfx(ClassBattleCardBase playerClass, ClassBattleCardBase enemyClass, BackGroundBase backGround)
            {
                Register(InstantVfx.Create(() => UIManager.GetInstance().CreatFadeOpen(null)));
                Register(InstantVfx.Create(backGround.StartFieldOpening));
                Register(WaitVfx.Create(3f));
                var skinId = GameMgr.GetIns().GetDataMgrIns().GetSkinId();
                // Skin ids are zero-padded to two digits for base and icon paths, e.g. 3 becomes
                // "03" and 12 stays "12"; name textures use DataMgr.GetNameTextureName instead.
                var sKinIdForFile = skinId.ToString("00");
                var enemyskinIdForFile = GameMgr.GetIns().GetDataMgrIns().GetEnemySkinId().ToString("00");
                // Both skins get base and name waits; only the enemy skin also gets an icon wait,
                // in the last registration.
                Register(new WaitLoadResourceVfx(Cute.Toolbox.ResourcesManager.GetAssetTypePath(sKinIdForFile, ResourcesManager.AssetLoadPathType.ClassCharaBase)));
                Register(new WaitLoadResourceVfx(Cute.Toolbox.ResourcesManager.GetAssetTypePath(enemyskinIdForFile, ResourcesManager.AssetLoadPathType.ClassCharaBase)));
                Register(new WaitLoadResourceVfx(Cute.Toolbox.ResourcesManager.GetAssetTypePath(DataMgr.GetNameTextureName(skinId), ResourcesManager.AssetLoadPathType.ClassCharaName)));
                Register(new WaitLoadResourceVfx(Cute.Toolbox.ResourcesManager.GetAssetTypePath(DataMgr.GetNameTextureName(GameMgr.GetIns().GetDataMgrIns().GetEnemySkinId()), ResourcesManager.AssetLoadPathType.ClassCharaName)));
                Register(new WaitLoadResourceVfx(Cute.Toolbox.ResourcesManager.GetAssetTypePath(enemyskinIdForFile, ResourcesManager.AssetLoadPathType.ClassCharaIcon)));
            }
        }

        /// <summary>開始直後に表示されるVERSUS画面を表示するエフェクトVfxを生成します。</summary>
        protected class OpeningVersusVfx : ParallelVfxPlayer
        {
            public OpeningVersusVfx()
            {
                var btlMgrIns = BattleMgrBase.GetIns();
                // CreateStartVfx is called when this object is constructed; its returned vfx is
                // the only step.
                Register(btlMgrIns.m_BattleStartControl.CreateStartVfx());
            }
        }

        /// <summary>プレイヤークラスとエネミークラスの登場エフェクト、効果音を再生し、カードが表示されるまでのVfxを生成します。</summary>
        protected class OpeningShowCharacterPanelVfx : SequentialVfxPlayer
        {
            public OpeningShowCharacterPanelVfx()
            {
                var playerBattlePlayerBase = BattleMgrBase.GetIns().BattlePlayer;
                var enemyBattlePlayerBase = BattleMgrBase.GetIns().BattleEnemy;
                var enemySkinId = GameMgr.GetIns().GetDataMgrIns().GetEnemySkinId();
                var skinId = GameMgr.GetIns().GetDataMgrIns().GetSkinId();

                // Both appearance animations and the leader-appear sound are grouped, then paired
                // at the end with the EP update in OpeningShowBattleUIVfx.
                var appearanceParallelVfx = ParallelVfxPlayer.Create();
                appearanceParallelVfx.Register(new OpeningPlayerCharacterAppearanceVfx());
                appearanceParallelVfx.Register(new OpeningEnemyCharacterAppearanceVfx());
                appearanceParallelVfx.Register(InstantVfx.Create(() => GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_APPEAR_LEADER)));

                Register(ParallelVfxPlayer.Create(appearanceParallelVfx, new OpeningShowBattleUIVfx()));
            }
        }

        /// <summary>プレイヤーとエネミーの登場ボイスを順に再生するVfxを生成します。</summary>
        protected class OpeningVoiceVfx : SequentialVfxPlayer
        {
            /// <summary>
            /// The enemy voice starts only after WaitVoiceEndVfx sees no voice playing; the enemy
            /// voice itself is not waited on, so this sequence ends as soon as it starts.
            /// </summary>
            public OpeningVoiceVfx()
            {
                Register(SequentialVfxPlayer.Create(
                    InstantVfx.Create(() => GameMgr.GetIns().GetSoundMgrIns().PlayVoice(Voice.TYPE.APPEAR, GameMgr.GetIns().GetDataMgrIns().GetSkinId())),
                    new WaitVoiceEndVfx(),
                    InstantVfx.Create(() => GameMgr.GetIns().GetSoundMgrIns().PlayVoice(Voice.TYPE.APPEAR, GameMgr.GetIns().GetDataMgrIns().GetEnemySkinId()))));
            }
        }

        /// <summary>
        /// Refreshes both status panels' EP display from each player's evolve wait turn count and
        /// evolve count.
        /// </summary>
        private class OpeningShowBattleUIVfx : SequentialVfxPlayer
        {
            public OpeningShowBattleUIVfx()
            {
                var playerBattlePlayerBase = BattleMgrBase.GetIns().BattlePlayer;
                var enemyBattlePlayerBase = BattleMgrBase.GetIns().BattleEnemy;

                Register(InstantVfx.Create(() =>
                {
                    playerBattlePlayerBase.StatusPanelControl.SetEp(playerBattlePlayerBase.EvolveWaitTurnCount,playerBattlePlayerBase.EvolCount);
                    enemyBattlePlayerBase.StatusPanelControl.SetEp(enemyBattlePlayerBase.EvolveWaitTurnCount,enemyBattlePlayerBase.EvolCount);
                }));
            }
        }

        /// <summary>
        /// Builds the player's leader entrance: an appear effect moves along a path ending at the
        /// class's position, the player card holder's children fly in, and after 0.5 seconds the
        /// field-set effect fires, the class object is activated and the camera shakes for 0.4
        /// seconds before ShakeComplete.
        /// </summary>
        private class OpeningPlayerCharacterAppearanceVfx : ParallelVfxPlayer
        {
            public OpeningPlayerCharacterAppearanceVfx()
            {
                var playerBattlePlayerBase = BattleMgrBase.GetIns().BattlePlayer;

                var skinId = GameMgr.GetIns().GetDataMgrIns().GetSkinId();
                Register(SequentialVfxPlayer.Create(
                    InstantVfx.Create(() =>
                    {
                        var effect = GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_CLASS_APPEAR_1, new Vector3(-1, -0.5f), null).GetGameObjIns();

                        // A random angle in degrees is turned into radians to offset the middle
                        // point passed to GetBezierQuad one unit from the spawn; e.g. 90 degrees
                        // gives (0, 1), straight above it, so the middle point differs on each
                        // run.
                        var tweenValue = UnityEngine.Random.value * 360f;
                        var bezierVertex = effect.transform.position + new Vector3(Mathf.Cos(tweenValue / 180 * Mathf.PI), Mathf.Sin(tweenValue / 180 * Mathf.PI), 0);
                        var pathes = MotionUtils.GetBezierQuad(effect.transform.position, bezierVertex, playerBattlePlayerBase.Class.transform.position, 10);
                        iTween.MoveTo(effect, iTween.Hash("path", pathes, "time", 0.4f, "easetype", iTween.EaseType.easeInQuad));
                    }),
                    InstantVfx.Create(() =>
                    {
                        var m_CardHolder = BattleMgrBase.GetIns().m_CardHolder;
                        m_CardHolder.SetActive(true);
                        for (int i = 0; i < m_CardHolder.transform.childCount; i++)
                        {
                            var card = m_CardHolder.transform.GetChild(i);
                            // Each child starts from a random local offset of about plus or minus
                            // 50 in x and y and -200 in z; the delay is (childCount - i) x 0.01 s,
                            // so with 5 children child 0 waits 0.05 s and child 4 waits 0.01 s,
                            // the last child moving first.
                            iTween.MoveFrom(card.gameObject, iTween.Hash("x", UnityEngine.Random.value * 100 - 50, "y", UnityEngine.Random.value * 100 - 50, "z", -200f, "time", 0.3f, "delay", (m_CardHolder.transform.childCount - i) * 0.01f,
                                "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
                        }
                    }),
                    WaitVfx.Create(0.5f),
                    InstantVfx.Create(() =>
                    {
                        playerBattlePlayerBase.m_BackGround.StartFieldSetEffect(playerBattlePlayerBase.Class.BattleCardView.Transform.position);
                        playerBattlePlayerBase.Class.GameObject.SetActive(true);
                    }),
                    playerBattlePlayerBase.Class.BattleCardView.m_BattleCamera.ShakeCamera(Vector3.one * 0.3f, 0.3f, 0),
                    WaitVfx.Create(0.4f),
                    playerBattlePlayerBase.Class.BattleCardView.m_BattleCamera.ShakeComplete()));
            }
        }

        /// <summary>
        /// Mirrors the player entrance from the opposite spawn point (1, 0.5) with the enemy card
        /// holder, but ends after activating the class object, with no camera shake.
        /// </summary>
        private class OpeningEnemyCharacterAppearanceVfx : ParallelVfxPlayer
        {
            public OpeningEnemyCharacterAppearanceVfx()
            {
                var enemyBattlePlayerBase = BattleMgrBase.GetIns().BattleEnemy;
                Register(SequentialVfxPlayer.Create(
                    InstantVfx.Create(() =>
                    {
                        var effect = GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_CLASS_APPEAR_1, new Vector3(1, 0.5f), null).GetGameObjIns();

                        var tweenValue = UnityEngine.Random.value * 360f;
                        var bezierVertex = effect.transform.position + new Vector3(Mathf.Cos(tweenValue / 180 * Mathf.PI), Mathf.Sin(tweenValue / 180 * Mathf.PI), 0);
                        var pathes = MotionUtils.GetBezierQuad(effect.transform.position, bezierVertex, enemyBattlePlayerBase.Class.transform.position, 10);
                        iTween.MoveTo(effect, iTween.Hash("path", pathes, "time", 0.4f, "easetype", iTween.EaseType.easeInQuad));
                    }),
                    InstantVfx.Create(() =>
                    {
                        var m_CardHolder = BattleMgrBase.GetIns().m_ECardHolder;
                        m_CardHolder.SetActive(true);
                        for (int i = 0; i < m_CardHolder.transform.childCount; i++)
                        {
                            var card = m_CardHolder.transform.GetChild(i);
                            iTween.MoveFrom(card.gameObject, iTween.Hash("x", UnityEngine.Random.value * 100 - 50, "y", UnityEngine.Random.value * 100 - 50, "z", -200f, "time", 0.3f, "delay", (m_CardHolder.transform.childCount - i) * 0.01f,
                                "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
                        }
                    }),
                    WaitVfx.Create(0.5f),
                    InstantVfx.Create(() =>
                    {
                        enemyBattlePlayerBase.m_BackGround.StartFieldSetEffect(enemyBattlePlayerBase.Class.BattleCardView.Transform.position);
                        enemyBattlePlayerBase.Class.GameObject.SetActive(true);
                    })));
            }
        }

        /// <summary>戦闘開始時にマリガンフェーズへ移行する処理のVfxを生成します。</summary>
        protected class OpeningMulliganVfx : SequentialVfxPlayer
        {
            public OpeningMulliganVfx()
            {
                var btlMgrIns = BattleMgrBase.GetIns();
                // ChangePhase is invoked when this object is constructed, not when the sequence
                // reaches it; only its returned vfx is deferred.
                var vfx = btlMgrIns.ChangePhase(btlMgrIns.PhaseCreator.CreateMulliganPhase());
                Register(vfx);
            }
        }

        /// <summary>マリガンフェーズを飛ばして戦闘開始処理のVfxを生成します。</summary>
        protected class OpeningStartBattleImmediatelyVfx : SequentialVfxPlayer
        {
            public OpeningStartBattleImmediatelyVfx()
            {
                // StartBattle is called only when this step runs, and its vfx is handed to
                // VfxMgr's sequential queue instead of this player, so this player's own work ends
                // with the hand-off.
                Register(InstantVfx.Create(() =>
                {
                    var btlMgrIns = BattleMgrBase.GetIns();
                    var realBattleVfx = btlMgrIns.StartBattle();
                    btlMgrIns.VfxMgr.RegisterSequentialVfx(realBattleVfx);
                }));
            }
        }

        /// <summary>PP/EPパネルを表示するVfxを生成します。</summary>
        protected class OpeningShowEPPanels : SequentialVfxPlayer
        {
            public OpeningShowEPPanels()
            {
                Register(InstantVfx.Create(() =>
                {
                    var btlMgrIns = BattleMgrBase.GetIns();
                    var player = btlMgrIns.BattlePlayer;
                    var enemy = btlMgrIns.BattleEnemy;

                    // Each side's own IsFirst is passed to its own panel.
                    player.StatusPanelControl.ShowPpEp(player.IsFirst);
                    enemy.StatusPanelControl.ShowPpEp(enemy.IsFirst);
                }));
            }
        }

        /// <summary>両クラスのカードを即座に表示するVfxを生成します。</summary>
        protected class OpeningShowClassPanelsImmediately : SequentialVfxPlayer
        {
            public OpeningShowClassPanelsImmediately()
            {
                Register(InstantVfx.Create(() =>
                {
                    var btlMgrIns = BattleMgrBase.GetIns();
                    var player = btlMgrIns.BattlePlayer;
                    var enemy = btlMgrIns.BattleEnemy;

                    // Only the class card objects are activated; card holders and status panels
                    // are left as they are.
                    player.Class.BattleCardView.GameObject.SetActive(true);
                    enemy.Class.BattleCardView.GameObject.SetActive(true);
                }));
            }
        }

        /// <summary>ボイス再生終了まで待つVfx</summary>
        protected class WaitVoiceEndVfx : VfxBase
        {
            /// <summary>
            /// Polled state: IsEnd is true whenever no voice is playing at the moment of reading,
            /// so it ends at once if none has started; the setter discards values so it cannot be
            /// forced.
            /// </summary>
            public override bool IsEnd { get { return !GameMgr.GetIns().GetSoundMgrIns().IsVoicePlaying(); } protected set { } }
        }
    }

    /// <summary>デフォルトのOpeningVfxを生成する</summary>
    public class DefaultOpeningVfx : OpeningVfx
    {
        /// <summary>コンストラクタ</summary>
        public DefaultOpeningVfx(BackGroundBase backGround) : base(backGround)
        {
        }

        /// <summary>各オープニングVfxを登録します。</summary>
        public override void RegisterOpeningVfx(ClassBattleCardBase playerClass, ClassBattleCardBase enemyClass)
        {
            // Order: field pan, then the versus and character branch alongside the delayed voice
            // branch, then hand positions for both players, then the EP panels.
            Register(new OpeningFieldPanVfx(playerClass, enemyClass, _backGround));
            Register(ParallelVfxPlayer.Create(
                SequentialVfxPlayer.Create(new OpeningVersusVfx(), new OpeningShowCharacterPanelVfx()),
                SequentialVfxPlayer.Create(
                    WaitVfx.Create(VOICE_WAIT_TIME),
                    new OpeningVoiceVfx()
                ))
            );
            Register(InstantVfx.Create(() =>
            {
                playerClass.SelfBattlePlayer.HandControl.SetHandPosition();
                enemyClass.SelfBattlePlayer.HandControl.SetHandPosition();
            }));
            Register(new OpeningShowEPPanels());
        }
    }


    /// <summary>バトル途中から始まる際のOpeningVfxを生成する</summary>
    public class MidBattleOpeningVfx : OpeningVfx
    {
        /// <summary>コンストラクタ</summary>
        public MidBattleOpeningVfx(BackGroundBase backGround) : base(backGround)
        {
        }

        /// <summary>各オープニングVfxを登録します。</summary>
        public override void RegisterOpeningVfx(ClassBattleCardBase playerClass, ClassBattleCardBase enemyClass)
        {
            // Same five asset waits as OpeningFieldPanVfx, but without its 3-second wait and field
            // opening; the fade-in and BGM follow the waits.
            var skinId = GameMgr.GetIns().GetDataMgrIns().GetSkinId();
            var sKinIdForFile = skinId.ToString("00");
            var enemyskinIdForFile = GameMgr.GetIns().GetDataMgrIns().GetEnemySkinId().ToString("00");
            Register(new WaitLoadResourceVfx(Cute.Toolbox.ResourcesManager.GetAssetTypePath(sKinIdForFile, ResourcesManager.AssetLoadPathType.ClassCharaBase)));
            Register(new WaitLoadResourceVfx(Cute.Toolbox.ResourcesManager.GetAssetTypePath(enemyskinIdForFile, ResourcesManager.AssetLoadPathType.ClassCharaBase)));
            Register(new WaitLoadResourceVfx(Cute.Toolbox.ResourcesManager.GetAssetTypePath(DataMgr.GetNameTextureName(skinId), ResourcesManager.AssetLoadPathType.ClassCharaName)));
            Register(new WaitLoadResourceVfx(Cute.Toolbox.ResourcesManager.GetAssetTypePath(DataMgr.GetNameTextureName(GameMgr.GetIns().GetDataMgrIns().GetEnemySkinId()), ResourcesManager.AssetLoadPathType.ClassCharaName)));
            Register(new WaitLoadResourceVfx(Cute.Toolbox.ResourcesManager.GetAssetTypePath(enemyskinIdForFile, ResourcesManager.AssetLoadPathType.ClassCharaIcon)));
            Register(InstantVfx.Create(() => UIManager.GetInstance().CreatFadeOpen(null)));
            Register(InstantVfx.Create(() => _backGround.PlayBgm()));
            // Unlike the default opening, no hand positioning or EP panel step follows this block.
            Register(ParallelVfxPlayer.Create(
                SequentialVfxPlayer.Create(new OpeningVersusVfx(),new OpeningShowCharacterPanelVfx()),
                SequentialVfxPlayer.Create(
                    WaitVfx.Create(VOICE_WAIT_TIME),
                    new OpeningVoiceVfx()
                ))
            );
        }
    }

    /// <summary>復帰後（エポフェイズから）等、カードの表示からとなるOpeningVfxを生成する。</summary>
    public class RecoveryOpeningBeforeMulliganVfx : OpeningVfx
    {
        public RecoveryOpeningBeforeMulliganVfx(BackGroundBase backGround) : base(backGround)
        {
        }

        /// <summary>各オープニングVfxを登録します。</summary>
        public override void RegisterOpeningVfx(ClassBattleCardBase playerClass, ClassBattleCardBase enemyClass)
        {
            // Goes from the asset waits straight to the leader appearance, with no versus screen,
            // voices or fade-in step here.
            var skinId = GameMgr.GetIns().GetDataMgrIns().GetSkinId();
            var sKinIdForFile = skinId.ToString("00");
            var enemyskinIdForFile = GameMgr.GetIns().GetDataMgrIns().GetEnemySkinId().ToString("00");
            Register(new WaitLoadResourceVfx(Cute.Toolbox.ResourcesManager.GetAssetTypePath(sKinIdForFile, ResourcesManager.AssetLoadPathType.ClassCharaBase)));
            Register(new WaitLoadResourceVfx(Cute.Toolbox.ResourcesManager.GetAssetTypePath(enemyskinIdForFile, ResourcesManager.AssetLoadPathType.ClassCharaBase)));
            Register(new WaitLoadResourceVfx(Cute.Toolbox.ResourcesManager.GetAssetTypePath(DataMgr.GetNameTextureName(skinId), ResourcesManager.AssetLoadPathType.ClassCharaName)));
            Register(new WaitLoadResourceVfx(Cute.Toolbox.ResourcesManager.GetAssetTypePath(DataMgr.GetNameTextureName(GameMgr.GetIns().GetDataMgrIns().GetEnemySkinId()), ResourcesManager.AssetLoadPathType.ClassCharaName)));
            Register(new WaitLoadResourceVfx(Cute.Toolbox.ResourcesManager.GetAssetTypePath(enemyskinIdForFile, ResourcesManager.AssetLoadPathType.ClassCharaIcon)));

            Register(new OpeningShowCharacterPanelVfx());

            var btlMgrIns = BattleMgrBase.GetIns();
            // As in OpeningMulliganVfx, ChangePhase runs now, while this opening is still being
            // constructed inside the base constructor; only the returned vfx waits behind the
            // appearance step.
            var vfx = btlMgrIns.ChangePhase(btlMgrIns.PhaseCreator.CreateMulliganPhase());
            Register(vfx);
        }
    }
}
