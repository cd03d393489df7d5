/*
 * Drives the master rank popup on the profile screen. Create fills the fixed labels and wires the
 * buttons once. Init loads the symbol texture and fills the current season's name, term, points
 * and rank digits from the first history entry. Open activates the menu, plays its fade-in and
 * line tweens, and makes a hidden dialog. Close runs from the OK or background button, from the
 * ranking button, or from that hidden dialog, fades everything out and then deactivates the
 * object. PastMasterRanking is set up in the same calls and lists the remaining history entries.
 */
using UnityEngine;
using System.Collections.Generic;
using Wizard.UI.Ranking;
using Cute;
using Wizard.Scripts.Network.Data.TableData.MonthlyRanking;

namespace Wizard.UI.Profile {
	/* マスターメニュー */
	public class MasterMenu : MonoBehaviour {
		/********************
		 フィールド（inspector紐付け）
		 ********************/
		#region フィールド（inspector紐付け）
		private const string SYMBLE_TEX_NAME = "bg_master_menu";	// シンボルのテクスチャ
		/// <summary>
		/// Blocks input while the menu animates in and out; switched by ActivatePreventTouch and
		/// InactivatePreventTouch.
		/// </summary>
		[SerializeField] private GameObject _obj_preventTouch;		// タッチ防止
		[SerializeField] private GameObject _obj_backgroundBtn;		// 背景透過のボタン
		[SerializeField] private GameObject _obj_backgroundEffect;	// 背景のエフェクト

		[SerializeField] private UITexture _tex_symbolLeft;			// シンボル左部分
		[SerializeField] private UITexture _tex_symbolRight;		// シンボル右部分
		[SerializeField] private TweenScale _tweenScale_line;		// 線のTweenScale

		[SerializeField] private UILabel _label_seasonName;			// シーズン名ラベル	
		[SerializeField] private UILabel _label_seasonTerm;			// シーズン期間ラベル

		[SerializeField] private UILabel _label_masterRanking;		// あなたの全国順位ラベル
		[SerializeField] private UIGrid _grid_rankingOrder;			// 順位テキストグリッド
		[SerializeField] private GameObject _partsRankingOrderSprite;	// 順位テキストスプライトパーツ

		[SerializeField] private UILabel _label_headline_masterPoint;	// マスターポイント見出しラベル
		[SerializeField] private UILabel _label_masterPoint;			// マスターポイント数値ラベル

		[SerializeField] private GameObject _obj_pastRankingBtn;		// 過去の記録ボタンオブジェクト
		[SerializeField] private UILabel _label_pastRankingBtn;			// 過去の記録ボタンラベル
		[SerializeField] private GameObject _obj_rankingBtn;			// ランキングボタンオブジェクト
		[SerializeField] private UILabel _label_rankingBtn;				// ランキングボタンラベル
		[SerializeField] private GameObject _obj_okBtn;					// OKボタンオブジェクト
		[SerializeField] private UILabel _label_okBtn;					// OKボタンラベル

		[SerializeField] private PastMasterRanking _pastMasterRanking;	// 過去のマスターポイント、ランキング

		/// <summary>
		/// These three arrays are parallel: entry i of the duration and delay lists drives tween i.
		/// Open also reads index 0 for the background fade and index 2 for the line, so both lists
		/// need at least three entries and no fewer than the tween list.
		/// </summary>
		[SerializeField] private TweenAlpha[] _tweenAlphaList_appearAnim;	// 表示アニメーション用のTweenAlphaリスト
		[SerializeField] private float[] _durationList_appearAnim;			// 表示アニメーション用のTweenの再生時間
		[SerializeField] private float[] _delayList_appearAnim;				// 表示アニメーション用のTweenの再生待ち時間
		#endregion //フィールド（inspector紐付け）

		/// <summary>
		/// Set by Create; Init asks it whether to fill the menu and uses it to lock the screen
		/// during the texture load.
		/// </summary>
		private ProfileUI _mainScript;	// メインスクリプト
		/// <summary>
		/// Hidden dialog made in Open and cleared in Close; while it is non-null the menu counts as
		/// open.
		/// </summary>
		private DialogBase _dummyDialog;	// ダミーダイアログ


		/********************
		 メソッド（public）
		 ********************/
		#region メソッド（public）
		///<summary> メソッド群初期化処理 </summary>
		///<param name="mainScript"> メインスクリプト </param>
		public void Create(ProfileUI mainScript){
			// Must run before Init and Open, because those use the owner stored here and the
			// button hooks set below.
			_mainScript = mainScript;

			SystemText systemText = Data.SystemText;

			// ラベルにテキストセット
			_label_masterRanking.text = systemText.Get("Profile_0019");
			_label_headline_masterPoint.text = systemText.Get("Profile_0020");

			_label_pastRankingBtn.text = systemText.Get("Profile_0021");
			_label_rankingBtn.text = systemText.Get("Profile_0022");
			_label_okBtn.text = systemText.Get("Common_0004");

			// The transparent background and the OK button share one handler, so tapping outside
			// the panel closes it like OK.
			UIEventListener.Get(_obj_backgroundBtn).onClick = OnClickOkBtn;
			UIEventListener.Get(_obj_pastRankingBtn).onClick = OnClickPastRankingBtn;
			UIEventListener.Get(_obj_rankingBtn).onClick = OnClickRankingBtn;
			UIEventListener.Get(_obj_okBtn).onClick = OnClickOkBtn;

			// Sets the headline texts on the item template before PastMasterRanking.Init clones
			// it.
			_pastMasterRanking.Create();
		}

		///<summary> 初期化処理 </summary>
		public void Init(){
			// Does nothing unless the owner reports the menu as open and its data as fetched.
			if(!_mainScript.IsOpenMasterMenu() || !_mainScript.IsGotMasterMenuInfo){
				return;
			}

			ResourcesManager resMgr = Toolbox.ResourcesManager;

			// Texture読み込み
			string assetPath = resMgr.GetAssetTypePath(SYMBLE_TEX_NAME , ResourcesManager.AssetLoadPathType.UiOtherTexture , false);
			// The owner stays locked until the async load callback below has set the texture and
			// called Unlock; both symbol halves share one texture.
			_mainScript.Lock();
			_mainScript.AddToLoadList(assetPath);
			resMgr.StartCoroutine_LoadAssetGroupAsync(assetPath , delegate(){
				string resourcePath = resMgr.GetAssetTypePath(SYMBLE_TEX_NAME , ResourcesManager.AssetLoadPathType.UiOtherTexture , true);
				Texture tex = resMgr.LoadObject(resourcePath, true, false) as Texture;
				_tex_symbolLeft.mainTexture = tex;
				_tex_symbolRight.mainTexture = tex;
				_mainScript.Unlock();
			} , true);

			// Entry 0 is the season shown here, while PastMasterRanking.Init lists entries from
			// index 1, so the history needs at least one entry.
			List<MyMasterRanking> masterRankings = Data.MyMasterPointHistories.rankingHistories;
			MyMasterRanking masterRanking = masterRankings[0];
			bool isCalculated = masterRanking.isCalculated;

			// シーズン名、シーズン期間
			_label_seasonName.text = Data.Master.MasterRankingSeasonTextDic[masterRanking.periodId];
			_label_seasonTerm.text = ConvertTime.ToLocal(masterRanking.beginTime , masterRanking.endTime , ConvertTime.FORMAT.TIME_DATE_LONG);

			// マスターポイント
			_label_masterPoint.text = isCalculated ? masterRanking.score.ToString() : "0";

			// マスターランキング
			if(isCalculated && masterRanking.rank > 0){
				// One sprite is added per decimal digit: rank 123 adds number_master_menu_1, _2
				// and _3 to the grid in that order.
				string rankingText = masterRanking.rank.ToString();
				for(int i=0 ; i < rankingText.Length ; i++){
					UISprite numberSprite = NGUITools.AddChild(_grid_rankingOrder.gameObject , _partsRankingOrderSprite).GetComponent<UISprite>();
					numberSprite.gameObject.SetActive(true);
					numberSprite.spriteName = "number_master_menu_" + rankingText[i];
				}
			}
			else{
				// An uncalculated season, or a rank of 0 or less, shows a single placeholder
				// sprite instead.
				UISprite numberSprite = NGUITools.AddChild(_grid_rankingOrder.gameObject , _partsRankingOrderSprite).GetComponent<UISprite>();
				numberSprite.gameObject.SetActive(true);
				numberSprite.spriteName = "number_master_menu_nothing";
			}

			_pastMasterRanking.Init();
		}

		///<summary> 過去のマスターポイントボタンクリック時イベント </summary>
		private void OnClickPastRankingBtn(GameObject g){
			GameMgr gameMgr = GameMgr.GetIns();
			gameMgr.GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

			_pastMasterRanking.Open();
		}

		///<summary> ランキングボタンクリック時イベント </summary>
		private void OnClickRankingBtn(GameObject g){
			GameMgr gameMgr = GameMgr.GetIns();
			gameMgr.GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

			// ランキングへ遷移
			RankingUI.s_rankingTypeOnStart = RankingUI.RANKING_TYPE.MIN;
			// The static start type is set just above, before switching to the Ranking scene;
			// Close then removes the menu and its hidden dialog.
			UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Ranking, null);
			Close();
		}	

		///<summary> OKボタンクリック時イベント </summary>
		private void OnClickOkBtn(GameObject g){
			GameMgr gameMgr = GameMgr.GetIns();
			gameMgr.GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_CANCEL);
			Close();
		}

		///<summary> メニューを開く際の初期処理 </summary>
		public void Open(){
			this.gameObject.SetActive(true);

			// Lays out the digit sprites that Init added as children.
			_grid_rankingOrder.Reposition();

			#region アニメーション
			for(int i=0 ; i < _tweenAlphaList_appearAnim.Length ; i++){
				TweenAlpha tweenAlpha = _tweenAlphaList_appearAnim[i];

				// Each tween restarts from fully transparent, because Close leaves them running
				// from 1 to 0.
				tweenAlpha.from = 0f;
				tweenAlpha.to = 1f;
				tweenAlpha.duration = _durationList_appearAnim[i];
				tweenAlpha.delay = _delayList_appearAnim[i];

				tweenAlpha.ResetToBeginning();
				tweenAlpha.PlayForward();
			}

			GameObject tempObj = _obj_backgroundEffect;
			tempObj.SetActive(true);
			// The background fade and the touch block both last the first tween's duration.
			float backgroundEffectDuration = _durationList_appearAnim[0];
			iTween.FadeTo(tempObj , iTween.Hash(
				"alpha" , 1f,
				"time" , backgroundEffectDuration
			));

			#endregion //アニメーション

			#region 直線アニメーション
			TweenScale tweenScale = _tweenScale_line;
			// The line scales in over 40% of the third tween's duration, with that tween's delay;
			// a duration of 0.5 gives 0.2 seconds.
			tweenScale.duration = _durationList_appearAnim[2] * 0.4f;
			tweenScale.delay = _delayList_appearAnim[2];

			tweenScale.ResetToBeginning();
			tweenScale.PlayForward();
			#endregion //直線アニメーション

			ActivatePreventTouch();
			// Invoke works by method name, so renaming InactivatePreventTouch would leave the
			// touch block on.
			Invoke("InactivatePreventTouch" , backgroundEffectDuration);

			// RoomTopへのタッチ防止処理
			_dummyDialog = UIManager.GetInstance().CreateDialogClose(false);
			// The dialog is hidden and its back view turned off. It exists so that closing it
			// through the dialog system also closes this menu via OnCloseStart.
			_dummyDialog.gameObject.SetActive(false);
			_dummyDialog.InactiveBackView();
			_dummyDialog.OnCloseStart += () => Close();
		}

		///<summary> 閉じる際の処理 </summary>
		private void Close(){
			// Returns when already closed, so the buttons and the dialog event can all call Close
			// without running it twice.
			if(_dummyDialog == null){ return; }
			DialogBase dialog = _dummyDialog;
			// The field is cleared before CloseWithoutSelect, so if that raises OnCloseStart, the
			// nested Close returns at the guard.
			_dummyDialog = null;
			dialog.CloseWithoutSelect();
			Destroy(dialog.gameObject);


			// Every tween fades out over a fixed 0.1 seconds with no delay, and the object is
			// deactivated after the same time.
			const float tweenDuration = 0.1f;
			for(int i=0 ; i < _tweenAlphaList_appearAnim.Length ; i++){
				TweenAlpha tweenAlpha = _tweenAlphaList_appearAnim[i];

				tweenAlpha.from = 1f;
				tweenAlpha.to = 0f;
				tweenAlpha.duration = tweenDuration;
				tweenAlpha.delay = 0f;

				tweenAlpha.ResetToBeginning();
				tweenAlpha.PlayForward();
			}

			_obj_backgroundEffect.SetActive(false);
			// Input stays blocked during the fade; the name string must match
			// InacitivateMastersMenu exactly as spelled.
			Invoke("InacitivateMastersMenu" , tweenDuration);
			ActivatePreventTouch();
		}

		#endregion // メソッド（publick）



		/********************
		 メソッド（private）
		 ********************/
		#region メソッド（private）
		/// <summary> マスターメニュー自体を非アクティブにする </summary>
		private void InacitivateMastersMenu(){
			this.gameObject.SetActive(false);
		}

		/// <summary> タッチ防止オブジェクトをアクティブにする </summary>
		private void ActivatePreventTouch(){
			_obj_preventTouch.SetActive(true);
		}

		/// <summary> タッチ防止オブジェクトを非アクティブにする </summary>
		private void InactivatePreventTouch(){
			_obj_preventTouch.SetActive(false);
		}
		#endregion //メソッド（private）
	}
}
