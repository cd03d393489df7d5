/*
 * Builds a class-information button for one side of the battle and, while it is held down,
 * overlays small panels on in-play cards showing the cost, attack, life and name of each
 * normal-type token those cards can summon. LoadResources queues the base class's loading, then an
 * instant step that creates and positions the button, wires press to ShowInfo and release to
 * HideInfo, sizes its collider and preloads the panel prefab. SetUpEvent must run before any press
 * so that _player is set. Panels are created on the first press as named card children,
 * reactivated on later presses, and deactivated on release rather than destroyed.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.UI
{
    public class BishopInfomationUI : ClassInfomationUIBase
    {
        /// <summary>
        /// Null until the instant step queued by LoadResources runs, so Show and Hide depend on
        /// that step having played.
        /// </summary>
        private GameObject _infomationUI;
        private UILabel _summonName;
        private UILabel _cost;
        private UILabel _attack;
        private UILabel _life;
        private UITexture _summonTexture;
        /// <summary>
        /// Set by SetUpEvent; ShowInfo and HideInfo read its in-play cards.
        /// </summary>
        private BattlePlayerBase _player;
        private bool _isPlayer;

        /// <summary>
        /// Used only to gate ShowInfo through IsTouchable.
        /// </summary>
        private BattlePlayerViewBase _SelfBattlePlayerView;

        public BishopInfomationUI(BattlePlayerBase battlePlayerBase, BattlePlayerViewBase battlePlayerView)
            : base(battlePlayerBase)
        {
            _SelfBattlePlayerView = battlePlayerView;
        }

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
            _isPlayer = isPlayer;
            // Registration order puts the base class's loading ahead of this button's creation.
            SequentialVfxPlayer porp = new SequentialVfxPlayer();

            porp.Register(base.LoadResources(parent, isPlayer));

            porp.Register(InstantVfx.Create(() =>
            {
                GameMgr.PrefabMgrIns().Load("UI/Battle/ClassInfomation_7");
                _infomationUI = NGUITools.AddChild(parent.gameObject, GameMgr.PrefabMgrIns().Get("UI/Battle/ClassInfomation_7"));
                _infomationUI.transform.parent = parent;
                _infomationUI.transform.localPosition = isPlayer ? PLAYER_CLASS_INFOMATION_POSITION : ENEMY_CLASS_INFOMATION_POSITION;

                _infomationUI.transform.FindChild("Label").GetComponent<UILabel>().text = Data.SystemText.Get("Battle_0441");

                _infomationUI.GetComponent<WizardUIButton>().onPress.Add(new EventDelegate(ShowInfo));
                _infomationUI.GetComponent<WizardUIButton>().onRelease.Add(new EventDelegate(HideInfo));

                // エフェクト読み込み
                GameMgr.PrefabMgrIns().Load("UI/Battle/BishopSummonInfomation");

                // コライダー設定
                BoxCollider col = _infomationUI.GetComponent<BoxCollider>();
                var sprite = _infomationUI.GetComponent<UISprite>();
                // The collider matches the sprite's footprint and is centred on it, so presses
                // anywhere on the visible button reach the press and release handlers.
                col.size = new Vector3(sprite.localSize.x , sprite.localSize.y , 500);
                col.center = new Vector3(0,0,0);

                // アトラス
                List<GameObject> list = new List<GameObject>{ _infomationUI };
                UIManager.GetInstance().AttachAtlas(list);
                // Starts hidden; Show turns it on.
                _infomationUI.SetActive(false);
            }));

            return porp;
        }

        public override void SetUpEvent(BattlePlayerBase player)
        {
            base.SetUpEvent(player);
            _player = player;
        }

        private void ShowInfo()
        {
            // A press while the view is not touchable creates nothing, and the matching release
            // still runs HideInfo, which only deactivates panels that already exist.
            if (_SelfBattlePlayerView.IsTouchable())
            {
                var cardList = SelectSummonChantField(_player.InPlayCards);
                List<BattleCardBase> list = cardList.ToList();
                List<GameObject> effectList = new List<GameObject>();

                for (int lv = 0; lv < list.Count; lv++)
                {
                    // i indexes the card's filtered token list and also names the panel, so a card
                    // with two normal tokens gets children suffixed _0 and _1.
                    for (int i = 0; i < GetSummonCard(list[lv]).Count(); i++)
                    {
                        // An existing panel is only reactivated; its labels keep the values
                        // written when it was created.
                        if (!list[lv].BattleCardView.HasChild("BishopSummonInfomation_" + i))
                        {
                            GameObject effect = UnityEngine.Object.Instantiate<GameObject>(GameMgr.PrefabMgrIns().Get("UI/Battle/BishopSummonInfomation"));
                            effectList.Add(effect);

                            list[lv].BattleCardView.AttachChild("BishopSummonInfomation_" + i , effect , false);

                            // The token id is turned into a string here and parsed back to an int
                            // for each of the four lookups below.
                            string summonCharaId = GetSummonCard(list[lv])[i].ToString();

                            // コスト
                            effect.transform.FindChild("Cost").FindChild("Label").gameObject.GetComponent<UILabel>().text = CardMaster.GetInstance().GetCardParameterFromId(int.Parse(summonCharaId)).Cost.ToString();
                            // 攻撃力              
                            effect.transform.FindChild("Attack").FindChild("Label").gameObject.GetComponent<UILabel>().text = CardMaster.GetInstance().GetCardParameterFromId(int.Parse(summonCharaId)).Atk.ToString();
                            // 体力             
                            effect.transform.FindChild("Life").FindChild("Label").gameObject.GetComponent<UILabel>().text = CardMaster.GetInstance().GetCardParameterFromId(int.Parse(summonCharaId)).Life.ToString();
                            // 名前
                            effect.transform.FindChild("CardName").gameObject.GetComponent<UILabel>().text = CardMaster.GetInstance().GetCardParameterFromId(int.Parse(summonCharaId)).CardName;

                            effect.transform.localEulerAngles = new Vector3(0f, -0.3f, 0f);
                            // Panels stack upward by 17 units per token: i = 0 sits at y 15, i = 1
                            // at y 32, i = 2 at y 49.
                            effect.transform.localPosition = new Vector3(5, 17 * i + 15, -0.5f);
                            effect.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                        }
                        else
                        {
                            list[lv].BattleCardView.GetChild("BishopSummonInfomation_" + i).SetActive(true);
                        }
                    }
                }
                // Only panels created during this press are passed on; reused panels received the
                // atlas when they were first created.
                UIManager.GetInstance().AttachAtlas(effectList);
            }
        }

        private void HideInfo()
        {
            var cardList = SelectSummonChantField(_player.InPlayCards);
            List<BattleCardBase> list = cardList.ToList();

            for (int lv = 0; lv < list.Count; lv++)
            {
                for (int i = 0; i < GetSummonCard(list[lv]).Count(); i++)
                {
                    // GetChild can return null for a card that has never had panels built, for
                    // example when the press was ignored because the view was not touchable.
                    var effect = list[lv].BattleCardView.GetChild("BishopSummonInfomation_" + i);
                    if (effect != null)
                    {
                        effect.SetActive(false);  
                    }
                }
            }
        }

        /// <summary>
        /// フィールドにいるチャントキャラのみ
        ///召喚場とトークンを持っているキャラのみにする
        /// </summary>
        private IEnumerable<BattleCardBase> SelectSummonChantField(IEnumerable<BattleCardBase> cardList)
        {
            // Keeps only cards on the chant field; a card with no normal-type tokens yields an
            // empty array and gets no panels.
            return cardList.Where(s => s.IsChantField && GetSummonCard(s) != null);
        }


        private int[] GetSummonCard(BattleCardBase ownerCard)
        {
            // Keeps the order of SummonTokenId, which fixes each panel's index: tokens [A normal,
            // B not normal, C normal] give [A, C], so A's panel is _0 and C's is _1.
            return ownerCard.BaseParameter.SummonTokenId.Where(s => CardMaster.GetInstance().GetCardParameterFromId(s).CharType == CardBasePrm.CharaType.NORMAL).ToArray();
        }
    }
}
