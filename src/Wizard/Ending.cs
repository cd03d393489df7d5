/*
 * Fills nine story labels from system text, starts the end-roll position tween, and routes both
 * the tween's finish event and the Skip button through one guard so that only the first of them
 * counts. A roll that finishes on its own waits five seconds before moving to the area select
 * scene. A skip moves there after zero seconds. Either way, the current view is destroyed on the
 * way out.
 */
using UnityEngine;
using System.Collections;

namespace Wizard
{
	public class Ending : UIBase
	{
		/// <summary>
		/// Needs at least nine entries, because indices 0 to 8 receive keys Story_Ending_0001 to
		/// 0009 in order.
		/// </summary>
		[SerializeField] private UILabel[]					m_PrologueLabel;		// プロローグテキスト

		[SerializeField] private TweenPosition              EndRollTweenPos;
        [SerializeField] private NguiObjs                   m_BtnSkip;

        /// <summary>
        /// Set by whichever of finish or skip fires first, so the other is ignored and the scene
        /// change is requested only once.
        /// </summary>
        bool isFinished;

        public override void onFirstStart ()
        {
            isFinished = false;

            // システムテキスト取得
            SystemText systemText = Data.SystemText;

            // プロローグテキストの変更
            m_PrologueLabel[0].text = systemText.Get( "Story_Ending_0001");
            m_PrologueLabel[1].text = systemText.Get( "Story_Ending_0002");
            m_PrologueLabel[2].text = systemText.Get( "Story_Ending_0003");
            m_PrologueLabel[3].text = systemText.Get( "Story_Ending_0004");
            m_PrologueLabel[4].text = systemText.Get( "Story_Ending_0005");
            m_PrologueLabel[5].text = systemText.Get( "Story_Ending_0006");
            m_PrologueLabel[6].text = systemText.Get( "Story_Ending_0007");
            m_PrologueLabel[7].text = systemText.Get( "Story_Ending_0008");
            m_PrologueLabel[8].text = systemText.Get( "Story_Ending_0009");

            m_BtnSkip.labels[0].text = "Skip";

			EndRollTweenPos.PlayForward();
            // EventDelegate.Set replaces the handler list instead of appending, so running this
            // again does not stack handlers.
            EventDelegate.Set(EndRollTweenPos.onFinished, OnFinishEnding);
            EventDelegate.Set(m_BtnSkip.buttons[0].onClick, OnSkipEnding);

            // フェード開始
            UIManager.GetInstance().OnReadyViewScene();
        }

        void OnFinishEnding()
        {
            if (isFinished)
            {
                return;
            }
            isFinished = true;

            StartCoroutine(WaitToEnding());
        }

        void OnSkipEnding()
        {
            if (isFinished)
            {
                return;
            }
            isFinished = true;

            StartCoroutine(WaitToEnding(0f));
        }

        /// <summary>
        /// A natural finish uses the default five-second pause, and a skip passes 0.
        /// </summary>
        IEnumerator WaitToEnding(float waittime = 5f)
        {
            yield return new WaitForSeconds(waittime);

            UIManager.ChangeViewSceneParam param = new UIManager.ChangeViewSceneParam();
            param.IsDestroy_CurrentView = true;

            // 冒険の地選択画面に移動
            UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.AreaSelect, param);
        }
    }
}
