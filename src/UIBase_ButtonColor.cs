/*
 * Holds Inspector references to a button's sprite and UIButton, together with its color type and a
 * texture name.
 */
using UnityEngine;

public class UIBase_ButtonColor : MonoBehaviour
{
	public enum BUTTON_COLER
	{
		OK = 0,
		CANCEL,
		MENU,
		RETURN,
		LOSS,
		KAKUNIN
	}
	public UISprite	 SpriteObj;					// スプライト
	public UIButton	 ButtonObj;					// ボタン
	public BUTTON_COLER colorType;		// ボタンの色タイプ
	public string TextuerName = string.Empty;

	private void strat()
	{
		GameObject.Destroy(this);
	}
}
