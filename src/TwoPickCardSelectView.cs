/*
 * Holds public references to the 2PICK selection screen's UI objects, assigned in the Unity
 * Inspector, and contains no logic of its own.
 */
using UnityEngine;

public class TwoPickCardSelectView : MonoBehaviour 
{
	public GameObject BaseObj;

	public NguiObjs ClassObj;				// 立ち絵ベース
	public NguiObjs DeckBtnObj;				// デッキボタン

	public NguiObjs[] SelectBtnObjs;		// 決定ボタン
	public GameObject[] CardContainer;		// カードの親

	public UIPanel TitlePanel;				// 2PICKタイトル

	// デッキ情報
	public NguiObjs DeckInfoObjs;
	public CostCurveUI CostCurveClass;

	// カードセット演出用のオブジェクト
	public GameObject[] CardTweenTarget;
}
