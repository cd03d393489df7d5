/*
 * A string-keyed state machine over the StateBase components on the same GameObject, where each
 * state's name is its component's full type name. ChangeState records the previous and new names
 * and schedules StateChange. On the next Update, StateChange calls Exit on the old component and
 * disables it, then enables the new one and calls Enter. From then on StateUpdate calls Exec on it
 * every frame. Only one step runs per frame, and nothing runs until Toolbox.BootSystem or
 * Toolbox.BootNetwork exists. ChangeScene ends the active state at once without changing the
 * scheduled step; FinishState ends it and clears the step, so no Exec follows until a ChangeState.
 */
using UnityEngine;

namespace Cute
{
	/// <summary>
	/// シーンの状態
	/// </summary>
	public class SceneState : MonoBehaviour {
		/// <summary>
		/// 登録されている状態の名前を列挙
		/// </summary>
		[System.NonSerialized]
		public string[] StateTypes;
		
		/// <summary>
		/// 前回の状態
		/// </summary>
		[System.NonSerialized]
		public string BeforeState;
		
		/// <summary>
		/// 現在の状態
		/// </summary>
		[System.NonSerialized]
		public string ActiveState;
		
		/// <summary>
		/// 現在の更新メソッド
		/// </summary>
		private System.Action currentState;
		
		/// <summary>
		/// 保持しているステート群
		/// </summary>
		[System.NonSerialized]
		StateBase[] arrayStateBase; 
		
		/// <summary>
		/// 開始時処理
		/// </summary>
		void Awake () {
			// 保持したコンポーネントを取得します
			arrayStateBase = gameObject.GetComponents<StateBase>();
			// Every state starts disabled, so none gets Unity's own callbacks until StateChange
			// enables the active one.
			for (int i = 0, len = arrayStateBase.Length; i < len; i++) {
				// 無効時にしてントロールできるようにしておく　自分自身の状態制御を行う
				arrayStateBase[i].enabled = false;
			}
		}
		
		// Use this for initialization
		void Start () {
			// The first step is only set when ChangeState has not already been called, for example
			// by BlankScene.SetState before this Start. That way a change requested earlier is
			// kept.
			if (this.currentState == null) {
				// 現在のステートの開始処理
				this.currentState = this.StateInitialize;
			}
		}
		
		// Update is called once per frame
		void Update () {
			// The machine waits until at least one of the two boot objects exists.
			if (Toolbox.BootSystem == null && Toolbox.BootNetwork == null)
			{
				return;
			}
			
			if (this.currentState != null) {
				this.currentState();  // 実行
			}
		}
	
		/// <summary>
		/// 初期処理
		/// </summary>
		void StateInitialize() {
			// The new name equals the current one, so StateChange calls Exit and then Enter on the
			// same component. For example, with ActiveState "Cute.Foo", Foo gets Exit("Cute.Foo")
			// followed by Enter("Cute.Foo").
			ChangeState(ActiveState);
		}
		
		/// <summary>
		/// ステートの更新
		/// </summary>
		void StateUpdate() {
			// ステートを更新します
			int len = this.arrayStateBase.Length;
			for (int i = 0 ; i < len; i++) {
				// Names are namespace-qualified, so a class Foo in namespace Cute must be named
				// "Cute.Foo". Components are chosen by name only, not by their enabled flag, and
				// every component of a matching type is run.
				if (this.arrayStateBase[i].GetType().ToString().Equals(ActiveState)) {
					this.arrayStateBase[i].Exec();	// StateBase継承チェックして実行
				}
			}
		}	
		
		/// <summary>
		/// ステートの切り替え
		/// </summary>
		void StateChange() {
			// ステートを走査
			int len = this.arrayStateBase.Length;
			
			// 現在の状態の終了処理
			for (int i = 0; i < len; i++) {
				// The old state is exited and disabled before the new one is entered, so Exit sees
				// the next name and Enter sees the previous one.
				if (this.arrayStateBase[i].GetType().ToString().Equals(BeforeState)) {
					this.arrayStateBase[i].Exit(ActiveState);	// StateBase継承チェックをして終了処理を実行
					this.arrayStateBase[i].enabled = false;
				}
			}
			// 新しい状態
			for (int i = 0; i < len; i++) {
				if (this.arrayStateBase[i].GetType().ToString().Equals(ActiveState)) {
					this.arrayStateBase[i].enabled = true;	// StateBase継承チェックをして実行
					this.arrayStateBase[i].Enter(BeforeState);// 状態ステップアップ
				}
			}
			// 更新以外の処理が終わったのでステートの更新処理に変えます
			this.currentState = this.StateUpdate;	
		}
	
		/// <summary>
		/// ステート変更
		/// </summary>
		/// <param name="strNext">str next.</param>
		public void ChangeState(string strNext) {
			// 次の状態へ
			if (this.currentState != (System.Action)this.StateChange) {
				BeforeState = ActiveState;
			}
			// Two calls before the next Update keep the first previous state. For example, Active A,
			// then ChangeState(B), then ChangeState(C) leaves Before=A and Active=C, so A gets Exit
			// and B is never entered.
			ActiveState = strNext;	
			
			// ステートの切り替え
			this.currentState = this.StateChange;
		}
		
		/// <summary>
		/// シーン変更
		/// </summary>
		/// <param name="scene_name">scene</param>
		public void ChangeScene(string scene_name) {
			// The active state gets Exit with an empty next name before the scene change is handed
			// to Toolbox.SceneManager.
			int len = this.arrayStateBase.Length;

			// 現在の状態の終了処理
			for (int i = 0; i < len; i++) {
				if (this.arrayStateBase[i].GetType().ToString().Equals(ActiveState)) {
					this.arrayStateBase[i].Exit(string.Empty);	// StateBase継承チェックをして終了処理を実行
					this.arrayStateBase[i].enabled = false;
				}
			}

			Toolbox.SceneManager.ChangeScene(scene_name);
		}
		
		/// <summary>
		/// ステートを終了させる
		/// </summary>
		public void FinishState() {
			// This ends the active state with an empty next name and clears the scheduled step, so
			// the exited state gets no more Exec.
			int len = this.arrayStateBase.Length;
			
			// 現在の状態の終了処理
			for (int i = 0; i < len; i++) {
				if (this.arrayStateBase[i].GetType().ToString().Equals(ActiveState)) {
					this.arrayStateBase[i].Exit(string.Empty);	// StateBase継承チェックをして終了処理を実行
					this.arrayStateBase[i].enabled = false;
				}
			}
			this.currentState = null;
		}
	}
}
