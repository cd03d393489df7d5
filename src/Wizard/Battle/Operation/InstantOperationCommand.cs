/*
 * Wraps an action as an operation command that finishes at once: IsEnd is always true, Operation
 * runs the action each time it is called, and Update does nothing, so there is no wait between
 * running and ending.
 */
using System;
using Wizard.Battle.Operation;

namespace Wizard.Battle.Operation
{	
	/// <summary>
	/// Instantity操作コマンドクラス
	/// </summary>
	public class InstantOperationCommand : IOperationCommand
	{
		private Action m_action;
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="action">実際の処理</param>
		public InstantOperationCommand(Action action)
		{
			m_action = action;
		}
		
		/// <summary>
		/// 終了判定
		/// </summary>
		public bool IsEnd {
			get {
				return true;
			}
		}

		/// <summary>
		/// 操作
		/// </summary>
		/// <param name="battleMgr">バトルマネージャー</param>
		public void Operation(BattleMgrBase battleMgr)
		{
			m_action();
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
