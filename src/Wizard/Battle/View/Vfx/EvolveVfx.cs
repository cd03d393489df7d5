/*
 * Builds a card's evolution animation as a timeline of steps that the constructor only registers
 * and does not run. Steps run in registration order; nested parallel groups run their children
 * together. The steps pass data through locals the lambdas capture. Loaded effect objects, the
 * card's saved local position and its computed field position are written by earlier steps and
 * read by later ones. Touch input is turned off at once in the constructor and turned back on only
 * by a step near the end, just before the in-play cards are rearranged.
 */
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
    /// <summary>
    /// 進化VFX
    /// </summary>
    public class EvolveVfx : SequentialVfxPlayer
    {
        /// <summary>
        /// Registers the whole sequence. Nothing visual happens here except the immediate
        /// TouchableSwitch(false). The isSkillEvo flag only decides whether the EP counter update
        /// steps are added.
        /// </summary>
        public EvolveVfx(BattleCardBase card, bool isSkillEvo, Wizard.Battle.Resource.IBattleResourceMgr resourceMgr)
        {
            // CardTemplate
            CardTemplate cardTemplate = card.GetComponent<CardTemplate>();
            Vector3 cardPos = Vector3.zero;

            // These stay null until the matching load step in the nested loading sequence runs.
            // The PlayEffectVfx steps read them through lambdas, so they see the loaded object
            // instead of the null held at construction.
            GameObject effect1GameObject = null;
            GameObject effect2GameObject = null;
            GameObject effect3GameObject = null;

            // カード表示位置
            Vector3 cardFinalGlobalPosition = Vector3.zero;

            // Runs right away rather than as a registered step, so input is blocked from
            // construction until the TouchableSwitch(true) step near the end is reached.
            TouchableSwitch(false);

            //-- カード詳細表示非表示
            this.Register(InstantVfx.Create(() =>
            {
                BattleMgrBase.GetIns().BattlePlayer.PlayerBattleView.HideDetailPanel();
            }));

            // CmnCardSelect再生
            this.Register(InstantVfx.Create(() =>
            {
                var effMgr = GameMgr.GetIns().GetEffectMgrIns();
                effMgr.Start(EffectMgr.EffectType.CMN_CARD_EVO_4, card.transform.position);
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_CMN_CARD_SELECT_3);
            }));

            // インターバル開始
            this.Register(InstantVfx.Create(() =>
            {
                // Marks the start of the measured evolution interval. The step that sets END near
                // the end closes it.
                Cute.Toolbox.DebugManager.DebugPage.m_EvolutionTimeType = Cute.DebugPage.CalcChangeTimeType.START;
            }));

            //-- 次の段階 進化orスキル進化

            var p = SequentialVfxPlayer.Create();

            // ローディング開始
            p.Register(InstantVfx.Create(() =>
            {
                UIManager.GetInstance().createInSceneLoading(true, true, true);
            }));

            // 前段階エフェクトとエフェクトと必要なリソースのロード
            var baseParameter = card.BaseParameter;
            // Uses only the first configured evolution effect path, or an empty string when the
            // array has none. The same value is later handed to BattleEffectPlaybackVfx.
            var path = baseParameter.EvolEffectPath.Length > 0 ? baseParameter.EvolEffectPath[0] : string.Empty;
            // Waits for the card's 2D effect asset and the three common evolution effects
            // together. Each effect callback stores its object in a captured local for later
            // PlayEffectVfx steps. The resource callback does nothing, because only the load
            // itself is needed.
            p.Register(ParallelVfxPlayer.Create(
                new WaitLoadResourceVfx(new string[]
                {
                    // カードに表示する立ち絵
                    Cute.Toolbox.ResourcesManager.GetAssetTypePath(path, Cute.ResourcesManager.AssetLoadPathType.Effect2D)
                }, () =>
                {
                }),
                new WaitLoadEffectVfx("cmn_card_evo_1", e =>
                {
                    effect1GameObject = e;
                }),
                new WaitLoadEffectVfx("cmn_card_evo_2", e =>
                {
                    effect2GameObject = e;
                }),
                new WaitLoadEffectVfx("cmn_card_evo_3", e =>
                {
                    effect3GameObject = e;
                })
            ));

            // ローディング終了
            p.Register(InstantVfx.Create(() =>
            {
                UIManager.GetInstance().closeInSceneLoading();
            }));

            // Nesting p as a single step keeps the loading screen open from before the loads until
            // after all of them finish, and holds back the rest of the timeline until then.
            this.Register(p);

            // 攻撃エフェクト停止
            this.Register(InstantVfx.Create(() => card.BattleCardView.BattleCardIconAnimations.StopAttackEffect()));

            // EpIcon更新 ※アクション中の演出は先に行わずエフェクト再生中に更新
            if (!isSkillEvo)
            {
                // The EP icon update and sprite change are only registered for a normal evolution.
                // A skill evolution leaves the EP display untouched.
                var selfPlayer = card.SelfBattlePlayer;
                this.Register(new UpdateEpVfx
                (
                    selfPlayer.BattleView,
                    selfPlayer.EvolCount, // ep増加
                    selfPlayer.EvolveWaitTurnCount  // 最大ep
                ));

                this.Register(new InstantVfx(() =>
                {
                    // Switches the EP icon sprite to its off state after the counter update step.
                    selfPlayer.BattleView.EpIcon.GetComponent<UISprite>().spriteName = "battle_icon_evo_off";
                }));
            }

            // エフェクト3 + 待機
            this.Register(SequentialVfxPlayer.Create(
                InstantVfx.Create(() =>
                {
                    GameObject ef;
                    // The effect starts at the EpIcon of whichever side owns the card: the
                    // player's EP panel or the enemy's.
                    if (card.IsPlayer)
                    {
                        ef = GameMgr.GetIns().GetEffectMgrIns()
                            .Start(
                            EffectMgr.EffectType.CMN_CARD_SET_4,
                            BattleMgrBase.GetIns().BattlePlayer.PlayerBattleView.EpPanel.transform.FindChild("EpIcon").gameObject.transform
                            .position).GetGameObjIns();
                    }
                    else
                    {
                        ef = GameMgr.GetIns().GetEffectMgrIns()
                            .Start(
                            EffectMgr.EffectType.CMN_CARD_SET_4,
                            BattleMgrBase.GetIns().BattleEnemy.BattleEnemyView.EpPanel.transform.FindChild("EpIcon").gameObject.transform
                            .position).GetGameObjIns();
                    }
                    // Picks a random angle in degrees for the curve's control point. Dividing by
                    // 180 and multiplying by PI converts it to radians for Cos and Sin.
                    float angle = UnityEngine.Random.value * 360; // カメラから見てXY平面での移動ベクトルの角度
                    // The control point is a unit-length offset from the world origin, not from
                    // the card. For example, angle 90 gives (0, 1, 0), so the effect bows upward
                    // on its way to the card.
                    Vector3 mid = Vector3.zero + new Vector3(Mathf.Cos(angle / 180 * Mathf.PI), Mathf.Sin(angle / 180 * Mathf.PI), 0); // 経由点
                    // Samples a quadratic Bezier curve from the EP icon through mid to the card.
                    // iTween then moves the effect along those nodes in 0.4 s, within the 0.5 s
                    // wait that follows.
                    Vector3[] nodes = MotionUtils.GetBezierQuad(ef.transform.position, mid, card.transform.position, 10);
                    GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BATTLE_EVOLVE);
                    iTween.MoveTo(ef, iTween.Hash("path", nodes, "time", 0.4f, "easetype", iTween.EaseType.easeInQuad));
                }),
                WaitVfx.Create(0.5f)
            ));

            // 進化セリフ
            var approachEvolCount = (card.SelfBattlePlayer._cumulativeEvolutionCount - 1) % 3 + 1;
            // Cycles the leader voice through three evolution lines using (count - 1) % 3 + 1.
            // Counts 1, 2, 3 map to 1, 2, 3, and 4 wraps to 1. A count of 0 gives -1 % 3 = -1 in
            // C#, plus 1 is 0, which falls to the default EVOLUTION_1.
            switch (approachEvolCount)
            {
                case 2:
                    this.Register(card.SelfBattlePlayer.Emotion.PlayEmotion(ClassCharaPrm.EmotionType.EVOLUTION_2, 1.5f));
                    break;
                case 3:
                    this.Register(card.SelfBattlePlayer.Emotion.PlayEmotion(ClassCharaPrm.EmotionType.EVOLUTION_3, 1.5f));
                    break;
                default:
                    this.Register(card.SelfBattlePlayer.Emotion.PlayEmotion(ClassCharaPrm.EmotionType.EVOLUTION_1, 1.5f));
                    break;
            }
            
            // カード枠無地に
            this.Register(InstantVfx.Create(() =>
            {
                // The hard cast throws InvalidCastException if the player's Class is not a
                // ClassBattleCardBase. StartIntoFrame later repeats the same cast.
                var classBattleCardBase = (ClassBattleCardBase)card.SelfBattlePlayer.Class;
                classBattleCardBase.ClassBattleCardView.StartOutFrame();
            }));

            this.Register(ParallelVfxPlayer.Create(
                InstantVfx.Create(() =>
                {
                    // Saves the card's local position when this step runs, not at construction.
                    // The restore step later puts the card back there.
                    cardPos = card.transform.localPosition;
                    card.BattleCardView.m_BackGround.SetShaderGlobalColorBG.ChangeGlobalShaderColorFadeIn();
                    // 所持カードをカメラ正面に配置して期待演出
                    card.transform.localRotation = Quaternion.Euler(new Vector3(-10, 180, 0));
                    // Flies the card to a fixed point in front of the camera over 0.5 s. It starts
                    // at a 180-degree Y rotation and turns to face the camera at the same time.
                    // These tweens may still be running when the later iTween.Stop call cuts them
                    // off.
                    iTween.MoveTo(
                        card.GameObject,
                        iTween.Hash(
                            "position", new Vector3(-0.25f, -0.25f, -1.2f),
                            "time", 0.5f,
                            "easetype", iTween.EaseType.easeInOutExpo));
                    iTween.RotateTo(
                        card.GameObject,
                        iTween.Hash(
                            "y", 0,
                            "time", 0.5f,
                            "easetype", iTween.EaseType.easeInOutExpo));
                }),
                // カメラ前方エフェクト
                new PlayEffectVfx(() => effect1GameObject, card.transform),
                WaitVfx.Create(0.25f)
            ));

            // バトルカードの見た目を切り替える
            this.Register(InstantVfx.Create(() =>
            {
                // Swaps the card to its normal card-face layout. The field-only meshes, skill icon
                // and in-play model are hidden while the card is shown up close.
                cardTemplate.NormalCardBaseMeshTemp.gameObject.SetActive(true);
                cardTemplate.CardNormalTemp.gameObject.SetActive(true);

                cardTemplate.AtkLabelTemp.transform.parent.gameObject.SetActive(false);
                cardTemplate.LifeLabelTemp.transform.parent.gameObject.SetActive(false);

                // 通常時のパラメータを表示
                cardTemplate.NormalAtkLabelTemp.gameObject.SetActive(true);
                cardTemplate.NormalLifeLabelTemp.gameObject.SetActive(true);

                cardTemplate.FieldNormalMeshTemp.gameObject.SetActive(false);
                cardTemplate.SkillIconTemp.gameObject.SetActive(false);

                // BattlecardのInPlayのモデルを非表示に
                card.BattleCardView.InPlayModelActive = false;
            }));

            // カードは奥に待避し、エフェクトの反応を見る
            this.Register(WaitVfx.Create(0.25f));

            // エフェクトヒット時の演出 + ヒット時の絵
            var p0 = ParallelVfxPlayer.Create();
            // Registers five camera shakes in parallel, one per i from 0 to 4. The first argument
            // grows as 0, 0.02, 0.04, 0.06, 0.08 on each axis, and the third grows by 0.1 per
            // step.
            for (var i = 0; i < 5; ++i)
            {
                p0.Register(card.BattleCardView.m_BattleCamera.ShakeCamera(Vector3.one * (i * 0.02f), 0.1f, i * 0.1f));
            }
            p0.Register(new PlayEffectVfx(() => effect2GameObject, card.transform));
            this.Register(p0);

            //-- ここから立ち絵変化時注意。進化タイミングでカメラ位置がもどる。

            this.Register(WaitVfx.Create(0.3f));

            // バトルカードの見た目をフィールドカードに
            this.Register(InstantVfx.Create(() =>
            {
                // 仮表示しているバトルカードを非表示にする
                card.BattleCardView.GameObject.transform.FindChild("CardObj").gameObject.SetActive(false);
                // Refreshes the battle card view with the card's current attack, life, cost and
                // name before the art change.
                card.BattleCardView.UpdateParameterView(card.Atk, card.Life, card.Cost, card.BaseParameter.CardName, card.IsOnField);
            }));

            // カードの絵差し替え
            {
                // The image swap runs before the labels are rewritten. The labels show the base
                // parameter's evolved attack and life, not the card's current values.
                this.Register(new EvolveImageChangeVfx(card, resourceMgr));
                this.Register(InstantVfx.Create(() =>
                {
                    cardTemplate.NormalAtkLabelTemp.text = baseParameter.EvoAtk.ToString();
                    cardTemplate.NormalLifeLabelTemp.text = baseParameter.EvoLife.ToString();

                    cardTemplate.AtkLabelTemp.transform.parent.gameObject.SetActive(false);
                    cardTemplate.LifeLabelTemp.transform.parent.gameObject.SetActive(false);

                    cardTemplate.SkillIconTemp.gameObject.SetActive(false);
                    cardTemplate.FieldNormalMeshTemp.gameObject.SetActive(false);
                    cardTemplate.FieldEvolMeshTemp.gameObject.SetActive(false);

                    // 仮のバトルカードを非表示にする
                    card.BattleCardView.GameObject.transform.FindChild("CardObj").gameObject.SetActive(false);

                    // BattleCardのInPlayのモデルを非表示に
                    card.BattleCardView.InPlayModelActive = false;
                }));
            }

            // カメラの振動の停止
            this.Register(card.BattleCardView.m_BattleCamera.ShakeComplete());

            // The snap, the spin and the third effect run together as one parallel group.
            var p1 = ParallelVfxPlayer.Create();
            // The wait after p1 reads this value at construction time. Since nothing in the shown
            // steps changes it, that wait is 1.3 s.
            var rotateBackTime = 0f;

            p1.Register(InstantVfx.Create(() =>
            {

                // Stops any tweens still running on the card, such as the earlier approach move
                // and turn, so they don't fight the hard position set and the new rotations.
                iTween.Stop(card.GameObject);
                // 所持カードをカメラ正面に配置して結果演出
                card.transform.position = new Vector3(-0.25f, -0.25f, -1.2f);
                card.transform.localRotation = Quaternion.Euler(new Vector3(-10f, 0f, 0f));
                // iTween RotateBy amounts are fractions of a full turn. 0.97 spins the card about
                // 349 degrees in 0.3 s. The second call adds 0.05, about 18 degrees, over 1.2 s
                // after a 0.3 s delay, so it starts as the fast spin ends.
                iTween.RotateBy(
                    card.GameObject,
                    iTween.Hash(
                        "y", 0.97f,
                        "time", 0.3f,
                        "easetype", iTween.EaseType.easeOutQuad)
                    );

                iTween.RotateBy(
                    card.GameObject,
                    iTween.Hash(
                        "y", 0.05f,
                        "time", 1.2f,
                        "delay", 0.3f,
                        "easetype", iTween.EaseType.easeOutQuad)
                    );
            }));

            p1.Register(new PlayEffectVfx(() => effect3GameObject, card.transform));
            this.Register(p1);

            // バトルカードの見た目をフィールドカードに
            this.Register(InstantVfx.Create(() =>
            {
                // 仮表示しているバトルカードを表示する
                card.BattleCardView.GameObject.transform.FindChild("CardObj").gameObject.SetActive(true);
            }));

            // 待機
            this.Register(WaitVfx.Create(1.3f - rotateBackTime));

            // カード枠を通常に
            this.Register(InstantVfx.Create(() =>
            {
                // Restores the normal frame that StartOutFrame replaced earlier in the sequence.
                var classBattleCardBase = (ClassBattleCardBase)card.SelfBattlePlayer.Class;
                classBattleCardBase.ClassBattleCardView.StartIntoFrame();
            }));

            this.Register(WaitVfx.Create(0.2f));

            // フィールドカードを元に戻す
            this.Register(InstantVfx.Create(() =>
            {
                card.BattleCardView.m_BackGround.SetShaderGlobalColorBG.ChangeGlobalShaderColorFadeOut();
                var se = GameMgr.GetIns().GetSoundMgrIns();
                se.PlaySe(Se.TYPE.SYS_SUMMON_CARD_DROP);
                // Puts the card back at the local position saved at the start of the close-up and
                // clears its rotation.
                card.transform.localPosition = cardPos;
                card.transform.rotation = Quaternion.identity;

                // 仮表示しているバトルカードをを非表示にする
                card.BattleCardView.GameObject.transform.FindChild("CardObj").gameObject.SetActive(false);

                // Starts the set effect at the same camera-front point the card was held at during
                // the close-up.
                var ef = GameMgr.GetIns().GetEffectMgrIns()
                    .Start(
                    EffectMgr.EffectType.CMN_CARD_SET_2,
                    new Vector3(-0.25f, -0.25f, -1.2f)
                    ).GetGameObjIns();
                ef.transform.rotation = Quaternion.identity;
            }));

            // カードをフィールドステートへ移行させる
            this.Register(new EvolveUnitMaskCardInPlayVfx(card.BattleCardView));

            // エフェクト3 + 待機
            this.Register(InstantVfx.Create(() =>
            {
                // The effect starts at the close-up point and is curved down to the card's slot in
                // the in-play view.
                var ef = GameMgr.GetIns().GetEffectMgrIns()
                    .Start(
                    EffectMgr.EffectType.CMN_CARD_SET_3,
                    new Vector3(-0.25f, -0.25f, -1.2f)
                    ).GetGameObjIns();
                float angle = UnityEngine.Random.value * 360; // カメラから見てXY平面での移動ベクトルの角度
                // Calculated only here, when the step runs, because the in-play layout may differ
                // from what it was at construction. Later steps read it through closures: the
                // field-set effect, the evolution effect factory, the card placement and the
                // landing effect.
                cardFinalGlobalPosition = card.SelfBattlePlayer.BattleView.InPlayView.GetPositionInView(card.BattleCardView);
                // Unlike the EP icon curve, the control point here is offset from the destination,
                // so the curve bends near the card's slot.
                Vector3 mid = cardFinalGlobalPosition + MotionUtils.GetPositionByAngle(angle);
                Vector3[] nodes = MotionUtils.GetBezierQuad(ef.transform.position, mid, cardFinalGlobalPosition, 10);
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_SUMMON_FALL);
                iTween.MoveTo(ef, iTween.Hash("path", nodes, "time", 0.4f, "easetype", iTween.EaseType.easeInQuad));
            }));
            this.Register(WaitVfx.Create(0.4f));

            // The shake's first argument scales with card cost. For example, cost 5 gives 0.15 on
            // each axis, for 0.3 s.
            this.Register(ParallelVfxPlayer.Create(
                card.BattleCardView.m_BattleCamera.ShakeCamera(Vector3.one * (card.Cost * 0.03f), 0.3f, 0),
                InstantVfx.Create(() => card.BattleCardView.m_BackGround.StartFieldSetEffect(cardFinalGlobalPosition))
            ));

            // 進化SE
            var evoEffectType = baseParameter.EvoEffectType;
            var evoSePath = baseParameter.EvolSePath.Length > 0 ? baseParameter.EvolSePath[0] : string.Empty;
            // The evolution effect step is built through a factory. The final position is passed
            // as a delegate, so the effect reads it when it plays, not when this line runs.
            this.Register(new BattleEffectPlaybackVfx(path, evoEffectType, evoSePath, effectBattle => new EvolveEffectBattleVfx(effectBattle, card.BattleCardView, resourceMgr, () => cardFinalGlobalPosition)));
            // Waits for the card's voice resource, keyed by its base card ID, before the evolution
            // voice line is played.
            this.Register(new WaitLoadVoiceResourceVfx(card.BattleCardView, baseParameter.BaseCardId.ToString()));
            this.Register(new PlayCRISoundVfx(card.BattleCardView, card.BattleCardView.VoiceInfo.EvoVoice));

            this.Register(ParallelVfxPlayer.Create(
                InstantVfx.Create(() =>
                {
                    // カードをカメラに近づけ、位置を戻す
                    var go = card.BattleCardView.GameObject;
                    // Random tilt of between -20 and 20 degrees on both X and Y for the card's
                    // lift toward the camera.
                    Vector3 rot = new Vector3(Random.value * 40 - 20, Random.value * 40 - 20, 0);
                    // Snaps the card into its slot, shows the skill icon and card object, then
                    // lifts it to z -0.2 over 0.2 s. The attack and health displays refresh in
                    // parallel with the lift.
                    go.transform.position = cardFinalGlobalPosition;

                    // パラメータ表示
                    cardTemplate.SkillIconTemp.gameObject.SetActive(true);

                    card.BattleCardView.GameObject.transform.FindChild("CardObj").gameObject.SetActive(true);

                    iTween.MoveTo(card.BattleCardView.GameObject,
                                  iTween.Hash("z", -0.2f,
                                              "time", 0.2f,
                                              "easetype", iTween.EaseType.easeOutQuad));
                    iTween.RotateTo(card.BattleCardView.GameObject,
                                  iTween.Hash("rotation", rot,
                                              "time", 0.2f,
                                              "easetype", iTween.EaseType.easeOutQuad));
                }),
                new RefreshAttackVfx(card.BattleCardView, card.Atk, card.MaxAtk, true),
                new RefreshHealthVfx(card.BattleCardView, card.Life, card.MaxLife, card.BaseMaxLife, false, null)
            ));

            this.Register(InstantVfx.Create(()=> GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_SUMMON_LANDING)));

            this.Register(InstantVfx.Create(() =>
            {
                // The landing effect is placed 0.02 below the card's final position.
                var pos = cardFinalGlobalPosition;
                pos.y -= 0.02f;
                GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_CARD_LANDING_1, pos);
            }));

            // Ends the camera shake started for the field set.
            this.Register(SequentialVfxPlayer.Create(
                // カメラの振動を戻す
                card.BattleCardView.m_BattleCamera.ShakeComplete()
            ));

            this.Register(InstantVfx.Create(() =>
            {
                // インターバル終了
                Cute.Toolbox.DebugManager.DebugPage.m_EvolutionTimeType = Cute.DebugPage.CalcChangeTimeType.END;
            }));

            this.Register(WaitVfx.Create(0.1f));

            this.Register(InstantVfx.Create(() =>
            {
                // Drops the card back to z 0 with a bounce over 0.5 s. It tilts to a new random
                // angle for 0.2 s, and the second RotateTo, delayed by that 0.2 s, springs it back
                // to zero rotation.
                Vector3 rot = new Vector3(Random.value * 40 - 20, Random.value * 40 - 20, 0);
                iTween.MoveTo(card.BattleCardView.GameObject,
                              iTween.Hash("z", 0f,
                                          "time", 0.5f,
                                          "easetype", iTween.EaseType.easeOutBounce));
                iTween.RotateTo(card.BattleCardView.GameObject,
                              iTween.Hash("rotation", rot,
                                          "time", 0.2f,
                                          "easetype", iTween.EaseType.easeInQuad));
                iTween.RotateTo(card.BattleCardView.GameObject,
                              iTween.Hash("rotation", Vector3.zero,
                                          "time", 0.5f,
                                          "delay", 0.2f,
                                          "easetype", iTween.EaseType.easeOutElastic));
            }));

            // カードポジションを戻すのを早かったように感じるので
            // 待ち時間を長く
            this.Register(WaitVfx.Create(0.3f));

            // スキル進化発動フラグを終了する
            this.Register(InstantVfx.Create(() => BattleMgrBase.GetIns().isSkillEvol = false));

            // タッチ操作を開始する
            this.Register(InstantVfx.Create(() => TouchableSwitch(true)));

            // InPlayを再配置
            this.Register(card.SelfBattlePlayer.BattleView.InPlayView.OneTimeRearrangeInplay(0.1f));
        }

        /// <summary>
        /// タッチ操作をオン/オフする
        /// </summary>
        void TouchableSwitch(bool on)
        {
            // Always sets touchability on the local player's view, even when the evolving card
            // belongs to the enemy.
            var battlePlayerView = BattleMgrBase.GetIns().BattlePlayer.PlayerBattleView;
            battlePlayerView.SetTouchable(on);

            // 自分のターン中かつタッチ可能ならばターン終了ボタンを表示する
            // 逆にタッチ操作を不可にする場合はボタンを非表示にする
            if (BattleMgrBase.GetIns().BattlePlayer.IsSelfTurn)
            {
                // The turn end button changes only during the player's own turn. When input
                // returns, it is shown in the state given by CanPlayerEndTurnImmediately.
                if (on)
                    battlePlayerView.TurnEndButtonUI.ShowBtn(battlePlayerView.CanPlayerEndTurnImmediately);
                else
                    battlePlayerView.TurnEndButtonUI.HideBtn();
            }
        }
    }
}
