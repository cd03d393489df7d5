using UnityEngine;
using WizLib;

namespace Wizard
{
    /// <summary>
    /// お知らせメニュー
    /// </summary>
    public class NotificationMenu : UIBase
    {
        #region UIButton

        /// <summary>
        /// The sound plays first, then the web view opens with both extra arguments passed as null.
        /// </summary>
        public void OnBtnTOS()
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
            UIManager.GetInstance().OpenWebView(UIManager.WebViewType.TOS, null, null);
        }

        public void OnBtnCopyright()
        {
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
            UIManager.GetInstance().OpenWebView(UIManager.WebViewType.COPYRIGHT, null, null);
        }

        public void OnBtnPrivacyPolicy()
        {
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
            UIManager.GetInstance().OpenWebView(UIManager.WebViewType.PRIVACY_POLICY, null, null);
        }

        #endregion
    }
}
