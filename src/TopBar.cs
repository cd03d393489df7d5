/*
 * Drives the top bar. It starts with the title shown and the name window hidden, then switches
 * between back-button mode and name-window mode. It fills the battle point number and picks its
 * caption, and on destroy it removes its currency labels from the manager's label lists.
 */
using Wizard;
using Wizard.UI;
using UnityEngine;

/// <summary>
/// ユーザー名などが表示される画面最上部に表示されるウィンドウのクラス
/// </summary>
public class TopBar : MonoBehaviour {
	
	// 表示するオブジェクトの設定
	[SerializeField]
	public GameObject TitleObject;	// 通常時に出るタイトル的な何か

	[SerializeField]
	public GameObject NameWindowObject;	// ユーザー名ウィンドウ的な何か

	[SerializeField]
	public UIButton BuyCrystalButton;	// クリスタル購入ボタン

	// ユーザー名ウィンドウの構成物
	[SerializeField]
	public GameObject NameWindowBg;		// 見た目のバックグラウンド
	[SerializeField]
	public UILabel NameLabel;			// ユーザー名
	[SerializeField]
	UILabel BattlePointLabel;		// 勝てば官軍ポイント
	[SerializeField]
	UILabel BattlePointTitleLabel;	// 勝てば官軍ポイントの説明
	[SerializeField]
	public UITexture RankTexture;		// ランク
	[SerializeField]
	public UITexture EmblemTexture;	// エンブレム

	[SerializeField]
	public UIButton BackButton;		// 戻るボタン
	[SerializeField]
	public UILabel BackButtonLabel;	// 戻るボタンに表示する文字列
	[SerializeField]
	public UILabel BackButtonTitleLabel;	// 戻るボタンのタイトル


	// ルピー・クリスタル
	[SerializeField]
	public UILabel RupyLabel;	// ルピー表示ラベル
	[SerializeField]
	public UILabel CrystalLabel;	// クリスタル表示ラベル

	void Awake()
	{
		TitleObject.SetActive(true);
		NameWindowObject.SetActive(false);
	}

	/// <summary>
	/// Removing the labels here keeps the manager from holding labels of a destroyed bar.
	/// </summary>
	void OnDestroy()
	{
		// m_CrystalLabelList、m_RupyLabelListへの登録解除
		UIManager.GetInstance().m_CrystalLabelList.Remove(CrystalLabel);
		UIManager.GetInstance().m_RupyLabelList.Remove(RupyLabel);
	}

	//----------------------------------------

	/// <summary>
	/// 戻るボタンの表示を変更する
	/// </summary>
	/// <param name="inActive">戻るボタンを表示するかどうか</param>
	public void SetBackButtonActive(bool inActive)
	{
        // The back button and the title are always shown or hidden together.
        this.BackButton.gameObject.SetActive(inActive);
		this.TitleObject.SetActive(inActive);
	}

	/// <summary>
	/// ユーザー名ウィンドウを表示する
	/// </summary>
	public void ChangeNameWindowMode()
	{
		// Name window mode hides both the back button and the title. SetBackButtonActive(true)
		// brings them back but leaves the name window as it is.
		this.NameWindowObject.SetActive(true);
        this.BackButton.gameObject.SetActive(false);
		this.TitleObject.SetActive(false);
	}

	// 勝てば官軍ポイントの表示を設定する
	public void SetBattlePoint(int inBattlePoint, bool inIsMaster )
	{
		this.BattlePointLabel.text = inBattlePoint.ToString();
		// The caption's text key depends only on inIsMaster; the number is shown as given, with no
		// formatting.
		if (inIsMaster) {
			this.BattlePointTitleLabel.text = Data.SystemText.Get("Common_0151");
		}
		else {
			this.BattlePointTitleLabel.text = Data.SystemText.Get("Common_0150");
		}
	}

	// 勝てば官軍ポイントの表示をするかどうかを設定する
	public void SetActiveBattlePoint( bool isActive )
	{
		// Shows or hides the number and its caption together; SetBattlePoint never changes
		// visibility.
		this.BattlePointLabel.gameObject.SetActive( isActive );
		this.BattlePointTitleLabel.gameObject.SetActive( isActive );
	}
}
