/*
 * Builds and refreshes two class-specific battle panels on top of ClassInfomationUIBase: a dragon
 * panel counting down the PP total still needed to reach 7, and an elf panel showing cards played
 * this turn. Each panel's GameObject is created inside an InstantVfx that is queued after the base
 * class's own loading, and it starts hidden. SetUpEvent subscribes refresh handlers to player
 * events, while Show and Hide toggle the panel together with the base. Show and Hide dereference
 * the panel, so the VfxBase returned by LoadResources must have played before they are called; the
 * refresh handlers instead skip their work until the panel exists.
 */
using System.Collections.Generic;
using UnityEngine;
using Wizard.Battle.Model;
using Wizard.Battle.View.Vfx;
using Data = Wizard.Data;

namespace Wizard.Battle.UI
{
    public class DragonInfomationUI : ClassInfomationUIBase
    {
        GameObject _infomationUI;

        private int _awakeCount;
        private UILabel _label1;
        private UILabel _label2;
        /// <summary>
        /// Shown with the countdown while the PP total is under 7, and hidden once it reaches 7.
        /// </summary>
        private GameObject _chainSprite;

        public DragonInfomationUI(BattlePlayerBase battlePlayerBase)
            : base(battlePlayerBase)
        {
            _awakeCount = 0;
        }

        public override void Show()
        {
            base.Show();
            _infomationUI.SetActive(true);
            // Refreshes on every show so the panel reflects PpTotal changes that arrived while it
            // was hidden or before it was built.
            UpdateAwakeCount();
        }

        public override void Hide()
        {
            base.Hide();
            _infomationUI.SetActive(false);
        }

        public override VfxBase LoadResources(Transform parent, bool isPlayer)
        {
            // Plays the base class's loading first and then the instant step below, so this panel
            // is built only after the base resources are in place.
            var vfx = new SequentialVfxPlayer();
            vfx.Register(base.LoadResources(parent, isPlayer));

            vfx.Register(InstantVfx.Create(() =>
            {
                GameMgr.PrefabMgrIns().Load("UI/Battle/ClassInfomation_4");

                _infomationUI = NGUITools.AddChild(parent.gameObject, GameMgr.PrefabMgrIns().Get("UI/Battle/ClassInfomation_4"));
                _infomationUI.transform.parent = parent;
                // The position constants come from the base class and differ by side.
                _infomationUI.transform.localPosition = isPlayer ? PLAYER_CLASS_INFOMATION_POSITION : ENEMY_CLASS_INFOMATION_POSITION;

                _label1 = _infomationUI.transform.FindChild("Label_1").gameObject.GetComponent<UILabel>();
                _label2 = _infomationUI.transform.FindChild("Label_2").gameObject.GetComponent<UILabel>();

                _label1.text = Data.SystemText.Get("Battle_0438");
                _label1.gameObject.SetActive(true);
                // The initial countdown shows the full 7 before any PP change event;
                // UpdateAwakeCount later replaces it with 7 minus PpTotal.
                _label2.text = 7.ToString();
                _label2.gameObject.SetActive(true);
                _chainSprite = _infomationUI.transform.FindChild("ChainSprite").gameObject;
                _chainSprite.SetActive(true);

                var objs = new List<GameObject>();
                objs.Add(_infomationUI);
                UIManager.GetInstance().AttachAtlas(objs, null);

                // Starts hidden; only Show makes it visible.
                _infomationUI.SetActive(false);
            }));

            return vfx;
        }

        public override void SetUpEvent(BattlePlayerBase player)
        {
            base.SetUpEvent(player);
            // Every PP change recomputes the countdown from bus.PpTotal rather than from the
            // event.
            player.OnChangePP += () => { UpdateAwakeCount(); };
        }

        /// <summary>
        /// Example: PpTotal 4 gives label 2 the text 3, a half-transparent label 1 and a visible
        /// chain; PpTotal 7 or more makes label 1 fully opaque and hides the number and chain,
        /// leaving label 1's text as it was. The null check covers PP changes that arrive before
        /// the LoadResources step has run.
        /// </summary>
        private void UpdateAwakeCount()
        {
            if (_infomationUI != null)
            {
                if (bus.PpTotal < 7)
                {
                    _label1.text = Data.SystemText.Get("Battle_0438");
                    _label1.alpha = 0.5f;
                    _label1.gameObject.SetActive(true);
                    _label2.text = (7 - bus.PpTotal).ToString();
                    _label2.gameObject.SetActive(true);
                    _chainSprite.SetActive(true);
                }
                else
                {
                    _label1.alpha = 1.0f;
                    _label2.gameObject.SetActive(false);
                    _chainSprite.SetActive(false);
                }
            }
        }
    }

    public class ElfInfomationUI : ClassInfomationUIBase
    {
        GameObject _infomationUI;

        UILabel _playCountLabel;
        int _playCount;

        public ElfInfomationUI(BattlePlayerBase battlePlayerBase)
            : base(battlePlayerBase)
        {
            _playCount = 0;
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
            var vfx = new SequentialVfxPlayer();
            vfx.Register(base.LoadResources(parent, isPlayer));

            vfx.Register(InstantVfx.Create(() =>
            {
                GameMgr.PrefabMgrIns().Load("UI/Battle/ClassInfomation_1");

                _infomationUI = NGUITools.AddChild(parent.gameObject, GameMgr.PrefabMgrIns().Get("UI/Battle/ClassInfomation_1"));
                _infomationUI.transform.parent = parent;
                _infomationUI.transform.localPosition = isPlayer ? PLAYER_CLASS_INFOMATION_POSITION : ENEMY_CLASS_INFOMATION_POSITION;

                _playCountLabel = _infomationUI.transform.FindChild("Label").gameObject.GetComponent<UILabel>();
                // Shows 0 until the first play or turn-end event refreshes it from the player.
                _playCountLabel.text = "0";

                var objs = new List<GameObject>();
                objs.Add(_infomationUI);
                UIManager.GetInstance().AttachAtlas(objs, null);

                _infomationUI.SetActive(false);
            }));

            return vfx;
        }

        public override void SetUpEvent(BattlePlayerBase player)
        {
            base.SetUpEvent(player);

            // Both a card play and a spell play refresh the count; the spell event's argument is
            // ignored.
            player.OnAddPlayCardAfterEvent += () => { UpdatePlayCount(player); };
            player.OnSpellPlayEvent += _ => { UpdatePlayCount(player); };

            // The turn-end handler must return a VfxBase, which is why UpdatePlayCount returns
            // one; this refresh shows whatever TurnPlayCardCount the player holds when the turn
            // ends.
            player.OnTurnEndFinish += () => { return UpdatePlayCount(player); };
        }

        /// <summary>
        /// Reads the count straight from the player instead of keeping its own tally, so duplicate
        /// events only rewrite the same value. Returns NullVfx so it can serve the turn-end event,
        /// and leaves the label alone when the panel has not been built.
        /// </summary>
        private VfxBase UpdatePlayCount(BattlePlayerBase battlePlayer)
        {
            if (_infomationUI != null)
            {
                _playCountLabel.text = battlePlayer.TurnPlayCardCount.ToString();
            }
            return NullVfx.GetInstance();
        }
    }
}
