using UnityEngine;

/// <summary>
/// Takes its behaviour from MyPageIconMove; its own Start does nothing.
/// </summary>
public class MyPageBattleIcon : MyPageIconMove {

	/// <summary>
	/// 初期化
	/// </summary>
	void Start () {
	}
}
