/*
 * Builds one battle log entry for a card. The constructor creates the entry prefab, fills in the
 * name, header image and frame, and wires non-leader entries to open the card's detail panel when
 * clicked. Each Setting*Log method then turns on the sprites and labels for one kind of event:
 * play, war, buff, draw, summon, damage, heal, destroy or banish. "Before" values come from the
 * card given to the constructor, while the methods that take a second card read "after" values
 * from it and show the difference. All methods write into the same _logEntryTemplate by fixed
 * array index, so they need the constructor to have run and the prefab to have those slots.
 */
using Cute;
using UnityEngine;
using System.Collections.Generic;
using Wizard;
using System.Collections.ObjectModel;
using Wizard.Battle.View;

namespace Wizard.Battle.UI 
{
    public class BattleLogHeaderBase
    {
        /// <summary>
        /// ヘッダーインデント左オフセット
        /// </summary>
        private static readonly Vector3 logIndentOffset = new Vector3(-100, 0, 0);

        /// <summary>
        /// ログエントリーテンプレート情報
        /// </summary>
        public NguiObjs _logEntryTemplate { get; set; }

        /// <summary>
        /// The card the entry describes. Its Atk and Life fill the stat labels, and it is the
        /// "before" side when a method compares it with a later card.
        /// </summary>
        private BattleCardBase _card;
        /// <summary>
        /// Together with _battleMgr and _operateMgr, kept only so OnClickLog can open the detail
        /// panel.
        /// </summary>
        private BattlePlayer _battlePlayer;
        private BattleMgrBase _battleMgr;
        private OperateMgr _operateMgr;
        private DataMgr _dataMgr;

        /// <summary>
        /// ログフレーム表示素材
        /// </summary>
        protected readonly ReadOnlyCollection<ReadOnlyCollection<string>> _frameTextureFileNames =
            new ReadOnlyCollection<ReadOnlyCollection<string>>(
                new List<ReadOnlyCollection<string>>()
                {
                    // 自分
                    new ReadOnlyCollection<string>(
                        new List<string>() {
                            "battle_log_chara_player",
                            "battle_log_feeld_player",
                            "battle_log_spell_player",
                            "battle_log_user_player"
                        }
                    ),
                    // 敵
                    new ReadOnlyCollection<string>(
                        new List<string>() {
                            "battle_log_chara_enemy",
                            "battle_log_feeld_enemy",
                            "battle_log_spell_enemy",
                            "battle_log_user_enemy"
                        }
                    )
                }
            );

        /// <summary>
        /// 基底コンストラクタ
        /// </summary>
        public BattleLogHeaderBase(UITable table, BattleCardBase card, BattleMgrBase battleMgr, OperateMgr operateMgr, BattlePlayer battlePlayer)
        {
            // Cached data manager, used below to look up class parameters for leader entries.
            _dataMgr = GameMgr.GetIns().GetDataMgrIns();
            table.gameObject.SetActive(true);
            // Every constructor call loads and instantiates the prefab, so each log entry owns its
            // own GameObject.
            _logEntryTemplate = ((GameObject)GameObject.Instantiate(Resources.Load("Prefab/UI/Log/LogEntryTemplate"))).GetComponent<NguiObjs>();
            _card = card;
            _battlePlayer = battlePlayer;
            _battleMgr = battleMgr;
            _operateMgr = operateMgr;

            // The card's IsPlayer flag selects the player or enemy frame set. FrameSetting uses it
            // at the end of the constructor.
            var charaTypeData = card.IsPlayer ? _frameTextureFileNames[0] : _frameTextureFileNames[1];
            // カード名等設定
            if (!card.IsClass)
            {
                // Non-leader cards show their card name and header art, and only they get a click
                // handler added to buttons[0].
                _logEntryTemplate.labels[0].text = _card.BaseParameter.CardName;
                DetailPanelControl.LoadCardHeaderTexture(card.BaseParameter.BaseCardId, card.IsUnit, _logEntryTemplate.textures[0], _card.IsEvolution);
                _logEntryTemplate.buttons[0].onClick.Clear();
                _logEntryTemplate.buttons[0].onClick.Add(new EventDelegate(() => OnClickLog()));
            }
            else
            {
                // Leader entries take their header texture from the skin id of the class
                // parameters for the card's ClassId.
                ClassBattleCardBase classCard = (ClassBattleCardBase)card;
                DetailPanelControl.LoadClassHeaderTexture(_dataMgr.GetAllClassPrm(classCard.ClassId).GetSkinId(), _logEntryTemplate.textures[0]);
                if (GameMgr.GetIns().m_isNetworkBattle)
                {
                    // In network battles, the player's own entry shows their user name, and the
                    // opponent's entry shows the opponent name passed through
                    // VideoHostingUtil.GetUserNameHidden.
                    _logEntryTemplate.labels[0].text = card.IsPlayer ? PlayerStaticData.UserName.ToString() : VideoHostingUtil.GetUserNameHidden(ToolboxGame.RealTimeNetworkBattle.GetOpponentName().ToString());
                }
                else
                {
                    // Offline, the enemy leader's entry shows the character name of the enemy
                    // class returned by GetEnemyClassId.
                    _logEntryTemplate.labels[0].text = card.IsPlayer ? PlayerStaticData.UserName.ToString() : GameMgr.GetIns().GetDataMgrIns().GetAllClassPrm(GameMgr.GetIns().GetDataMgrIns().GetEnemyClassId()).GetClassCharaName();
                }
            }
            // The frame follows the card's CharType. Types that FrameSetting does not list keep
            // the sprite name the prefab already has.
            FrameSetting(card.BaseParameter.CharType, _logEntryTemplate.sprites[0], charaTypeData);
            // スケール初期化
           _logEntryTemplate.transform.localScale = new Vector3(1f, 1f, 1f);
           // Scale is reset to 1 and the entry activated before it is handed on.
           _logEntryTemplate.gameObject.SetActive(true);
            
           List<GameObject> list = new List<GameObject>();
           list.Add(_logEntryTemplate.gameObject);
           // The new entry is passed alone in a list to AttachAtlas, with null as the second
           // argument.
           global::UIManager.GetInstance().AttachAtlas(list, null);
        }

        /// <summary>
        /// インデント設定
        /// </summary>
        public void SettingIndentOffset()
        {
            _logEntryTemplate.objs[0].transform.localPosition = logIndentOffset;
        }

        /// <summary>
        /// プレイログ設定
        /// デフォルト版
        /// </summary>
        public void SettingPlayLog(bool isEvolution)
        {
            // For units both stat icons are shown. For other cards the icons stay hidden, yet
            // labels 1 and 2 are still written below.
            if (_card.IsUnit)
            {
                _logEntryTemplate.sprites[1].gameObject.SetActive(true);
                _logEntryTemplate.sprites[2].gameObject.SetActive(true);
            }

            if (isEvolution)
            {
                // カードアイコン
                DetailPanelControl.LoadCardHeaderTexture(_card.BaseParameter.BaseCardId, _card.IsUnit, _logEntryTemplate.textures[0], isEvolution);
                _logEntryTemplate.sprites[4].spriteName = "battle_log_icon_evo";
                // Evolved stats add the evolution bonus to the current values: Atk 3 with base Atk
                // 2 and EvoAtk 4 gives 3 + (4 - 2) = 5. Life works the same way on the next line.
                _logEntryTemplate.labels[1].text = (_card.Atk + (_card.BaseParameter.EvoAtk - _card.BaseParameter.Atk)).ToString();
                _logEntryTemplate.labels[2].text = (_card.Life + (_card.BaseParameter.EvoLife - _card.BaseParameter.Life)).ToString();
            }
            else
            {
                // A non-evolved play uses a side-specific play icon and the card's current Atk and
                // Life.
                _logEntryTemplate.sprites[4].spriteName = _card.IsPlayer ? "battle_log_icon_play_player" : "battle_log_icon_play_enemy";
                _logEntryTemplate.labels[1].text = _card.Atk.ToString();
                _logEntryTemplate.labels[2].text = _card.Life.ToString();
            }

            _logEntryTemplate.sprites[4].gameObject.SetActive(true);
        }

        /// <summary>
        /// 戦闘ログ設定
        /// </summary>
        public void SettingWarLog(BattleCardBase affterCard)
        {
            // Life always appears, and attack only when the after card is a unit. Both labels show
            // _card's values, so they describe the state before the fight.
            _logEntryTemplate.sprites[2].gameObject.SetActive(true);
            _logEntryTemplate.labels[2].text = _card.Life.ToString();
           
            if( affterCard.IsUnit )
            {
                _logEntryTemplate.sprites[1].gameObject.SetActive(true);
                _logEntryTemplate.labels[1].text = _card.Atk.ToString();
            }

            // Destruction wins over damage. Otherwise a damage marker appears only when Life
            // dropped: 5 before and 2 after shows "-3", and no change or a gain shows no marker.
            if (affterCard.IsDead)
            {
                _logEntryTemplate.sprites[3].spriteName = "battle_log_icon_destruction";
                _logEntryTemplate.sprites[3].gameObject.SetActive(true);
            }
            else if (affterCard.Life - _card.Life < 0)
            {
                _logEntryTemplate.sprites[3].spriteName = "battle_log_damage";
                _logEntryTemplate.labels[3].text = (affterCard.Life - _card.Life).ToString();
                _logEntryTemplate.sprites[3].gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 戦闘ログの中に含まれている戦闘発生アイコンの表示設定
        /// </summary>
        public void ShowWarIcon()
        {
            // Only switches on the war icon slot, so it can be combined with any of the Setting
            // calls.
            _logEntryTemplate.sprites[5].gameObject.SetActive(true);
        }

        /// <summary>
        /// バフログ設定
        /// </summary>
        public void SettingBuffLog()
        {
            // Buff, draw, summon, destroy and banish entries share this shape: unit stats from
            // _card plus one icon in sprites[4], and they differ only in the icon name.
            if (_card.IsUnit)
            {
                _logEntryTemplate.sprites[1].gameObject.SetActive(true);
                _logEntryTemplate.sprites[2].gameObject.SetActive(true);
                _logEntryTemplate.labels[1].text = _card.Atk.ToString();
                _logEntryTemplate.labels[2].text = _card.Life.ToString();
            }
            _logEntryTemplate.sprites[4].spriteName = "battle_log_icon_etc";
            _logEntryTemplate.sprites[4].gameObject.SetActive(true);
        }

        /// <summary>
        /// ドローログ設定
        /// </summary>
        public void SettingDrawLog()
        {
            if (_card.IsUnit)
            {
                _logEntryTemplate.sprites[1].gameObject.SetActive(true);
                _logEntryTemplate.sprites[2].gameObject.SetActive(true);
                _logEntryTemplate.labels[1].text = _card.Atk.ToString();
                _logEntryTemplate.labels[2].text = _card.Life.ToString();
            }
            _logEntryTemplate.sprites[4].spriteName = "battle_log_icon_draw";
            _logEntryTemplate.sprites[4].gameObject.SetActive(true);
        }

        /// <summary>
        /// 召喚ログ設定
        /// </summary>
        public void SettingSummonLog()
        {
            if (_card.IsUnit)
            {
                _logEntryTemplate.sprites[1].gameObject.SetActive(true);
                _logEntryTemplate.sprites[2].gameObject.SetActive(true);
                _logEntryTemplate.labels[1].text = _card.Atk.ToString();
                _logEntryTemplate.labels[2].text = _card.Life.ToString();
            }
            // The summon entry uses this fixed sprite name for both sides, unlike SettingPlayLog's
            // player and enemy variants.
            _logEntryTemplate.sprites[4].spriteName = "battle_log_icon_play_xxx";
            _logEntryTemplate.sprites[4].gameObject.SetActive(true);
        }

        /// <summary>
        /// ダメージログ設定
        /// </summary>
        public void SettingDamageLog(BattleCardBase affterCard)
        {
            // Unlike SettingWarLog, the marker in sprites[3] is always shown here. A drop from 6
            // to 1 prints "-5", and a rise is printed as a positive number.
            _logEntryTemplate.sprites[2].gameObject.SetActive(true);
            _logEntryTemplate.labels[2].text = _card.Life.ToString();

            if (_card.IsUnit)
            {
                _logEntryTemplate.sprites[1].gameObject.SetActive(true);
                _logEntryTemplate.labels[1].text = _card.Atk.ToString();
            }

            _logEntryTemplate.sprites[4].spriteName = "battle_log_icon_damage";
            // If the after card is dead, only the icon changes, and labels[3] keeps whatever text
            // it already had.
            if (affterCard.IsDead)
            {
                _logEntryTemplate.sprites[3].spriteName = "battle_log_icon_destruction";
            }
            else
            {
                _logEntryTemplate.sprites[3].spriteName = "battle_log_damage";
                // The difference is after minus before, so a loss comes out negative.
                _logEntryTemplate.labels[3].text = (affterCard.Life - _card.Life).ToString();
            }

            _logEntryTemplate.sprites[4].gameObject.SetActive(true);
            _logEntryTemplate.sprites[3].gameObject.SetActive(true);
        }

        /// <summary>
        /// 回復ログ設定
        /// </summary>
        public void SettingHealLog(BattleCardBase affterCard)
        {
            // Heal entries always show life and the recovery marker. Healing from 2 to 5 prints
            // "3", since the difference is after minus before.
            if (_card.IsUnit)
            {
                _logEntryTemplate.sprites[1].gameObject.SetActive(true);
                _logEntryTemplate.labels[1].text = _card.Atk.ToString();
            }

            _logEntryTemplate.sprites[2].gameObject.SetActive(true);
            _logEntryTemplate.labels[2].text = _card.Life.ToString();

            _logEntryTemplate.sprites[3].gameObject.SetActive(true);
            _logEntryTemplate.sprites[3].spriteName = "battle_log_recovery";
            _logEntryTemplate.labels[3].text = (affterCard.Life - _card.Life).ToString();

            _logEntryTemplate.sprites[4].gameObject.SetActive(true);
            _logEntryTemplate.sprites[4].spriteName = "battle_log_icon_recovery";
        }

        /// <summary>
        /// 破壊ログ設定
        /// </summary>
        public void SettingDestroyLog(BattleCardBase card)
        {
            if (_card.IsUnit)
            {
                _logEntryTemplate.sprites[1].gameObject.SetActive(true);
                _logEntryTemplate.sprites[2].gameObject.SetActive(true);
                _logEntryTemplate.labels[1].text = _card.Atk.ToString();
                _logEntryTemplate.labels[2].text = _card.Life.ToString();
            }
            _logEntryTemplate.sprites[4].spriteName = "battle_log_icon_destruction";
            _logEntryTemplate.sprites[4].gameObject.SetActive(true);
        }

        /// <summary>
        /// 脱落ログ設定
        /// </summary>
        public void SettingBanishLog(BattleCardBase card)
        {
            if (_card.IsUnit)
            {
                _logEntryTemplate.sprites[1].gameObject.SetActive(true);
                _logEntryTemplate.sprites[2].gameObject.SetActive(true);
                _logEntryTemplate.labels[1].text = _card.Atk.ToString();
                _logEntryTemplate.labels[2].text = _card.Life.ToString();
            }
            _logEntryTemplate.sprites[4].spriteName = "battle_log_icon_lapse";
            _logEntryTemplate.sprites[4].gameObject.SetActive(true);
        }

        /// <summary>
        /// フレーム画像設定
        /// </summary>
        private void FrameSetting(CardBasePrm.CharaType charaType, UISprite sprite, ReadOnlyCollection<string> frameNameList)
        {
            // NORMAL and EVOLUTION share frame 0, and FIELD and CHANT_FIELD share frame 1. SPELL
            // uses frame 2 and CLASS uses frame 3.
            switch (charaType)
            {
                case CardBasePrm.CharaType.NORMAL:
                case CardBasePrm.CharaType.EVOLUTION:
                    sprite.spriteName = frameNameList[0];
                    break;
                case CardBasePrm.CharaType.FIELD:
                case CardBasePrm.CharaType.CHANT_FIELD:
                    sprite.spriteName = frameNameList[1];
                    break;
                case CardBasePrm.CharaType.SPELL:
                    sprite.spriteName = frameNameList[2];
                    break;
                case CardBasePrm.CharaType.CLASS:
                    sprite.spriteName = frameNameList[3];
                    break;
            }
        }

        /// <summary>
        /// ログクリック時
        /// </summary>
        private void OnClickLog()
        {
            // Opens the detail panel for _card through the owning player's battle view, at the
            // fixed local position (650, 0, 0).
            _battlePlayer.PlayerBattleView.ShowDetailPanel(_battleMgr, _operateMgr, _card, new Vector3(650, 0, 0), false);
        }
    }

    /// <summary>
    /// 戦闘アイコンのログ表示情報の基底クラス
    /// </summary>
    public class WarPair
    {
        public WarPair(BattleCardBase attackCard, BattleCardBase attackedCard)
        {
            // Stores what VirtualClone returns for each card, not the passed cards themselves.
            // Each card is cloned with its own SelfBattlePlayer and OpponentBattlePlayer.
            _attackCard = attackCard.VirtualClone(attackCard.SelfBattlePlayer, attackCard.OpponentBattlePlayer);
            _attackedCard = attackedCard.VirtualClone(attackedCard.SelfBattlePlayer, attackedCard.OpponentBattlePlayer);
        }

        public BattleCardBase _attackCard { get; private set; }
        public BattleCardBase _attackedCard { get; private set; }

    }
}
