/*
 * Operation command that waits for outside code to signal completion: Operation hands endEvent a
 * callback, and IsEnd stays false until that callback is invoked. Update does nothing, so only the
 * callback ends the wait; if it never fires, IsEnd stays false.
 */
using System;
using Cute;
using Wizard.Battle.Operation;

namespace Wizard.Battle.Operation
{
	/// <summary>
	/// イベントの終了まで待つ操作コマンドクラス
	/// </summary>
	public class WaitEndEventOperationCommand : IOperationCommand 
	{
		private Action<Action> m_endEvent;
		private bool m_isEnd;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="endEvent">終了処理</param>
		public WaitEndEventOperationCommand(Action<Action> endEvent)
		{
			m_endEvent = endEvent;
		}
		
		/// <summary>
		/// 終了判定
		/// </summary>
		public bool IsEnd {
			get {
				return m_isEnd;
			}
		}

		/// <summary>
		/// 操作
		/// </summary>
		/// <param name="battleMgr">バトルマネージャー</param>
		public void Operation(BattleMgrBase battleMgr)
		{
			m_endEvent.Call(()=>{
				m_isEnd = true;
			});
		}
		
		/// <summary>
		/// クロック処理
		/// </summary>
		/// <param name="dt">経過時間</param>
		public void Update(float dt)
		{
			
		}
	}
}
