/*
 * Drives the category tabs of the friend screen. Each tab handler records the chosen category on
 * the shared Friend component, moves the cursor object under the pressed button and recolors the
 * tab labels. It then either redraws from data the Friend component already holds or starts a
 * network task whose callback fills that list. ChoiceCategory on the Friend component is the
 * shared state, and it is set before ClickCommon so the recoloring sees the new tab. A badge
 * sprite shows FriendScript.WaitApplyNumber, capped at "99+".
 */
using System;
using UnityEngine;
using Wizard;
using Cute;
using Toolbox = Cute.Toolbox;

namespace Wizard.UIFriend
{
    public class FriendCategoryMenu : MonoBehaviour
    {
        [SerializeField]
        private Friend FriendScript = null;
        [SerializeField]
        protected GameObject MenuCursor = null;
        [SerializeField]
        protected GameObject InitButton = null;
        [SerializeField]
        protected GameObject[] ButtonObject = new GameObject[Enum.GetValues(typeof(Friend.CATEGORY)).Length];
        [SerializeField]
        private UISprite PopSprite = null;
        [SerializeField]
        private UILabel PopLabel = null;

        /// <summary>
        /// Largest count printed in full; any higher count shows as "99+".
        /// </summary>
        private const int WAIT_POP_NUMBER = 99;
        private const int POP_SPRITE_WIDTH = 29;
        /// <summary>
        /// Extra badge width for the "99+" text: 29 + 20 = 49.
        /// </summary>
        private const int POP_SPRITE_WIDTH_OFFSET = 20;


        /// <summary>
        /// Initial setup when the screen opens. It always starts on the FRIEND tab, parks the
        /// cursor on InitButton because no button is being clicked, and plays no sound.
        /// </summary>
        public void FriendCategoryMenuInit()
        {
            FriendScript.ChoiceCategory =  Friend.CATEGORY.FRIEND;
            MenuCursor.transform.parent = InitButton.transform;
            MenuCursor.transform.localPosition = Vector3.zero;
            SetButtonColor();
            WaitApplyNumberUpdate();

            // サーバデータ セット済み
            if( FriendScript.isGetServerData(Friend.CATEGORY.FRIEND) )
            {
                // Held data is redrawn by calling the same callback the network request would use,
                // passing Success by hand.
                FriendScript.SetFriendPlayerList(Cute.NetworkTask.ResultCode.Success);
            }else{
                // Otherwise the list is filled asynchronously, when the request's callback runs.
                FriendInfoTask Task = new FriendInfoTask();
                Task.SetParameter();
                StartCoroutine(Toolbox.NetworkManager.Connect(Task, FriendScript.SetFriendPlayerList, null));
            }
        }

        /// <summary>
        /// Each tab handler below has the same shape: set the category, call ClickCommon, then
        /// redraw from held data or fetch with the task matching that category.
        /// </summary>
        public void FriendButtonCallBack()
        {
            FriendScript.ChoiceCategory =  Friend.CATEGORY.FRIEND;
            ClickCommon();

            // サーバデータ セット済み
            if( FriendScript.isGetServerData(Friend.CATEGORY.FRIEND) )
            {
                FriendScript.SetFriendPlayerList(Cute.NetworkTask.ResultCode.Success);
            }else{
                FriendInfoTask Task = new FriendInfoTask();
                Task.SetParameter();
                StartCoroutine( Toolbox.NetworkManager.Connect(Task, FriendScript.SetFriendPlayerList, null) );
            }
        }

        public void ApplyButtonCallBack()
        {
            FriendScript.ChoiceCategory =  Friend.CATEGORY.APPLY_OUT;
            ClickCommon();

            // 中身があるとき再検索しない
            if( FriendScript.isGetServerData(Friend.CATEGORY.APPLY_OUT) )
            {
                FriendScript.SetApplyPlayerList(Cute.NetworkTask.ResultCode.Success);
            }else{
                SendFriendApplyInfoTask Task = new SendFriendApplyInfoTask();
                Task.SetParameter();
                StartCoroutine( Toolbox.NetworkManager.Connect(Task, FriendScript.SetApplyPlayerList, null) );
            }
        }

        public void ApplyReceivedButtonCallBack()
        {
            FriendScript.ChoiceCategory =  Friend.CATEGORY.APPLY_RECEIVED;
            ClickCommon();

            // 中身あったら再読み込みなしにする(サーバ検索をしない)
            if( FriendScript.isGetServerData(Friend.CATEGORY.APPLY_RECEIVED) )
            {
                FriendScript.SetApplyRecivedPlayerList(Cute.NetworkTask.ResultCode.Success);
            }else{
                ReceiveFriendApplyInfoTask Task = new ReceiveFriendApplyInfoTask();
                Task.SetParameter();
                StartCoroutine( Toolbox.NetworkManager.Connect(Task, FriendScript.SetApplyRecivedPlayerList, null) );
            }
        }


        public void BattleButtonCallBack()
        {
            FriendScript.ChoiceCategory =  Friend.CATEGORY.BATTLE_PLAYER;
            ClickCommon();
             // 中身あったら再読み込みなしにする(サーバ検索をしない)
            if(FriendScript.isGetServerData(Friend.CATEGORY.BATTLE_PLAYER ))
            {
                FriendScript.SetBattlePlayerList(Cute.NetworkTask.ResultCode.Success);
            }else{
                PlayedTogetherInfoTask Task = new PlayedTogetherInfoTask();
                Task.SetParameter();
                StartCoroutine( Toolbox.NetworkManager.Connect(Task, FriendScript.SetBattlePlayerList, null) );
            }
        }

        /// <summary>
        /// Search has no list to fetch, so only the search objects are updated before the cursor
        /// and colors move.
        /// </summary>
        public void SearchButtonCallBack()
        {
            FriendScript.ChoiceCategory =  Friend.CATEGORY.SEARCH;
            FriendScript.SearchObjectUpdate();
            ClickCommon();
        }


        /// <summary>
        /// Relies on UIButton.current, which NGUI sets only while a button's click is being
        /// dispatched, so this must be called from a click handler.
        /// </summary>
        protected void ClickCommon()
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
            MenuCursor.transform.parent = UIButton.current.transform;
            MenuCursor.transform.localPosition = Vector3.zero;
            SetButtonColor();
        }


        // ボタンのCategoryをみてCategoryIdと同じ位置をOnにする
        public void SetButtonColor()
        {
            // Example: with ChoiceCategory set to APPLY_OUT, only the labels under
            // ButtonObject[(int)APPLY_OUT] get the normal color; every other tab's labels are
            // greyed.
            for (Int32 i = 0; i < ButtonObject.Length; i++)
            {
                UILabel[] labelArray = ButtonObject[i].GetComponentsInChildren<UILabel>();
                
                if (i == (int)FriendScript.ChoiceCategory)
                {
                    foreach (UILabel Label in labelArray)
                    {
                        Label.color = LabelDefine.TEXT_COLOR_NORMAL;
                    }
                }else{
                    foreach (UILabel Label in labelArray)
                    {
                        Label.color = LabelDefine.TEXT_COLOR_B0B0B0;
                    }
                }
            }
            // Set after the loop, so the badge label ends in the normal color even if one of the
            // loops recolored it.
            PopLabel.color = LabelDefine.TEXT_COLOR_NORMAL;

        }

        /// <summary>
        /// Badge rules: 0 hides the sprite; 1 to 99 shows the number at width 29; above 99, e.g.
        /// 150, shows "99+" at width 49.
        /// </summary>
        public void WaitApplyNumberUpdate()
        {
            if (FriendScript.WaitApplyNumber == 0)
            {
                PopSprite.gameObject.SetActive(false);
            }else{
                PopSprite.gameObject.SetActive(true);
                String PopText;
                if (FriendScript.WaitApplyNumber > WAIT_POP_NUMBER)
                {
                    PopText = WAIT_POP_NUMBER.ToString()+"+";
                    PopSprite.width = POP_SPRITE_WIDTH + POP_SPRITE_WIDTH_OFFSET;
                }else{
                    PopText = FriendScript.WaitApplyNumber.ToString();
                    PopSprite.width = POP_SPRITE_WIDTH;
                }
                PopLabel.text = PopText;
            }
        }

    }
}
