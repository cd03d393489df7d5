/*
 * Animates newly created tokens being drawn. First the cards are stacked at a spawn point with an
 * entry effect. Next they fan out in an arc, each with its own effect, under one draw sound. Last,
 * the cards that ended up in hand are attached to the hand view and flipped, in parallel with a
 * skill or destroy step supplied by the caller. The constructor queues these three stages on
 * itself in order. GetSortTransforms computes the fan layout that CreateSpreadOutVfx tweens to,
 * and CreateAddTokensToHandVfx is static so it can build the hand stage by itself.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
    public class DrawTokenVfx : SequentialVfxPlayer
    {
        /// <summary>
        /// Target local position and Euler rotation for one card in the fan.
        /// </summary>
        class SortTransform
        {
            public Vector3 sortPosition;
            public Vector3 sortRotation;

            public SortTransform( Vector3 _sortPosition, Vector3 _sortRotation )
            {
                sortPosition = _sortPosition;
                sortRotation = _sortRotation;
            }
        }

        /// <summary>
        /// Z gap between stacked cards at the spawn point, so the stack order shows in depth.
        /// </summary>
        protected const float zSpawnOffset = 5.0f;

        public DrawTokenVfx(List<BattleCardBase> drawList, VfxBase spawnEffectVfx,
            EffectMgr.EffectType drawCardEffect, BattlePlayerBase selfBattlePlayer, VfxBase skillOrDestroyVfx)
        {
            // Last() throws on an empty list, so drawList needs at least one card.
            BattleCardBase lastToken = drawList.Last();

            // BattleCardViewは元いた場所に戻し、指定の回転を与えておく

            var playLand = SequentialVfxPlayer.Create();
            playLand.Register(InstantVfx.Create(() =>
            {
                // Iterating backwards gives the last card z offset 0 and pushes earlier cards
                // further along z: with three cards, index 2 sits at z -330, index 1 at -325 and
                // index 0 at -320.
                for (int cardIndex = drawList.Count - 1; cardIndex >= 0; cardIndex--)
                {
                    var token = drawList[cardIndex];
                    token.BattleCardView.GameObject.transform.localPosition = new Vector3( 0,-50,-330 + (drawList.Count - 1 - cardIndex) * zSpawnOffset );
                    token.BattleCardView.GameObject.transform.localRotation = Quaternion.Euler(-10,-5, 1.5f);
                }
            }));
            // The caller's spawn effect plays after the stack is placed and before the last token
            // is revealed.
            playLand.Register(spawnEffectVfx);
            playLand.Register(InstantVfx.Create(() =>
            {
                // Only the last token is shown at this point. It starts flipped about y and
                // rotates back to the stack rotation in 0.2 s, which the following wait matches.
                lastToken.transform.localRotation = Quaternion.Euler( 10,-180, 1.5f);
                lastToken.BattleCardView.GameObject.SetActive(true);
                iTween.RotateTo(lastToken.BattleCardView.GameObject, iTween.Hash("x", -10, "y", -5, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
            }));
            playLand.Register(WaitVfx.Create(0.2f));

            Register(playLand);

            //その後に並べます。
            Register(CreateSpreadOutVfx(drawList, drawCardEffect));

            //ドロートークンの場合は、手札に表示する
            Register(CreateAddTokensToHandVfx(drawList, selfBattlePlayer, skillOrDestroyVfx));
        }

        #region  生成したトークンを扇形に表示し、Vfxを鳴らす
        /// <summary>
        /// ディールトークンとディールと同時に発生するVfxを返す
        /// </summary>
        /// <param name="drawCardEffect">ディールトークンと同時に再生する事を意図しているため、引数で受け取る</param>
        private VfxBase CreateSpreadOutVfx(List<BattleCardBase> drawList, EffectMgr.EffectType drawCardEffect)
        {
            // Activates every drawn card, tweens the cards into the fan when there are several,
            // then starts each card's draw effect together with a single draw sound.
            SequentialVfxPlayer playSerialVfx = SequentialVfxPlayer.Create();

            // The layout is computed when the sequence is built, not when it plays, so the camera
            // rotation used for x is the one at build time.
            List<SortTransform> sortTransforms = GetSortTransforms(drawList);

            playSerialVfx.Register(InstantVfx.Create(() =>
            {
                for (int cardIndex = 0; cardIndex < drawList.Count; cardIndex++)
                {
                    ///ドローしたカードのviewを表示する
                    drawList[cardIndex].BattleCardView.GameObject.SetActive( true );
                }
            }));

           var playParallel = ParallelVfxPlayer.Create();
           var playEffectsAndSEParallel = ParallelVfxPlayer.Create();

            for (int cardIndex = 0; cardIndex < drawList.Count; cardIndex++)
            {
                // Copies the loop index so each lambda keeps its own card instead of the final
                // value of cardIndex.
                int id = cardIndex;
                // ディールMOVE
                playParallel.Register(InstantVfx.Create(() =>
                {
                    iTween.MoveTo(drawList[id].BattleCardView.GameObject, iTween.Hash("position", sortTransforms[id].sortPosition, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad));
                    iTween.RotateTo(drawList[id].BattleCardView.GameObject, iTween.Hash("rotation", sortTransforms[id].sortRotation, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad));
                }));

                //カードから出て来るエフェクトを同期で鳴らす
                playEffectsAndSEParallel.Register(InstantVfx.Create(() =>
                {
                    Effect effectIns = GameMgr.GetIns().GetEffectMgrIns().Start(drawCardEffect, drawList[id].transform.position, drawList[id].BattleCardView.GameObject);
                    effectIns.gameObject.transform.rotation = drawList[id].transform.rotation;
                }));
            }

            //同時に出す
            if ( drawList.Count > 1 )
            {
                // The fan move and its 0.15 s wait are queued only for two or more cards; a single
                // token stays where the stack placed it.
                playSerialVfx.Register( playParallel );
                playSerialVfx.Register( WaitVfx.Create( 0.15f ) );
            }


            // The draw sound plays once, alongside all per-card effects, whatever the number of
            // cards.
            ParallelVfxPlayer playParallel2 = ParallelVfxPlayer.Create();
            playParallel2.Register(InstantVfx.Create(() => GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_CMN_CARD_DRAW_4)));
            playParallel2.Register(playEffectsAndSEParallel);

            playSerialVfx.Register(playParallel2);

            playSerialVfx.Register(WaitVfx.Create(0.1f));

            return playSerialVfx;
        }

        /// <summary>
        /// Spreads the cards left to right across 200 units per gap, capped at 700, centred on x 0.
        /// The vertical offset bulges toward the middle of the fan, and the z rotation tilts from
        /// positive on the left to negative on the right.
        /// </summary>
        private List<SortTransform> GetSortTransforms(List<BattleCardBase> drawList)
        {
            List<SortTransform> sortTransforms = new List<SortTransform>();

            int tokenCount = drawList.Count;

            float maxSpreadHalfWidth = 700f;
            float tokenSpreadInterval = 200f;

            float pos01;
            float normalizedOffset;
            float y;
            // Example: 3 tokens give min(400, 700) = 400, so x runs -200, 0, 200; 5 or more tokens
            // hit the 700 cap, and a single token gets width 0 and sits at x 0.
            float spreadHalfWidth = Mathf.Min( tokenSpreadInterval * (tokenCount - 1), maxSpreadHalfWidth );

            const float rotationScale = 45f;
            // The total z tilt grows by 3 degrees per card: 3 tokens span 9 degrees, so the z
            // rotations are 4.5, 0 and -4.5.
            float rotationPhaseSpan = tokenCount * 3.0f;
            for (int cardIndex = 0; cardIndex < tokenCount; cardIndex++)
            {
                //順方向
                if (tokenCount > 1)
                    pos01 = (float)cardIndex / (tokenCount - 1);
                else
                    pos01 = 0.0f;

                // Positions in the first half go through easeOutCirc and those in the second half
                // through easeInCirc, each scaled into its own half of the 0 to 1 range.
                if(pos01 < 0.5f)
                    normalizedOffset = MotionUtils.GetEase(pos01 * 2, MotionUtils.EaseType.easeOutCirc) * (0.5f);
                else
                    normalizedOffset = MotionUtils.GetEase(pos01 * 2 - 1, MotionUtils.EaseType.easeInCirc) * (0.5f) + (0.5f);

                // An offset of 0.5 gives y 1, placed at height -5 after the scale of 45 and the
                // shift of -50; an offset of 0 or 1 gives y 0, placed at height -50.
                y = (1.0f - Mathf.Abs(normalizedOffset-0.5f)*2);

                Vector3 pos = new Vector3(
                    spreadHalfWidth * pos01 - (spreadHalfWidth * 0.5f), 
                    y * (rotationScale) - (50.0f), 
                    -330.0f);
                Vector3 rota = new Vector3( 
                    drawList[cardIndex].BattleCardView.m_BattleCamera.BattleCameraRot.x,
                    -5.0f, 
                    pos01 * -rotationPhaseSpan + rotationPhaseSpan*0.5f );

                sortTransforms.Add( new SortTransform( pos, rota ) );
            }

            return sortTransforms;
        }
        #endregion

        #region　トークン用の手札用Vfxを生成
        /// <summary>
        /// トークン用に新たに手札に追加するVfxを返す (新たに手札に追加された場合)
        /// </summary>
        public static VfxBase CreateAddTokensToHandVfx(List<BattleCardBase> drawList, BattlePlayerBase selfBattlePlayer, VfxBase destroyVfx)
        {
            SequentialVfxPlayer playVfx = SequentialVfxPlayer.Create();

            SequentialVfxPlayer playMoveAndEffectVfx = SequentialVfxPlayer.Create();
            ParallelVfxPlayer playCardFlip = ParallelVfxPlayer.Create();

            List<BattleCardBase> tokensAddedToHand = new List<BattleCardBase>();

            for (int cardIndex = 0; cardIndex < drawList.Count; cardIndex++)
            {
                BattleCardBase card = drawList[cardIndex];
                if (card.IsInHand)
                {
                    tokensAddedToHand.Add(card);

                    // card is a fresh local in each iteration, so each lambda attaches its own
                    // view.
                    playMoveAndEffectVfx.Register(InstantVfx.Create(() => selfBattlePlayer.BattleView.HandControl.AttachCardView(card.BattleCardView)));
                    playCardFlip.Register(card.BattleCardView.ShowHandCardInfo());
                }
            }

            // All collected views are added to the hand in one call lasting 0.3 s, matched by the
            // following wait, before the flips start together.
            playMoveAndEffectVfx.Register(InstantVfx.Create(() => selfBattlePlayer.BattleView.HandView.AddCardsToView(tokensAddedToHand.ConvertToViewList(), 0.3f)));
            playMoveAndEffectVfx.Register(WaitVfx.Create(0.3f));
            playMoveAndEffectVfx.Register(playCardFlip);

            ParallelVfxPlayer playEffectVfx = ParallelVfxPlayer.Create();
            playEffectVfx.Register(InstantVfx.Create(() =>
            {
                foreach (var card in tokensAddedToHand)
                {
                    // Clears the draw flag on each hand token once the flips have finished.
                    card.SetOnDraw(false);

                    // The player's own cards get a draw effect aligned to the card. Outside watch
                    // mode, opponent cards instead have their face labels and level-of-detail
                    // group disabled.
                    if (card.IsPlayer)
                    {
                        var getObjIns = GameMgr.EffectMgrIns().Start(EffectMgr.EffectType.CMN_CARD_DRAW_2, card.BattleCardView.Transform.position, null).GetGameObjIns();
                        getObjIns.transform.rotation = card.BattleCardView.Transform.rotation;
                    }
                    else if(!GameMgr.GetIns().IsWatchBattle)
                    {
                        var cardTple = card.GetComponent<CardTemplate>();
                        // Attack and life labels are disabled only for unit cards.
                        if(card.BattleCardView.CardInfo.IsUnit)
                        {
                            cardTple.NormalAtkLabelTemp.enabled = false;
                            cardTple.NormalLifeLabelTemp.enabled = false;
                        }
                        cardTple.CardNormalLodGroup.enabled = false;
                        cardTple.NormalCostLabelTemp.enabled = false;
                        cardTple.NormalNameLabelTemp.enabled = false;
                    }
                }
            }));
            playMoveAndEffectVfx.Register(playEffectVfx);

            ParallelVfxPlayer playParallelVfx = ParallelVfxPlayer.Create();
            playParallelVfx.Register(playMoveAndEffectVfx);
            playParallelVfx.Register(destroyVfx);

            playVfx.Register(playParallelVfx);
            return playVfx;
        }

        #endregion
    }
}
