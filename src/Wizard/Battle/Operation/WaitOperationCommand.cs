/*
 * Operation command that ends after a set time; Operation does nothing and Update counts down.
 */
using Wizard.Battle.Operation;

namespace Wizard.Battle.Operation
{
	/// <summary>
	/// 待機操作コマンドクラス
	/// </summary>
	public class WaitOperationCommand : IOperationCommand
	{
		float m_time;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="time">待機時間</param>
		public WaitOperationCommand(float time)
		{
			m_time = time;
		}
		
		/// <summary>
		/// 終了判定
		/// </summary>
		public bool IsEnd {
			get; private set;
		}

		/// <summary>
		/// 操作
		/// </summary>
		/// <param name="battleMgr">バトルマネージャー</param>
		public void Operation(BattleMgrBase battleMgr)
		{
			/* 扱わない */
		}
		
		/// <summary>
		/// クロック処理
		/// </summary>
		/// <param name="dt">経過時間</param>
		public void Update(float dt)
		{
			m_time -= dt;
			// E.g. 0.5 with dt 0.2 gives 0.3, 0.1, then -0.1, ending on the third Update; even a
			// zero time needs one Update.
			if( m_time <= 0.0f ) {
				IsEnd = true;
			}			
		}
	}
}
