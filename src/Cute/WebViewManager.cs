/*
 * Wraps a single WebViewObject created in Start, sets its margins either to fixed screen fractions
 * or to fit a collider-sized area on an NGUI screen, and forwards page messages to one optional
 * callback. OpenWeb and DestroyWebView show and hide the same view rather than recreating it,
 * toggling the screen's collider alongside.
 */
using UnityEngine;
using System;
using Wizard;

namespace Cute
{
    public class WebViewManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Start, so getInstance returns null until this component has started.
        /// </summary>
        static private WebViewManager Instance;

        [SerializeField] public WebViewScreen m_WebViewScreen;

        private Action<string> callback;
        private WebViewObject webViewObject;

        void _callback(string msg)
        {
            if (callback != null)
            {
                callback(msg);
            }
        }

        void Start()
        {
            Instance = this;
            webViewObject = gameObject.AddComponent<WebViewObject>();
            // Every other method uses webViewObject, so none of them may be called before Start
            // has run.
            webViewObject.Init(new Action<string>(_callback), true);
            // 注意します！基準のWidthとHeightを変えない限り、下記の設定は変えなくていいです。
            // Windowsの負数場合はフルスクリーン化すので値を変えてキープします。
            SetMargins(Screen.width / 30, Screen.height / 5, Screen.width / 30, Screen.height / 14);
        }

        public static WebViewManager getInstance()
        {
            return Instance;
        }

        // Webを開く
        public void OpenWeb(string url)
        {
            m_WebViewScreen.CurBoxCollider.enabled = true;
            // Webビュー
            SetMargins(UIManager.GetInstance().UIManagerRoot, m_WebViewScreen);
            webViewObject.LoadURL(url);
            webViewObject.SetVisibility(true);
        }

        /// <summary>
        /// WebViewのMarginを決める
        /// </summary>
        /// <param name="leftMargin"></param>
        /// <param name="topMargin"></param>
        /// <param name="rightMargin"></param>
        /// <param name="bottomMargin"></param>
        public void SetMargins(int leftMargin, int topMargin, int rightMargin, int bottomMargin)
        {
            webViewObject.SetMargins(leftMargin, topMargin, rightMargin, bottomMargin);
        }

        public void SetMargins(UIRoot trgUIRoot, WebViewScreen trgScreen)
        {
            float height = trgUIRoot.activeHeight;
            // Margin = (1 - (size + 2*pos) / activeSize) * deviceSize / 2, truncated; with device
            // 1280, active 720, box height 540 and center 30, the top is (1 - 600/720) * 640 = 106
            // and the bottom (1 - 480/720) * 640 = 213, so a raised box gets a smaller top margin.
            var getPxByUnitPos = new Func<float,float,float,float,int>((deviceSize, activeScreenSize, screenSize, pos) =>
            {
                float offset = deviceSize;
                screenSize += pos * 2;
                screenSize /= activeScreenSize;
                screenSize = 1 - screenSize;
                screenSize *= offset;
                screenSize *= 0.5f;
                return (int)(screenSize);
            });
            var res = Toolbox.QualityManager.deviceResolution;
            var box = trgScreen.CurBoxCollider;
            getInstance().SetMargins(Screen.width / 30,
                getPxByUnitPos(res.y, height, box.size.y, box.center.y), 
                Screen.width / 30,
                getPxByUnitPos(res.y, height, box.size.y, -box.center.y));
        }

        /// <summary>
        /// WebViewの削除
        /// </summary>
        public void DestroyWebView()
        {
            m_WebViewScreen.CurBoxCollider.enabled = false;
            webViewObject.SetVisibility(false);
            // Loading a blank page stops the old content while keeping the object for the next
            // OpenWeb.
            webViewObject.LoadURL("about:blank");
        }

        //JSメッセージの送り⇒HTML内でJSでメッセージの受け取れる
        public void EvaluateJS(string js)
        {
            webViewObject.EvaluateJS(js);
        }

        public void SetCallback(Action<string> cb)
        {
            // Replaces any earlier callback; passing null makes _callback drop messages.
            callback = cb;
        }

        void OnGUI()
        {
        }
    }
}
