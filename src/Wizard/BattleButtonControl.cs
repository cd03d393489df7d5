/*
 * Handles the battle screen's buttons: turn end, key and buff panels, the battle menu with its
 * settings and retire dialogs, and mulligan submit. Start caches the battle manager and the
 * player's battle view, and every handler except RetireConfirm goes through those cached
 * references, so none may run before Start. Dialogs are given this GameObject plus the names of
 * methods in this class to call back. Touch input on the view is turned off while a dialog is open
 * and turned back on when it closes.
 */
using UnityEngine;

namespace Wizard
{
    public class BattleButtonControl : MonoBehaviour
    {
        /// <summary>
        /// Both references are filled in Start and stay null until then.
        /// </summary>
        private BattleMgrBase m_BtlMgrIns = null;
        private Battle.View.BattlePlayerView m_PBtlViewIns = null;
        /// <summary>
        /// When false, ShowBattleMenu disables the menu dialog's first button.
        /// </summary>
        public bool isBattleMenuOptionsButtonPressable = true;

        public void Start()
        {
            m_BtlMgrIns = BattleMgrBase.GetIns();
            m_PBtlViewIns = m_BtlMgrIns.BattlePlayer.PlayerBattleView;
        }

        public void OnPressTurnEnd()
        {
            bool confirm = PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.CONFIRM_TURN_END);
            // The turn ends at once when the view allows an immediate end or the confirm
            // preference is off. Otherwise touch is blocked and a confirm dialog is shown with
            // this object as its target.
            if(m_PBtlViewIns.CanPlayerEndTurnImmediately || !confirm)
            {
                TurnEndConfirm();
            }
            else
            {
                m_PBtlViewIns.SetTouchable(false);
                m_PBtlViewIns.ShowTurnEndDialoge(this.gameObject);
            }
        }

        private void TurnEndConfirm()
        {
            m_BtlMgrIns.OperateMgr.PlayerTurnEnd(false);
        }

        public void OnPressKeyBtn(GameObject g)
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

            // Touch is turned off before the panel opens and back on in OnClose. If no panel is
            // created, touch comes back at once so the screen does not stay locked.
            m_PBtlViewIns.SetTouchable(false);
            var dialog = m_PBtlViewIns.CreateKeyPanel();
            if (dialog != null)
            {
                dialog.OnClose += () =>
                    {
                        m_PBtlViewIns.SetTouchable(true);
                    };
            }
            else
            {
                m_PBtlViewIns.SetTouchable(true);
            }
        }

        public void OnPressBuffBtn(GameObject g)
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

            // Same touch handling as OnPressKeyBtn, applied to the buff panel.
            m_PBtlViewIns.SetTouchable(false);
            var dialog = m_PBtlViewIns.CreateBuffPanel();
            if (dialog != null)
            {
                dialog.OnClose += () =>
                    {
                        m_PBtlViewIns.SetTouchable(true);
                    };
            }
            else
            {
                m_PBtlViewIns.SetTouchable(true);
            }
        }

        public void OnPressBuffBtn()//プレイヤー側バフ専用
        {
            m_PBtlViewIns.ShowKeyPanel(2);
        }

        /// <summary>
        /// キーカード、バフ詳細のキャンセルボタンを押した時
        /// </summary>
        public void KeyPanelCancel()
        {
            m_PBtlViewIns.HideKeyPanel();
        }

        public void OnPressMenuBtn()
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_BTN_DECIDE );
            // If touch is already off it is first turned on, so the SetTouchable(false) that
            // follows always starts from the "on" state.
            if(m_PBtlViewIns.IsTouchable() == false)
            {
                m_PBtlViewIns.SetTouchable(true);
            }
            m_PBtlViewIns.SetTouchable(false);         
            ShowBattleMenu ();
        }

        /// <summary>
        /// バトルメニューを表示する
        /// </summary>
        public void ShowBattleMenu()
        {
            var dialog = m_PBtlViewIns.CreateBattleMenu();
            // "Setting", "Retire" and "Close" match methods of this class, so the menu's choices
            // call back into this component.
            dialog.SetReturnMsg(this.gameObject
                                , "Setting"
                                , "Retire"
                                , "Close"
                                , "Close");
            if(isBattleMenuOptionsButtonPressable == false)
            {
                dialog.SetButtonDisable(true, false, false, false);
            }
            // Each call instantiates a new BattleMenu prefab under this transform and hands it to
            // the dialog before it is displayed.
            var go = ((GameObject)Instantiate(Resources.Load("Prefab/UI/Menu/BattleMenu")));
            go.transform.parent = this.transform;
          
            dialog.SetObj(go);
            go.GetComponent<BattleMenuMgr>().DisplayBattleMenu();
        }

        /// <summary>
        /// 降参選択時
        /// </summary>
        public void Retire()
        {
            var dialog = m_PBtlViewIns.ShowRetireConfirmPanel();
            // Confirming calls RetireConfirm, and the last choice goes back to ShowBattleMenu.
            dialog.SetReturnMsg(this.gameObject
                                , "RetireConfirm"
                                , string.Empty
                                , string.Empty
                                , "ShowBattleMenu");
            // Touch is turned back on when the confirm panel closes.
            dialog.OnClose += () =>
                    {
                        m_PBtlViewIns.SetTouchable(true);
                    };
        }

        /// <summary>
        /// 降参メッセ決定時
        /// </summary>
        public void RetireConfirm()
        {

            // Does nothing if either leader's class is already dead. This method reads
            // BattleMgrBase.GetIns() directly rather than the cached field.
            if(BattleMgrBase.GetIns().BattlePlayer.Class.IsDead
            || BattleMgrBase.GetIns().BattleEnemy.Class.IsDead )
            {
                return;
            }

            BattleMgrBase.GetIns().PlayRetire();

        }

        /// <summary>
        /// 録画
        /// </summary>
        public void Recording()
        {
        }

        /// <summary>
        /// 設定
        /// </summary>
        public void Setting()
        {
            var dialog = m_PBtlViewIns.CreateBattleSetting();
            // Both return targets reopen the battle menu after the settings dialog.
            dialog.SetReturnMsg(this.gameObject
                                , "ShowBattleMenu"
                                , string.Empty
                                , string.Empty
                                , "ShowBattleMenu");
        }

        public void Close()
        {
            // The battle menu's "Close" target, which turns back on the touch that OnPressMenuBtn
            // turned off.
            m_PBtlViewIns.SetTouchable(true);
        }

        public void OnPressMulliganSubmit()
        {
            // Forwards the mulligan choice to the cached battle manager.
            m_BtlMgrIns.MulliganSubmit();
        }

    }
}
