/*
 * Stands in where a class has no info panel: one shared instance whose show, hide and event hooks
 * do nothing, and whose load returns NullVfx's instance.
 */
using UnityEngine;
using Wizard.AutoTest;
using Wizard.Battle;
using Wizard.Battle.UI;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;
using Wizard.Battle.Info;

/// <summary>
/// Nullクラス情報UI
/// </summary>
public class NullClassInfomationUI : IClassInfomationUI
{
	/// <summary>
	/// Protected so outside code goes through GetInstance, while subclasses can still construct it.
	/// </summary>
	protected NullClassInfomationUI(){}

	private static NullClassInfomationUI _instance;
	
	public static NullClassInfomationUI GetInstance()
	{
		// Created lazily on the first call, with no locking.
		if(_instance == null)
		{
			_instance = new NullClassInfomationUI();
		}
		return _instance;
	}

	/// <summary>
	/// 表示
	/// </summary>
	public void Show() {}

	/// <summary>
	/// 非表示
	/// </summary>
	public void Hide(){}

	/// <summary>
	/// リソース読み込み
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="isPlayer">If set to <c>true</c> is player.</param>
	public VfxBase LoadResources(Transform parent, bool isPlayer)
	{
		return NullVfx.GetInstance();
	}

	/// <summary>
	/// イベント登録
	/// </summary>
	/// <param name="player">Player.</param>
	public void SetUpEvent(BattlePlayerBase player){}
}
