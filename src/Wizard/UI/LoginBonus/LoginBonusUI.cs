/*
 * Runs the login bonus sequence. onOpen starts Initialize, which waits for global loading,
 * converts whichever bonus data exists, loads part assets, unique reward thumbnails and three
 * effect prefabs, and instantiates the effects. It then waits on a counter until shaders and two
 * sound cue sheets have finished loading. Execute fades out a black screen and plays the normal
 * bonus, which can be skipped or waits for a touch. It then plays the continuous bonus if present
 * and the special bonus behind a fade if present, and finally moves to MyPage. The skip and touch
 * flags are set by callbacks registered in Create, and onClose releases everything through Final.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Cute;
using static Wizard.Data;
using Wizard.Scripts.Network.Data.TaskData.Arena;


namespace Wizard.UI.LoginBonus
{
	using Reward = Wizard.Scripts.Network.Data.TaskData.Arena.Reward;

	public class LoginBonusUI : UIBase
	{

		// 演出のパターン

		public enum EffectType
		{
			/// <summary>
			/// Members are numbered 0 to 2 to match _effectNameTable, and Initialize casts each
			/// table index to this type. MAX equals the table length.
			/// </summary>
			ICON_1,
			ICON_2,
			ICON_3,
			MAX,
			/// <summary>
			/// GET1 and GET2 are aliases with the same values as ICON_1 and ICON_2, so they map to
			/// the same effect objects.
			/// </summary>
			GET1 = ICON_1,	// 今回の報酬 (通常)
			GET2 = ICON_2,	// 今回の報酬 (大)
		}

		// 名称テーブル
		private static readonly string[] _effectNameTable = new[]
		{
			"cmn_login_icon_1",				// ICON_1
			"cmn_login_icon_2",				// ICON_2
			"cmn_login_icon_3",				// ICON_3
		};

		// フェードアウトにかける時間(演出開始時)
		private const float BLACK_SCREEN_FADEOUT_TIME = 0.5f;

		// フェードイン前の待ち時間
		private const float WAIT_TIME_BEFORE_FADEIN = 0.2f;

		// 変数
		[SerializeField]
		private Common _common;						// 共通パーツ
		/// <summary>
		/// The setter body is empty, so assignments to CommonParts are discarded.
		/// </summary>
		public Common CommonParts { get { return _common; } private set { } }

		[SerializeField]
		private Normal _normal;						// 通常ログボのパーツ
		/// <summary>
		/// Created in code rather than assigned in the Inspector. It is initialized and executed
		/// only when continuous data exists, and Final does not call it.
		/// </summary>
		private Continuous _continuous = new Continuous();	// 継続ログボのパーツ
		[SerializeField]
		private Special _special;					// スペシャルログボのパーツ
		[SerializeField]
		private GameObject _effectRoot;				// エフェクトのルート
		[SerializeField]
		private GameObject _blackScreenRoot;		// 黒い画面のルート
		[SerializeField]
		private UISprite _blackScreenSprite;		// 黒い画面(フェード時のみ表示)
		[SerializeField]
		public Item _parts_item;					// アイテム報酬表示
		[SerializeField]
		private RewardBase _parts_rewardDialog;		// 報酬表示

		/// <summary>
		/// After the asset load this list also gains the shader dependency paths and sound entries,
		/// so Final releases those as well.
		/// </summary>
		private List<string> _loadList = new List<string>();						// ロードリスト
		private Dictionary<string, Texture> _rewardTexDic = new Dictionary<string, Texture>();	// 報酬のテクスチャ辞書
		private Dictionary<EffectType, GameObject> _effectDic = new Dictionary<EffectType, GameObject>();	// エフェクトの辞書

		private bool _isExistContinuous;
		private bool _isExistSpecial;
		/// <summary>
		/// Set by Skipped and reset after each skip is handled, so the special phase starts without
		/// a leftover skip.
		/// </summary>
		private bool _isSkipped;
		/// <summary>
		/// Set by Touched and reset right after each wait for a touch ends.
		/// </summary>
		private bool _isTouched;

		// 関数
		// CALLBACK:

		// 使用準備
		public override void onFirstStart()
		{
			// Registers the skip and background callbacks before the base start logic runs.
			Create();

			base.onFirstStart();
		}

		// 表示開始終了
		protected override void onOpen()
		{
			base.onOpen();

			// Loading is asynchronous, so Initialize runs as a coroutine and itself starts Execute
			// when loading is done.
			StartCoroutine(Initialize());
		}

		protected override void onClose()
		{
			base.onClose();

			Final();
		}


		// ===============================================================================
		// private:

		// 生成
		private void Create()
		{
			_common.SetCallbackToSkipBtn(Skipped);

			_normal.SetCallbackToBgCollider(Touched);
			_special.SetCallbackToBgCollider(Touched);
		}


		// 初期化
		private IEnumerator Initialize()
		{
			// 完了時まで待つ
			while(Global.IS_LOAD_ALLDONE == false) {
				// Polls once per frame until global loading reports complete.
				yield return null;
			}

			// 継続・スペシャルの有無
			_isExistContinuous = (Data.Load.data._continuousLoginBonusData != null);
			// A null special or continuous data object means that phase is skipped everywhere
			// below.
			_isExistSpecial = (Data.Load.data._specialLoginBonusData != null);

			_isSkipped = false;
			_isTouched = false;

			// データの変換
			Data.Load.data._normalLoginBonusData.Convert();

			if(_isExistContinuous == true) {
				Data.Load.data._continuousLoginBonusData.Convert();
			}

			if(_isExistSpecial == true)
			{
				Data.Load.data._specialLoginBonusData.Convert();
			}


			Cute.ResourcesManager resMgr = Cute.Toolbox.ResourcesManager;

			// ロードリストの作成
			_loadList.AddRange(_normal.GetLoadList());

			if(_isExistSpecial == true) {
				_loadList.AddRange(_special.GetLoadList());
			}

			// 報酬のロードリストの作成
			var rewardList = new List<Reward>();
			rewardList.AddRange(Data.Load.data._normalLoginBonusData.RewardList);

			if(_isExistContinuous == true) {
				rewardList.AddRange(Data.Load.data._continuousLoginBonusData.RewardList);
			}

			if(_isExistSpecial == true)
			{
				rewardList.AddRange(Data.Load.data._specialLoginBonusData.RewardList);
			}

			var rewardThumbnailList = new List<string>();

			// Collects each thumbnail name once. For example, two rewards that share a thumbnail
			// add only one item path.
			foreach(var reward in rewardList)
			{
				var thumbnail = reward.item.thumbnail;

				// テクスチャ名の重複判定
				if(rewardThumbnailList.Contains(thumbnail) == true) {
					continue; // 次の処理へ
				} else {
					rewardThumbnailList.Add(thumbnail);
					_loadList.Add(resMgr.GetAssetTypePath(thumbnail, Cute.ResourcesManager.AssetLoadPathType.Item));
				}
			}

			// エフェクトのパスの登録
			int i;
			for(i = 0; i < _effectNameTable.Length; ++i) {
				// Adds one Effect2D path per table entry, which is three paths.
				_loadList.Add(resMgr.GetAssetTypePath(_effectNameTable[i], Cute.ResourcesManager.AssetLoadPathType.Effect2D));
			}

			// 重複しているものを除く
			_loadList = _loadList.Distinct().ToList();

			// ロードリストの読み込み
			yield return StartCoroutine(Cute.Toolbox.ResourcesManager.LoadAssetGroupAsync(_loadList));

			// 報酬のテクスチャのロード
			foreach(var thumbnail in rewardThumbnailList)
			{
				// Keys are unique because rewardThumbnailList is deduplicated. Final clears the
				// dictionary, so the next open can add them again.
				_rewardTexDic.Add(thumbnail, resMgr.LoadObject(resMgr.GetAssetTypePath(thumbnail, Cute.ResourcesManager.AssetLoadPathType.Item, true), true) as Texture);
			}

			// エフェクトの生成

			// ロック
			int lockCount = 0;

			for(i = 0; i < _effectNameTable.Length; ++i) {
				// プレハブの取得
				var prefab = resMgr.LoadObject(resMgr.GetAssetTypePath(_effectNameTable[i], Cute.ResourcesManager.AssetLoadPathType.Effect2D, true), true) as GameObject;

				// 生成
				var effect = NGUITools.AddChild(_effectRoot, prefab);
				// The cast relies on table index i matching the enum member order.
				_effectDic.Add(((EffectType)i), effect);

				// ロック加算
				++lockCount;

				// 依存関係のテクスチャのロード
				_loadList.AddRange(GameMgr.GetIns().GetEffectMgrIns().SetUIParticleShader(effect, () =>
				{
					// ロック解除
					--lockCount;
					
				}, false));
			}

			// SEのロード

			// ここから先はロード完了までLockをかける
			++lockCount;

			// マップSEキューシートを使用するのでロードしておく
			_loadList.Add(GameMgr.GetIns().GetSoundMgrIns().LoadSe(AreaSelectUI.CUESHEETNAME_MAP, () =>
			{
				// The counter goes up once per effect and once per cue sheet, reaching 5, and each
				// completion callback lowers it. The wait below ends when every callback has
				// fired.
				--lockCount;
			}));

			++lockCount;
			_loadList.Add(GameMgr.GetIns().GetSoundMgrIns().LoadSe("se_login", () =>
			{
				--lockCount;
			}));

			// ロード終了まで待つ
			while(lockCount > 0) {
				// Checked each frame, so parts are initialized only after every shader and sound
				// load has finished.
				yield return null;
			}

			// 子クラスを初期化		
			_normal.Initialize(this);

			if (_isExistContinuous == true) {
				_continuous.Initialize(this);
			}

			if(_isExistSpecial == true)
			{
				// Parts are initialized after all textures and effects exist, because they can
				// fetch them through GetRewardTexture and GetEffect.
				_special.Initialize(this);
			}

			// 演出開始
			StartCoroutine(Execute());

			// シーン表示開始
			UIManager.GetInstance().OnReadyViewScene(true, null);
		}
		
		// 終了
		private void Final()
		{
			// Releases every path in the list, including those added after the initial asset load.
			Cute.Toolbox.ResourcesManager.RemoveAssetGroup(_loadList);
			_loadList.Clear();

			_rewardTexDic.Clear();
			_effectDic.Clear();

			_normal.Final();

			// Only the normal and special parts get a Final call.
			if(_isExistSpecial == true) {
				_special.Final();
			}
		}

		// 演出
		private IEnumerator Execute()
		{
			// パーツのスタート

			// 共通パーツ
			_common.SetTitleLabel(Data.Load.data._normalLoginBonusData.Title);
			_common.gameObject.SetActive(true);

			// 通常ログボ
			_normal.gameObject.SetActive(true);

			// スペシャルログボ
			_special.gameObject.SetActive(false);
			
			// スキップ許可
			_common.ActivateSkipBtn();

			// 全体読み取り禁止
			_common.InactivateTouchObject();

			// 背景の読み取り禁止(通常)
			_normal.InactivateBgCollider();

			// 黒い画面の初期化
			_blackScreenRoot.SetActive(true);
			_blackScreenSprite.alpha = 1f; // 一瞬明るくしてしまう対策

			// フェードオフ待ち
			UIManager uiMgr = UIManager.GetInstance();
			// Waits for any UIManager fade in progress to finish before starting this screen's own
			// fade.
			while(uiMgr.isFading() == true) {
				yield return null;
			}

			// フェードアウト
			TweenAlpha.Begin(_blackScreenSprite.gameObject, BLACK_SCREEN_FADEOUT_TIME, 0f);
			// The wait matches the tween duration, so the black screen is deactivated only once it
			// is fully transparent.
			yield return new WaitForSeconds(BLACK_SCREEN_FADEOUT_TIME);

			// 黒い画面の無効化
			_blackScreenRoot.SetActive(false);


			// 通常ログボのスタート
			_normal.Execute();
			// Leaves the loop when the normal part reports its end or the skip button is pressed,
			// whichever comes first.
			while(_normal.IsEnd() == false && _isSkipped == false)
			{
				yield return null;
			}
			
			// スキップ禁止
			_common.InactivateSkipBtn();

			// スキップされた場合
			if(_isSkipped == true) {
				// End forces the normal part to finish. Resetting the flag keeps the special phase
				// from seeing this skip.
				_normal.End();
				_isSkipped = false;
			} else {
				// 全体読み取り許可
				_common.ActivateTouchObject();

				// 背景の読み取り許可(通常)
				_normal.ActivateBgCollider();
				
				// 画面をタッチするまで待つ
				while(_isTouched == false) {
					yield return null;
				}
				// Resetting here keeps this touch from ending the wait in the special phase.
				_isTouched = false;
				
				// 全体読み取り禁止
				_common.InactivateTouchObject();

				// 背景の読み取り禁止(通常)
				_normal.InactivateBgCollider();
			}


			// コンテニュアスログボのスタート
			if (_isExistContinuous == true) {
				// The skip button was deactivated above and is not reactivated here, so the
				// continuous phase cannot be skipped; it runs until IsEnd reports true.
				_continuous.Execute();
				while (_continuous.IsEnd() == false) {
					yield return null;
				}
			}


			// スペシャルログボのスタート
			if(_isExistSpecial == true) {
				bool isFading = true;

				// 画面フェードアウト
				uiMgr.CreatFadeClose(() =>
				{
					// The fade close completes through a callback, so a local flag turns it into a
					// coroutine wait.
					isFading = false;
				});
				while(isFading == true) {
					yield return null;
				}

				// フェードイン前の待ち時間
				yield return new WaitForSeconds(WAIT_TIME_BEFORE_FADEIN);

				// エフェクトの停止
				StopAllEffect();


				// 画面フェードイン
				
				// 通常ログボは非表示
				_normal.gameObject.SetActive(false);

				// スペシャルログボの表示
				_special.gameObject.SetActive(true);

				// タイトルの表示
				_common.SetTitleLabel(Data.Load.data._specialLoginBonusData.Title);

				// スキップ許可
				_common.ActivateSkipBtn();

				// The switch from the normal to the special part happens while the screen is
				// closed, and only then does the fade open begin.
				isFading = true;
				uiMgr.CreatFadeOpen(() =>
				{
					isFading = false;
				});
				while(isFading == true) {
					yield return null;
				}


				// スペシャルログボのスタート
				_special.Execute();
				// Same exit rule as the normal phase: the part ends or the skip button is pressed.
				while(_special.IsEnd() == false && _isSkipped == false) {
					yield return null;
				}

				// スキップ禁止
				_common.InactivateSkipBtn();

				// スキップされた場合
				if(_isSkipped == true)
				{
					_special.End();
					_isSkipped = false;
				} else {
					// 全体読み取り許可
					_common.ActivateTouchObject();

					// 背景の読み取り許可
					_special.ActivateBgCollider();
				
					// 画面をタッチするまで待つ
					while(_isTouched == false) {
						yield return null;
					}
					_isTouched = false;

					// 全体読み取り禁止
					_common.InactivateTouchObject();

					// 背景の読み取り禁止
					_special.InactivateBgCollider();
				}
			}


			// 終了処理

			// シーン表示開始
			uiMgr.ChangeViewScene(UIManager.ViewScene.MyPage, null);
		}


		// タッチされた
		private void Touched()
		{
			// The background colliders call this only while they are activated, which is during
			// the touch waits.
			_isTouched = true;
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_FEED_TEXT);
		}

		// スキップボタンが押された
		private void Skipped()
		{
			_isSkipped = true;
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
		}

		
		// ===============================================================================
		// protected:

		// 報酬のテクスチャを取得する
		public Texture GetRewardTexture(string thumbnailName)
		{
			// Indexing a Dictionary throws for a name that was not loaded in Initialize.
			return _rewardTexDic[thumbnailName];
		}

		// エフェクトの取得
		public GameObject GetEffect(EffectType type)
		{
			// Valid only after Initialize has created the effects, and only until Final clears
			// them.
			return _effectDic[type];
		}

		// 全エフェクトストップ
		private void StopAllEffect()
		{
			// Effects are deactivated, not destroyed, so entries stay in the dictionary until
			// Final.
			foreach(var effect in _effectDic.Values) {
				effect.SetActive(false);
			}
		}
		
		// 報酬のダイアログを作成する
		public DialogBase CreateRewardDialog(string title, Reward reward, System.Action callbackOnClose)
		{
			var dialog = UIManager.GetInstance().CreateDialogClose(false);

			dialog.SetSize(DialogBase.Size.M);

			dialog.SetTitleLabel(title);
			dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);

			// The caller's callback runs when the dialog closes.
			dialog.OnClose = callbackOnClose;

			// 生成とアタッチ
			var rewardGO = NGUITools.AddChild(dialog.gameObject, _parts_rewardDialog.gameObject);
			// The reward component comes from a new copy of _parts_rewardDialog attached under the
			// dialog.
			var rewardDialog = rewardGO.GetComponent<RewardBase>();

			rewardDialog.AddReward(reward);
			// Called after AddReward to finish building the reward display.
			rewardDialog.EndCreate();

			return dialog;
		}
	}
}
