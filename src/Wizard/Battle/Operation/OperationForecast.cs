/*
 * Turns touch events into board previews while the prediction-icon setting is on. Focusing an
 * attack target, choosing a play target, or selecting a skill or evolution-skill target runs that
 * operation on a simulated copy of both players. The copy is then compared with the real board to
 * attach death, banish or damage icons. The static BattleMgrBase.IsForecast flag is raised only
 * around each simulation or clear. Unfocus, cancel, play and end-of-touch events all wipe the
 * icons. If the simulation used a random skill, a random-skill notice is shown instead of icons.
 */
using System;
using System.Linq;
using Wizard.Battle.Card;
using Wizard.Battle.Controller.Udp;
using Wizard.Battle.Layer;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Operation
{
    public static class OperationForecast
    {
        /// <summary>
        /// Each call adds another set of handlers with +=, so calling Setup twice on one touch
        /// control would run every preview twice.
        /// </summary>
        public static void Setup(OldTouchControl touchControl, BattlePlayerPair pair, Resource.IBattleResourceMgr resourceMgr)
        {
            {
                // The inner block limits this variable to the two attack handlers; it remembers
                // which target is currently previewed.
                BattleCardBase focusedTargetCard = null;

                touchControl.OnFocusAttackTarget += (attackCard, targetCard) =>
                {
                    if (!PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.SHOW_PREDICTION_ICONS))
                        return NullVfx.GetInstance();

                    var vfxPlayer = SequentialVfxPlayer.Create();

                    // Old icons are cleared first only when focus moves to another target.
                    // SafeSimulate also clears before drawing icons, except when it shows the
                    // random-skill notice.
                    if (focusedTargetCard != targetCard)
                    {
                        VfxBase clearView = ClearView(pair);

                        vfxPlayer.Register(clearView);
                    }

                    focusedTargetCard = targetCard;

                    // SafeSimulate catches simulation exceptions, so the reset of the flag below
                    // is always reached.
                    BattleMgrBase.IsForecast = true;

                    VfxBase attackVfx = Attack(pair, attackCard, targetCard, resourceMgr);
                    vfxPlayer.Register(attackVfx);

                    BattleMgrBase.IsForecast = false;

                    return vfxPlayer;
                };

                touchControl.OnUnfocusAttackTarget += () =>
                {
                    // Forgetting the target makes the next focus clear the view even if it lands
                    // on the same card again.
                    focusedTargetCard = null;
                    return ClearViewImmediate(pair);
                };
            }

            touchControl.OnSelectPlayTargetCard += card =>
            {
                if (!PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.SHOW_PREDICTION_ICONS))
                    return NullVfx.GetInstance();

                // Cards whose play skill needs a chosen target get no preview here; a play with a
                // target is previewed through PlaySelectSkillTarget.
                if (card.Skills.HasWhenPlaySelectTargetSkill)
                    return NullVfx.GetInstance();

                //予測
                BattleMgrBase.IsForecast = true;

                VfxBase vfx = Play(pair, card, resourceMgr);

                BattleMgrBase.IsForecast = false;

                return vfx;
            };

            touchControl.OnCancelPlayTargetCard += () =>
            {
                return ClearViewImmediate(pair);
            };

            touchControl.OnPlayCard += () =>
            {
                return ClearViewImmediate(pair);
            };

            touchControl.OnFocusSkillTargetSelect += (actCard, targetCard) =>
            {
                if (!PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.SHOW_PREDICTION_ICONS))
                    return NullVfx.GetInstance();

                //予測
                BattleMgrBase.IsForecast = true;

                VfxBase vfx = PlaySelectSkillTarget(pair, actCard, targetCard, resourceMgr);

                BattleMgrBase.IsForecast = false;

                return vfx;
            };

            touchControl.OnUnfocusSkillTargetSelect += () =>
            {
                return ClearViewImmediate(pair);
            };

            touchControl.OnFocusEvolutionSkillTargetSelect += (actCard, targetCard) =>
            {
                if (!PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.SHOW_PREDICTION_ICONS))
                    return NullVfx.GetInstance();

                // The touchable state is read before the simulation so it can be put back
                // afterwards.
                var layer = BattleMgrBase.GetIns().BattlePlayer.PlayerBattleView;
                var b = layer.IsTouchable();
                //予測
                BattleMgrBase.IsForecast = true;

                VfxBase vfx = EvolveSelectSkillTarget(pair, actCard, targetCard, resourceMgr);

                BattleMgrBase.IsForecast = false;

                // Restores the touchable state read before the simulation.
                layer.SetTouchable(b);

                // On the player's own turn the turn-end button follows the restored state: it is
                // shown with the immediate-end flag if input was allowed, and hidden otherwise.
                if (BattleMgrBase.GetIns().BattlePlayer.IsSelfTurn)
                {
                    if (b)
                    {
                        layer.TurnEndButtonUI.ShowBtn(layer.CanPlayerEndTurnImmediately);
                    }
                    else
                    {
                        layer.TurnEndButtonUI.HideBtn();
                    }
                }

                return vfx;
            };

            touchControl.OnUnfocusEvolutionSkillTargetSelect += () =>
            {
                return ClearViewImmediate(pair);
            };

            touchControl.OnTouchProcesserBeforeEnd += () =>
            {
                return ClearViewImmediate(pair);
            };
        }

        private static VfxBase Attack(BattlePlayerPair pair, IBattleCardUniqueID attackCardId, IBattleCardUniqueID targetCardId, Resource.IBattleResourceMgr resourceMgr)
        {
            return SafeSimulate(pair, () => OperationSimulator.Attack(pair, attackCardId, targetCardId), resourceMgr);
        }

        /// <summary>
        /// Play passes null as the target, whereas PlaySelectSkillTarget passes the focused card.
        /// </summary>
        private static VfxBase Play(BattlePlayerPair pair, IBattleCardUniqueID playCardId, Resource.IBattleResourceMgr resourceMgr)
        {
            return SafeSimulate(pair, () => OperationSimulator.Play(pair, playCardId, null), resourceMgr);
        }

        private static VfxBase PlaySelectSkillTarget(BattlePlayerPair pair, IBattleCardUniqueID playCardId, IBattleCardUniqueID targetCardId, Resource.IBattleResourceMgr resourceMgr)
        {
            return SafeSimulate(pair, () => OperationSimulator.Play(pair, playCardId, targetCardId), resourceMgr);
        }

        private static VfxBase EvolveSelectSkillTarget(BattlePlayerPair pair, IBattleCardUniqueID evolutionCardId, IBattleCardUniqueID targetCardId, Resource.IBattleResourceMgr resourceMgr)
        {
            return SafeSimulate(pair, () => OperationSimulator.Evolve(pair, evolutionCardId, targetCardId), resourceMgr);
        }

        /// <summary>
        /// Runs the simulate delegate, which returns a forecast pair of players, and builds a
        /// parallel effect from the difference between the real and forecast boards.
        /// </summary>
        private static VfxBase SafeSimulate(BattlePlayerPair pair, Func<BattlePlayerPair> simulate, Resource.IBattleResourceMgr resourceMgr)
        {
            try
            {


                //カード操作を実行する
                BattlePlayerPair forecast = simulate();
                // Self is searched first, and the opponent only if no card of Self used a random
                // skill.
                BattleCardBase usedRandomSkillCard = FindUsedRandomSkillOriginalCard(pair.Self, forecast.Self);
                usedRandomSkillCard = usedRandomSkillCard ?? FindUsedRandomSkillOriginalCard(pair.Opponent, forecast.Opponent);

                //カード操作後の盤面からViewを更新する

                var vfx = ParallelVfxPlayer.Create();

                // A random skill makes the forecast only one possible outcome, so the notice
                // replaces the icons rather than being shown with them.
                if (usedRandomSkillCard != null)
                {
                    vfx.Register(ForecastRandomSkillUseCardVfx.Create(usedRandomSkillCard.BattleCardView, resourceMgr));
                    vfx.Register(ForecastRandomSkillUseMessageVfx.Create(resourceMgr));
                }
                else
                {
                    vfx.Register(ClearView(pair));
                    vfx.Register(UpdatePlayerView(pair.Self, forecast.Self, resourceMgr));
                    vfx.Register(UpdatePlayerView(pair.Opponent, forecast.Opponent, resourceMgr));
                }

                return vfx;
            }
            catch (Exception e)
            {
                // Any exception from simulation or view building is logged and becomes an empty
                // effect, so a failed preview shows nothing.
                Cute.Toolbox.DebugManager.LogError(e + "\n" + e.StackTrace);
            }
            return NullVfx.GetInstance();
        }

        /// <summary>
        /// Scans every zone of the forecast player. A card counts only if it is an
        /// IVirtualBattleCard with UsedRandomSkill set. The matching real card is returned by id,
        /// and Single throws unless exactly one real card matches.
        /// </summary>
        private static BattleCardBase FindUsedRandomSkillOriginalCard(BattlePlayerBase originalBattlePlayer, BattlePlayerBase forecastBattlePlayer)
        {
            BattleCardBase[] forecastBattlePlayerCardArray = GetForecastBattlePlayerCardArray(forecastBattlePlayer);

            for (int i = 0; i < forecastBattlePlayerCardArray.Length; i++)
            {
                BattleCardBase card = forecastBattlePlayerCardArray[i];

                var virtualCard = card as IVirtualBattleCard;
                if (virtualCard == null)
                    continue;

                if (virtualCard.UsedRandomSkill)
                {
                    return originalBattlePlayer.AllCards.Single(c => c.EquelsID(card));
                }
            }

            return null;
        }

        private static BattleCardBase[] GetForecastBattlePlayerCardArray(BattlePlayerBase forecastBattlePlayer)
        {
            // Counting first sizes the array exactly. For example, 3 hand, 4 class-and-board, 20
            // deck, 2 graveyard and 1 banished card give 30 slots, filled in that order.
            int count = forecastBattlePlayer.HandCardList.Count;
            count += forecastBattlePlayer.ClassAndInPlayCardList.Count;
            count += forecastBattlePlayer.DeckCardList.Count;
            count += forecastBattlePlayer.CemetaryList.Count;
            count += forecastBattlePlayer.BanishList.Count;

            var cards = new BattleCardBase[count];

            int lastIndex = 0;
            AddCardsToArray(cards, ref lastIndex, forecastBattlePlayer.HandCardList);
            AddCardsToArray(cards, ref lastIndex, forecastBattlePlayer.ClassAndInPlayCardList);
            AddCardsToArray(cards, ref lastIndex, forecastBattlePlayer.DeckCardList);
            AddCardsToArray(cards, ref lastIndex, forecastBattlePlayer.CemetaryList);
            AddCardsToArray(cards, ref lastIndex, forecastBattlePlayer.BanishList);

            return cards;
        }

        private static void AddCardsToArray(BattleCardBase[] targetArray, ref int arrayLastIndex, System.Collections.Generic.IList<BattleCardBase> cards)
        {
            for (int i = 0; i < cards.Count; i++)
            {
                // The index is shared through ref, so each list continues where the previous one
                // ended.
                targetArray[arrayLastIndex] = cards[i];
                arrayLastIndex++;
            }
        }

        /// <summary>
        /// Only the real player's class and board cards get icons, each chosen by where the same
        /// card id sits in the forecast. Graveyard means death; banished and no longer on board
        /// means banish; still on board with lower life means damage.
        /// </summary>
        private static VfxBase UpdatePlayerView(BattlePlayerBase originalBattlePlayer, BattlePlayerBase forecastedBattlePlayer, Resource.IBattleResourceMgr resourceMgr)
        {
            var vfx = ParallelVfxPlayer.Create();

            var originalCards = originalBattlePlayer.ClassAndInPlayCardList;
            //期待値を設定する為に設定前のカードのIDを検索し盤面の各組み込みを付け足していく
            for (int i = 0; i < originalCards.Count; i++)
            {
                BattleCardBase orgCard = originalCards[i];
                // The graveyard check comes first, and continue skips the other checks, so a dead
                // card never also gets a banish or damage icon.
                BattleCardBase findCard = forecastedBattlePlayer.CemetaryList.FindFromCardId(orgCard);
                if (findCard != null)
                {
                    //墓地におっている場合は死亡
                    vfx.Register(new ForecastDeathIconAttachVfx(orgCard.BattleCardView, resourceMgr));
                    continue;
                }

                findCard = forecastedBattlePlayer.BanishList.FindFromCardId(orgCard);
                if (findCard != null)
                {
                    //追放領域にいて　盤面にいない場合は
                    var bCard = forecastedBattlePlayer.ClassAndInPlayCardList.FindFromCardId(orgCard);
                    // A card found both in the banish list and on the board gets no icon at all.
                    if (bCard != null)
                    {
                        continue;
                    }
                    else
                    {
                        vfx.Register(new ForecastBanishIconAttachVfx(orgCard.BattleCardView, resourceMgr));
                        continue;
                    }
                }

                BattleCardBase battleCardBase = forecastedBattlePlayer.ClassAndInPlayCardList.FindFromCardId(orgCard);
                //上記に当てはまらず、かつ期待値計算を行っており、ヒットストップが入った前提のLifeの為ここで問題はないはず
                if (battleCardBase != null)
                {
                    //ダメージの差分を計算
                    int damage = orgCard.Life - battleCardBase.Life;

                    //ダメージを受けている場合
                    if (damage > 0)
                    {
                        vfx.Register(new ForecastDamageIconAttachVfx(damage, orgCard.BattleCardView, resourceMgr));
                    }
                }
            }

            return vfx;
        }

        /// <summary>
        /// Forecastデータを破棄してViewをキレイにする
        /// </summary>
        public static VfxBase ClearView(BattlePlayerPair pair)
        {
            ClearCardListView(pair.Self.ClassAndInPlayCardList);
            ClearCardListView(pair.Self.HandCardList);
            ClearCardListView(pair.Opponent.ClassAndInPlayCardList);

            return HideForecastRandomSkillUseMessageVfx.Create();
        }

        /// <summary>
        /// Does nothing when the setting is off; otherwise it clears with IsForecast raised only
        /// for the duration of ClearView.
        /// </summary>
        private static VfxBase ClearViewImmediate(BattlePlayerPair pair)
        {
            if (!PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.SHOW_PREDICTION_ICONS))
                return NullVfx.GetInstance();

            BattleMgrBase.IsForecast = true;

            var vfx = ClearView(pair);

            BattleMgrBase.IsForecast = false;

            return vfx;
        }

        private static void ClearCardListView(System.Collections.Generic.IList<BattleCardBase> cardList)
        {
            for (int i = 0; i < cardList.Count; i++)
            {
                BattleCardView view = cardList[i].BattleCardView;

                // Reserved attachments are checked too, so an icon reserved for attach but not yet
                // a child is also destroyed.
                var hasIcon = view.HasChild("forecast_icon")
                || view.HasReservedAttachChild("forecast_icon");

                if (hasIcon)
                    view.DestroyChild("forecast_icon");
            }
        }
    }
}
