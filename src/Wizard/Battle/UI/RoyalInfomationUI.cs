/*
 * Adds the class information panel for the legend-type class and its press-to-reveal card icons.
 * LoadResources queues a step, after the base class's loading, that builds the panel under the
 * given parent, wires its press and release to ShowIcon and HideIcon, and leaves it hidden; Show
 * and Hide then toggle it. SetUpEvent must store the player before any press, because both icon
 * handlers read that player's hand and in-play lists. Icons are created once per card view, kept
 * as a named child, and afterwards only switched on and off.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Wizard.Battle;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.UI
{
    //! クラスレジェンド情報UI
    public class RoyalInfomationUI : ClassInfomationUIBase
    {
        // 親
        private GameObject _infomationUI;
        private GameObject _royalIcon;
        BattlePlayerBase _player;
        /// <summary>
        /// View whose touchability gates ShowIcon; it is passed at construction and is separate
        /// from the player's own view.
        /// </summary>
        private BattlePlayerViewBase _SelfBattlePlayerView;

        public RoyalInfomationUI(BattlePlayerBase battlePlayerBase, BattlePlayerViewBase battlePlayerView)
        : base(battlePlayerBase)
        {
            _SelfBattlePlayerView = battlePlayerView;
        }

        /// <summary>
        /// Needs the LoadResources step to have run first, because _infomationUI is only assigned
        /// there.
        /// </summary>
        public override void Show()
        {
            base.Show();
            _infomationUI.SetActive(true);
        }

        public override void Hide()
        {
            base.Hide();
            _infomationUI.SetActive(false);
        }

        public override VfxBase LoadResources(Transform parent, bool isPlayer)
        {
            // Steps run in registration order, so the base resources are loaded before this panel
            // is built.
            var parallelVfxPlayer = new SequentialVfxPlayer();

            parallelVfxPlayer.Register(base.LoadResources(parent, isPlayer));

            //レジェンドの説明文
            parallelVfxPlayer.Register(
                InstantVfx.Create(() =>
                {
                    // ロード;
                    GameMgr.PrefabMgrIns().Load("UI/Battle/ClassInfomation_2");

                    // 子オブジェクト生成;
                    _infomationUI = NGUITools.AddChild(parent.gameObject, GameMgr.PrefabMgrIns().Get("UI/Battle/ClassInfomation_2"));

                    // 親を指定
                    _infomationUI.transform.parent = parent;
                    // localPosition is set after reparenting, so it is measured in the parent's
                    // space. The two position constants come from the base class.
                    _infomationUI.transform.localPosition = isPlayer ? PLAYER_CLASS_INFOMATION_POSITION : ENEMY_CLASS_INFOMATION_POSITION;

                    //レジェンドの説明文設定
                    _infomationUI.transform.FindChild("Label").GetComponent<UILabel>().text = Data.SystemText.Get("Battle_0435");

                    //ボタン押されたら
                    _infomationUI.GetComponent<WizardUIButton>().onPress.Add(new EventDelegate(ShowIcon));
                    // Press shows the icons and release hides them, so icons are visible only
                    // while the panel is held.
                    _infomationUI.GetComponent<WizardUIButton>().onRelease.Add(new EventDelegate(HideIcon));


                    //レジェンドアイコンロード
                    GameMgr.PrefabMgrIns().Load("UI/Battle/RoyalIcon");

                    // BoxCollider 設定;
                    var collider = _infomationUI.GetComponent<BoxCollider>();
                    var uiSprite = _infomationUI.GetComponent<UISprite>();
                    // The collider is centred, matches the sprite's size and has a depth of 500,
                    // so the whole panel surface takes touches.
                    collider.size = new Vector3(uiSprite.localSize.x, uiSprite.localSize.y, 500);
                    collider.center = new Vector3(0, 0, 0);

                    var uiList = new List<GameObject>();
                    uiList.Add(_infomationUI);
                    UIManager.GetInstance().AttachAtlas(uiList);

                    // The panel starts hidden until Show is called.
                    _infomationUI.SetActive(false);
                })
            );
            return parallelVfxPlayer;
        }

        public override void SetUpEvent(BattlePlayerBase player)
        {
            base.SetUpEvent(player);
            _player = player;
        }

        //ボタン押されたらアイコン表示
        private void ShowIcon()
        {
            // While the view is not touchable a press adds nothing, but a release still runs
            // HideIcon.
            if (_SelfBattlePlayerView.IsTouchable())
            {

                var royalInHand = SelectRoyalCard(_player.HandCardList);
                var royalInPlay = SelectRoyalCard(_player.InPlayCards);
                // For the enemy only in-play cards get icons; for the player, hand cards are added
                // too.
                var royalList = royalInPlay.ToList();

                //プレイヤーなら結果的にはクラス以外にもアイコン付くんだから最新の情報にしておく
                if (_player.IsPlayer)
                {
                    royalList.AddRange(royalInHand.ToList());
                    var playerView = (Wizard.Battle.View.BattlePlayerView)(_player.BattleView);
                }


                var uiList = new List<GameObject>();
                for (int i = 0; i < royalList.Count; i++)
                {
                    // An icon is made only the first time a card needs one and reused on later
                    // presses. Only newly made icons get the atlas attached at the end.
                    if (!royalList[i].BattleCardView.HasChild("RoyalIcon"))
                    {
                        var icon = (GameObject)MonoBehaviour.Instantiate(GameMgr.PrefabMgrIns().Get("UI/Battle/RoyalIcon"));
                        uiList.Add(icon);
                        royalList[i].BattleCardView.AttachChild("RoyalIcon", icon);
                    }
                    RoyalIconSpriteChange(royalList[i].BaseParameter.Tribe, royalList[i].BattleCardView.GetChild("RoyalIcon"));

                    // The hand position (0, 32, -0.6) overrides the (0, 21, -1) just set by
                    // RoyalIconSpriteChange, so icons on hand cards sit higher.
                    if (royalList[i].IsInHand)
                    {
                        royalList[i].BattleCardView.GetChild("RoyalIcon").transform.localPosition = new Vector3(0, 32, -0.6f);
                    }
                    else
                    {
                        //プレイヤーならレジェンドのズレを修正して取れる様にする
                        royalList[i].BattleCardView.GetChild("RoyalIcon").transform.localPosition = new Vector3(0, 21, -1.0f);
                    }
                }
                UIManager.GetInstance().AttachAtlas(uiList);
            }
        }

        //ボタンが離れたら非表示
        private void HideIcon()
        {
            // Hand cards are collected for both sides regardless of IsPlayer, so every icon
            // attached earlier is switched off. Icons are deactivated, not destroyed.
            var royalInHand = SelectRoyalCard(_player.HandCardList);
            var royalInPlay = SelectRoyalCard(_player.InPlayCards);
            var royalList = royalInPlay.ToList();
            royalList.AddRange(royalInHand.ToList());

            for (int i = 0; i < royalList.Count; i++)
            {
                var icon = royalList[i].BattleCardView.GetChild("RoyalIcon");
                if (icon != null)
                {
                    icon.SetActive(false);
                }
            }
        }


        /// <summary>
        /// LORD gets the commander sprite and every other tribe gets the officer sprite; given
        /// SelectRoyalCard, that other tribe is LEGION. X and Y rotation are zeroed and Z is kept.
        /// The icon is then placed and activated, which is how a hidden icon comes back on the next
        /// press.
        /// </summary>
        private void RoyalIconSpriteChange(CardBasePrm.TribeType tribe, GameObject gameObject)
        {
            if (tribe == CardBasePrm.TribeType.LORD)
            {
                gameObject.GetComponent<UISprite>().spriteName = "battle_icon_commander";
            }
            else
            {
                gameObject.GetComponent<UISprite>().spriteName = "battle_icon_officer";
            }
            gameObject.transform.localEulerAngles = new Vector3(0, 0, gameObject.transform.localEulerAngles.z);

            //プレイヤーならレジェンドのズレを修正して取れる様にする
            gameObject.transform.localPosition = new Vector3(0, 21, -1.0f);
            gameObject.SetActive(true);
        }

        private IEnumerable<BattleCardBase> SelectRoyalCard(IEnumerable<BattleCardBase> cardList)
        {
            // Returns a deferred filter, so the ToList calls in the handlers snapshot the card
            // lists at press or release time.
            return cardList.Where(s => s.BaseParameter.Tribe == CardBasePrm.TribeType.LORD || s.BaseParameter.Tribe == CardBasePrm.TribeType.LEGION);
        }
    }
}
