/*
 * Runs a two-pick draft screen. Init wires the buttons, fills the deck summary from the subclass's
 * deck and loads the class art, then after 0.5 s CardSet loads four candidate cards. The
 * candidates form two pairs, which are placed left and right and animated in by RunCardIn. A
 * select click adds the chosen pair's two ids to _selectedCardList, updates the counters, plays
 * RunCardOut and after 0.5 s passes that pair's id to ConnectTask. Subclasses supply the class,
 * skin, deck, candidate data and end action. Once the deck holds 30 cards, CardSet runs
 * RunSceneNext instead, which fades out and calls CardSelectEndAction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Wizard;
using Wizard.Scripts.Network.Data.TableData.Arena.TwoPick;
using Wizard.Scripts.Network.Data.TaskData.Arena.TwoPick;
using Cute;
using Wizard.Utils;

public abstract class TwoPickCardSelectBase : MonoBehaviour
{
	public enum MoveType { LEFT, RIGHT, UP, DOWN }

	/// <summary>
	/// Four cards per round, two pairs of two: indexes 0 and 1 form the left pair, 2 and 3 the
	/// right pair.
	/// </summary>
	private const int maxDrawCard = 4;

	// デッキ情報のインデックス
	private const int DECK_INFO_ICON         = 0;
	/// <summary>
	/// Indexes into DeckInfoObjs.labels; DECK_INFO_ICON indexes the sprites array instead, so both
	/// being 0 does not clash.
	/// </summary>
	private const int DECK_INFO_CLASS_NAME   = 0;
	private const int DECK_INFO_CARD_NUM     = 1;
	private const int DECK_INFO_CARD_MAX     = 2;
	private const int DECK_INFO_FOLLOWER_NUM = 3;
	private const int DECK_INFO_SPELL_NUM    = 4;
	private const int DECK_INFO_AMULET_NUM   = 5;

	/// <summary>
	/// Local y the deck info panel slides to on the first CardSet only.
	/// </summary>
	private const float DECK_INFO_TWEEN_Y = -151f;

	// インゲーム保存スクリプトオブジェクト参照
	public UICardList UiCardList	{ get; set; } // 現在のカードリスト
	public CardDetailUI UiCardDetail{ get; set; } // カード詳細

	protected TwoPickCardSelectView _viewData = null;

	/// <summary>
	/// Set in OnDestroy so the class-art load callback started in Init leaves the view alone once
	/// this object is gone.
	/// </summary>
	private bool _bOnDestory = false;

	/// <summary>
	/// Deck size at the last SetUiCardList rebuild; starting at 0 means a non-empty deck is listed
	/// on the first call.
	/// </summary>
	private int _lastTimeCardNum;
	/// <summary>
	/// Running tallies shown in the deck info; DeckInfoCardNumUpdate adds one per card and nothing
	/// in this class resets them.
	/// </summary>
	private int _followerNum;
	private int _amuletNum;
	private int _spellNum;

	/// <summary>
	/// Layer passed to CardLoadSelect for the candidate card objects.
	/// </summary>
	private int scene_layer = 24;

	/// <summary>
	/// LeftObjs holds candidates 0 and 1, RightObjs holds 2 and 3; CardSet refills both each round.
	/// </summary>
	private IList<GameObject> LeftObjs  = new List<GameObject>();
	private IList<GameObject> RightObjs = new List<GameObject>();

	/// <summary>
	/// Card objects from the latest load; CardSet destroys the previous round's objects before
	/// loading the next.
	/// </summary>
	private List<UIBase_CardManager.CardObjData> cardObjList      = new List<UIBase_CardManager.CardObjData>();
	private List<UIBase_CardManager.CardObjData> cardObjListSpell = new List<UIBase_CardManager.CardObjData>();

	/// <summary>
	/// Asset paths this screen loaded (class art and card assets); RemoveData releases them as one
	/// group.
	/// </summary>
	private List<string> _loadAssetList   = new List<string>();
	/// <summary>
	/// Deck card ids, seeded from GetDeckInfo and growing by two per pick; at 30 or more CardSet
	/// ends the screen.
	/// </summary>
	private List<int>    _selectedCardList = new List<int>();

	public int SelectedClassId { get; set; }

	#region TaskData用抽象メソッド
	/// <summary>
	/// Subclass hooks: sources for class, skin, deck and candidates, plus the end action and the
	/// pick submission.
	/// </summary>
	protected abstract CardBasePrm.ClanType GetSelectedClassId();
	protected abstract int GetSelectedSkinId( );
	protected abstract Deck GetDeckInfo( );
	protected abstract CandidateCardInfo GetCardInfo( );
	protected abstract void CardSelectEndAction( );
	protected abstract void ConnectTask( int selectedCardId );
	#endregion // TaskData用抽象メソッド

	/// <summary>
	/// Needs a TwoPickCardSelectView on this object and UiCardList assigned beforehand, since both
	/// are used right away.
	/// </summary>
	public void Init()
	{
		_viewData = transform.GetComponent<TwoPickCardSelectView>();
		_viewData.DeckBtnObj.labels[ 0 ].text = SystemText.Get( "Arena_0009" );
		_viewData.SelectBtnObjs[ 0 ].labels[ 0 ].text = SystemText.Get( "Arena_0029" );
		_viewData.SelectBtnObjs[ 1 ].labels[ 0 ].text = SystemText.Get( "Arena_0029" );

		// カードセットのボタンイベントを入れる
		for( int i = 0 ; i < 2 ; i++ )
		{
			_viewData.SelectBtnObjs[ i ].buttons [ 0 ].onClick.Clear();
			// Both select buttons share one handler; OnClickSelectBtn tells them apart by
			// UIButton.current.name.
			_viewData.SelectBtnObjs[ i ].buttons [ 0 ].onClick.Add(new EventDelegate(delegate() {
				OnClickSelectBtn();
			}));
		
		}
		// デッキボタンのイベントを入れる
		_viewData.DeckBtnObj.buttons[0].onClick.Clear();
		_viewData.DeckBtnObj.buttons[0].onClick.Add(new EventDelegate(delegate(){
			DeckViewOpen();
		}));


		// デッキの情報を作る
		UiCardList.SetClassName(GameMgr.GetIns().GetDataMgrIns().GetClanNameByKey((int)GetSelectedClassId()));
		var selectedClassId = GetSelectedClassId();
		// クラスアイコン
		_viewData.DeckInfoObjs.sprites[ DECK_INFO_ICON ].spriteName = ClassCharaPrm.GetIconSpriteName( selectedClassId );

		// クラス名	
		_viewData.DeckInfoObjs.labels[ DECK_INFO_CLASS_NAME ].text = ClassCharaPrm.GetNameText( selectedClassId );
		ClassCharaPrm.SetClassLabelSetting( _viewData.DeckInfoObjs.labels[ DECK_INFO_CLASS_NAME ], selectedClassId );

		// カードが一枚もないとき (初回なので)
		if ( GetDeckInfo().cardIds.Length == 0 )
		{
			// Empty deck: every counter shows zero against a maximum of 30; otherwise the replay
			// loop below fills the labels.
			_viewData.DeckInfoObjs.labels[ DECK_INFO_CARD_NUM ].text = "0";
			_viewData.DeckInfoObjs.labels[ DECK_INFO_CARD_MAX ].text = "/" + 30;

			_viewData.DeckInfoObjs.labels[ DECK_INFO_FOLLOWER_NUM ].text = "0";
			_viewData.DeckInfoObjs.labels[ DECK_INFO_SPELL_NUM ].text = "0";
			_viewData.DeckInfoObjs.labels[ DECK_INFO_AMULET_NUM ].text = "0";
		}

		_viewData.TitlePanel.alpha = 0;
		// Kept transparent until the first CardSet fades it in.
		_viewData.DeckInfoObjs.GetComponent<UIPanel>().alpha = 0;

		LeftObjs = new List<GameObject>();
		RightObjs = new List<GameObject>();

		// 登録済みのカード群
		var deck = GetDeckInfo();

		_selectedCardList = new List<int>();

		if ( deck.cardIds.Length != 0 )
		{
			_selectedCardList.AddRange( deck.cardIds );
		}

		// Replays each saved card so the type tallies and cost curve include the existing deck;
		// with 4 cards the count label reads "4" and the tallies rise four times.
		for( int i = 0 ; i < _selectedCardList.Count ; i++ )
		{
			DeckInfoCardNumUpdate( _selectedCardList.Count, 30, _selectedCardList[ i ] );
		}

		if ( _selectedCardList.Count == 0 )
		{
			// The deck button stays disabled until at least one card exists.
			_viewData.DeckBtnObj.buttons[ 0 ].isEnabled = false;
			_viewData.DeckBtnObj.labels[ 0 ].color      = LabelDefine.TEXT_COLOR_BUTTON_DISABLE;
		}
		else
		{
			_viewData.DeckBtnObj.buttons[ 0 ].isEnabled = true;
			_viewData.DeckBtnObj.labels [ 0 ].color     = LabelDefine.TEXT_COLOR_BUTTON_ENABLE;
		}
		// 候補カードを取ってくる
		StartCoroutine(cardChoosePost_NonTask());

		// Buttons and card containers stay hidden until CardSet and RunCardIn show them, after the
		// 0.5 s wait started above.
		_viewData.SelectBtnObjs[ 0 ].gameObject.SetActive( false );
		_viewData.SelectBtnObjs[ 1 ].gameObject.SetActive( false );
		_viewData.CardContainer[ 0 ].SetActive( false );
		_viewData.CardContainer[ 1 ].SetActive( false );

		// The base is hidden at once and fades back in only when the class art has loaded.
		TweenAlpha.Begin( _viewData.BaseObj, 0f, 0f );
		// The skin id is padded to two digits, e.g. 3 becomes "03", to build the character art
		// path.
		_loadAssetList.Add( Cute.Toolbox.ResourcesManager.GetAssetTypePath( GetSelectedSkinId().ToString( "00" ), Cute.ResourcesManager.AssetLoadPathType.ClassCharaBase, false ) );
		UIManager.GetInstance().createInSceneCenterLoading( false, false, true ); // ビンゲーに移行する前にカードシーン側で無くす
		// Runs on UIManager so the load is not stopped together with this object; the _bOnDestory
		// check then keeps the callback off a destroyed view.
		UIManager.GetInstance().StartCoroutine( Cute.Toolbox.ResourcesManager.LoadAssetGroupAsync( _loadAssetList, delegate()
		{
			UIManager.GetInstance().closeInSceneCenterLoading( true );

			if ( !_bOnDestory )
			{
				var texture        = Cute.Toolbox.ResourcesManager.LoadObject( Cute.Toolbox.ResourcesManager.GetAssetTypePath( GetSelectedSkinId().ToString( "00" ), Cute.ResourcesManager.AssetLoadPathType.ClassCharaBase, true ), true, false ) as Texture;
				var nguiTex        = _viewData.ClassObj.textures[0];
				    nguiTex.mainTexture = texture;
				    nguiTex.material    = null;

				TweenAlpha.Begin( _viewData.BaseObj, 0f, 1f );
			}
		}, true ) );


		// テーブル側をだんだん不透明にしていく
		_viewData.TitlePanel.alpha = 0;
		// Fades the title panel's parent in over 0.5 s.
		TweenAlpha.Begin( _viewData.TitlePanel.transform.parent.gameObject, 0.5f, 1f );
	}
	
	/// <summary>
	/// Stops the screen's arena effects and closes the loading overlay in case this object dies
	/// mid-load.
	/// </summary>
	void OnDestroy()
	{
		// 演出終了 
		GameMgr.GetIns().GetEffectMgrIns().Stop( EffectMgr.EffectType.CMN_ARENA_ARCANE_1 );
		GameMgr.GetIns().GetEffectMgrIns().Stop( EffectMgr.EffectType.CMN_ARENA_ARCANE_2 );
		for( int i = 0; i < 2; i++ )
		{
			GameMgr.GetIns().GetEffectMgrIns().Stop( EffectMgr.EffectType.CMN_ARENA_CARD_1 );
			GameMgr.GetIns().GetEffectMgrIns().Stop( EffectMgr.EffectType.CMN_ARENA_CARD_2 );
		}
		
		_bOnDestory = true;
		UIManager.GetInstance().closeInSceneCenterLoading( true );
	}

	// メモリ破棄が必要なオブジェクトの破棄
	public void RemoveData()
	{
		// Destroys this round's card objects, clears the lists and releases every asset recorded
		// in _loadAssetList.
		for( int i = 0; i < LeftObjs.Count; i++ )
		{
			Destroy( LeftObjs[ i ] );
		}
		LeftObjs.Clear();
		
		for( int i = 0; i < RightObjs.Count; i++ )
		{
			Destroy( RightObjs[ i ] );
		}
		RightObjs.Clear();

		cardObjList.Clear();
		cardObjListSpell.Clear();

		Cute.Toolbox.ResourcesManager.RemoveAssetGroup( _loadAssetList );
		_loadAssetList.Clear();
	}

	// カードセット
	IEnumerator cardChoosePost( int selectedId )
	{
		// The overlay covers the 0.5 s wait while RunCardOut, started alongside, plays the pick
		// animation.
		UIManager.GetInstance().createInSceneCenterLoading( false, false, true );

		yield return new WaitForSeconds( 0.5f );

		ConnectTask( selectedId );

	}

	// 終了後処理　候補カードセット
	IEnumerator cardChoosePost_NonTask()
	{
		// Short delay before the first candidate set is built.
		yield return new WaitForSeconds( 0.5f );
		returnPost();
	}

	// 候補カードセット
	private void returnPost()
	{
		// Closes the overlay opened by Init or cardChoosePost before the next cards load.
		UIManager.GetInstance().closeInSceneCenterLoading( true );

		StartCoroutine( CardSet() );
	}

	// 候補カード選択に使用するカードをセットする
	private bool isCardSetFirst = true;
	IEnumerator CardSet()
	{
		// 移動しながら届いたイベント
		try
		{
			// Stops all running iTweens, including the previous round's floating loops; any
			// exception is ignored.
			iTween.Stop();
		}
		catch
		{
		}

		// カード枚数は30枚から変化しなくなっているので、ここで終わり
		if( _selectedCardList.Count >= 30 ) 
		{
			// With 30 or more cards no candidates are loaded; the screen moves on instead.
			StartCoroutine( RunSceneNext() );
			yield break;
		}

		// Only drops references here; the old objects themselves are destroyed through cardObjList
		// below.
		LeftObjs.Clear();
		RightObjs.Clear();

		_viewData.CardContainer[ 0 ].SetActive( true );
		_viewData.CardContainer[ 1 ].SetActive( true );

		// カード情報を出現させます
		if( isCardSetFirst )
		{
			// The deck info slide-in and fade happen on the first round only.
			isCardSetFirst = false;

			// デッキ情報(左上)をトントンと出現させる
			iTween.MoveTo( _viewData.DeckInfoObjs.gameObject, iTween.Hash( "y", DECK_INFO_TWEEN_Y, 
			                                                              "time" , 0.25f ,
			                                                              "islocal", true,
			                                                              "easetype", iTween.EaseType.easeOutQuad ) );
			TweenAlpha.Begin( _viewData.DeckInfoObjs.gameObject, 0.25f, 1 );
		}

		// 前回作った予備オブジェクトを削除
		for( int i = 0; i < cardObjList.Count; i++ )
		{
			Destroy( cardObjList[ i ].CardObj );
		}
		cardObjList.Clear();
		
		for( int i = 0; i < cardObjListSpell.Count; i++ )
		{
			Destroy( cardObjListSpell[ i ].CardObj );
		}
		cardObjListSpell.Clear();

		// 取ってくるIDはここで固定する　//
		var downloadList = new int[ maxDrawCard ]
		{
			GetCardInfo().candidateCards[ 0 ].cardId1,
			GetCardInfo().candidateCards[ 0 ].cardId2,
			GetCardInfo().candidateCards[ 1 ].cardId1,
			GetCardInfo().candidateCards[ 1 ].cardId2
		};
		
		// Ids are fixed in the order pair 0 card 1, pair 0 card 2, pair 1 card 1, pair 1 card 2;
		// that order decides left or right placement and the id each CharIdx receives.
		UIManager.GetInstance().CardLoadSelect( gameObject, downloadList, scene_layer );
		
		// Polls once per frame until the card manager has built the objects and all assets are
		// ready.
		while( !UIManager.GetInstance().getUIBase_CardManager().getCreateEndFlag() ||
		     !UIManager.GetInstance().getUIBase_CardManager().isAssetAllReady ) 
		{
			yield return null;
		}

		// 全てのオブジェクトを自身の子に入れる
		cardObjList = UIManager.GetInstance().getSelectCardListObjs();

		// 読み込んだカードのアセットを破棄対象に入れる
		_loadAssetList.AddRange( Cute.Toolbox.ResourcesManager.CardListAssetPathList );
		// Moving the paths into _loadAssetList lets RemoveData release them; clearing the shared
		// list keeps them from being collected twice.
		Cute.Toolbox.ResourcesManager.CardListAssetPathList.Clear();
		
		// 対象となるスクリプトコンポーネント及びプロパティへの参照の取得
		//-----------------------------------------------------------------
		for( int i = 0 ; i < maxDrawCard ; i++ )
		{
			// Relies on cardObjList holding at least four objects in downloadList order.
			GameObject obj = cardObjList[ i ].CardObj;

			// 中央選択用のカードは表示用親から一度離す
			obj.transform.parent = this.transform;
			obj.GetComponent<CharIdx>().SetCardId(downloadList[i]);

			switch( i )
			{
				// 左側のカードの時
				case 0:
				case 1:
					obj.transform.parent = _viewData.CardContainer[ 0 ].transform;
					LeftObjs.Add( obj );
					break;
				// 右側のカードの時
				case 2:
				case 3:
					obj.transform.parent = _viewData.CardContainer[ 1 ].transform;
					RightObjs.Add( obj );
					break;
			}
			
			// Start pose is 100 units up, turned 90 degrees about y and scaled to 50; RunCardIn
			// animates from here.
			obj.transform.localPosition = Vector3.up * 100;
			obj.transform.localRotation = Quaternion.Euler( Vector3.up * 90 );
			obj.transform.localScale    = new Vector3( 50,50,50 );

			// カードに対してボタンのスクリプトを当てる
			UIButton cardButton         = obj.transform.FindChild( "CardBase" ).gameObject.AddComponent< UIButton >();
			     // Tapping a card's CardBase child opens its detail view.
			     cardButton.onClick.Add( CreateCardDetailEvent( obj ) );

			// 最初は非表示
			obj.SetActive( false );
		}

		StartCoroutine( RunCardIn() );
	}

	// カード詳細呼び出しイベント
	private EventDelegate CreateCardDetailEvent( GameObject cardObject )
	{
		return new EventDelegate(delegate()
		{
			UiCardDetail.OnPushCardDetailOn( cardObject );
		});
	}

	// カードを出す演出
	IEnumerator RunCardIn()
	{
		// Target local positions and tilts by index; 0 and 1 sit in the left container, 2 and 3 in
		// the right.
		Vector3[] posList = { new Vector3( -100, 200,0 ),
		                      new Vector3( 110,160,100),
		                      new Vector3( 110,200,0 ),
		                      new Vector3( -100, 160,100)};

		Vector3[] rotList = { new Vector3( 0,0,5),
		                      new Vector3( 0,0,-5 ),
		                      new Vector3( 0,0,-5 ),
		                      new Vector3( 0,0,5 ) };

		// カードの出現音
		GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_DL_CARD_APPEAR );

		// カードのなめらかな演出
		GameMgr.GetIns().GetEffectMgrIns().Start( EffectMgr.EffectType.CMN_ARENA_ARCANE_1, _viewData.CardContainer[ 0 ].transform.position );
		GameMgr.GetIns().GetEffectMgrIns().Start( EffectMgr.EffectType.CMN_ARENA_ARCANE_2, _viewData.CardContainer[ 1 ].transform.position );

		for( int i = 0 ; i < maxDrawCard; i++ )
		{
			GameObject cardObj;
			if( i < 2 )
			{
				cardObj = LeftObjs[ i ];
				GameMgr.GetIns().GetEffectMgrIns().StartBuff( EffectMgr.EffectType.CMN_ARENA_CARD_1, cardObj );
			}
			else 
			{
				// i % 2 maps indexes 2 and 3 onto RightObjs 0 and 1.
				cardObj = RightObjs[ i % 2 ];
				GameMgr.GetIns().GetEffectMgrIns().StartBuff( EffectMgr.EffectType.CMN_ARENA_CARD_2, cardObj );
			}
			cardObj.SetActive( true );
			
			// 座標補間を持たせて移動
			iTween.MoveTo(cardObj, iTween.Hash(
				"position", posList[ i ], 
				"time", 0.5f, 
				"islocal", true, 
				"easetype", iTween.EaseType.easeOutExpo));
			
			// 回転補間を持たせて移動
			iTween.RotateTo(cardObj, iTween.Hash("rotation", rotList[ i ], "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
			
			// Endless float: a random rise of 0.03 to 0.06 ping-ponged over a random 2 to 4 s.
			iTween.MoveAdd(cardObj, iTween.Hash(
				"y", Random.value * 0.03f + 0.03f, 
				"time", Random.value * 2.0f + 2.0f, 
				"looptype", iTween.LoopType.pingPong, 
				"easetype", iTween.EaseType.easeInOutQuad
				) );

			// Adds a slow wobble from the resting tilt to small random angles; Random.value 0.5 on
			// every axis gives a target of (0, 0, 0).
			var addTween       = cardObj.AddComponent< TweenRotation >();
			    addTween.from  = rotList[ i ];
			    
			float toX = Random.value * 0.04f + -0.02f;							// カードのブレ幅　X
			float toY = Random.value * 0.08f + -0.04f;							// カードのブレ幅　Y
			float toZ = Random.value * 0.02f + -0.01f;							// カードのブレ幅　Z
				   
			addTween.to       = new Vector3( toX, toY, toZ );

			addTween.style    = UITweener.Style.PingPong;
			addTween.method   = UITweener.Method.EaseInOut;
			addTween.duration = Random.value * 2.0f + 2.0f;

			// Waits 0.1 s after indexes 0 and 2, so card 0 appears first, cards 1 and 2 together
			// 0.1 s later, then card 3.
			if( i % 2 == 0 )
			{
				yield return new WaitForSeconds( 0.1f );
			}
		}

		// 選ぶボタンの表示
		_viewData.SelectBtnObjs[ 0 ].gameObject.SetActive( true );
		_viewData.SelectBtnObjs[ 1 ].gameObject.SetActive( true );

		yield return new WaitForSeconds( 0f );
	}

	// カードが選択されたときにテーブルを消す
	IEnumerator RunCardOut( bool isLeft )
	{
		// Stops the table effects and each card's buff effect before any card is hidden.
		GameMgr.GetIns().GetEffectMgrIns().Stop( EffectMgr.EffectType.CMN_ARENA_ARCANE_1 );
		GameMgr.GetIns().GetEffectMgrIns().Stop( EffectMgr.EffectType.CMN_ARENA_ARCANE_2 );

		// 左右で実行

		for( int i = 0 ; i < 2 ; i++ )
		{
			var leftCardObj  = LeftObjs[ i ];
			var rightCardObj = RightObjs[ i ];

			GameMgr.GetIns().GetEffectMgrIns().StopBuff( EffectMgr.EffectType.CMN_ARENA_CARD_1, leftCardObj );
			GameMgr.GetIns().GetEffectMgrIns().StopBuff( EffectMgr.EffectType.CMN_ARENA_CARD_2, rightCardObj );
		}


		// カードテーブルを消す処理
		// 左右どちらかTableを消すとき
		for( int i = 0 ; i < 2 ; i++ )
		{
			if ( i != 0 )
			{
				// 開始遅延
				yield return new WaitForSeconds( 0.1f);
			}
			if ( isLeft )
			{
				_viewData.CardTweenTarget[ i ].transform.parent = LeftObjs[ i ].transform.parent;
				_viewData.CardTweenTarget[ i ].transform.localPosition = LeftObjs[ i ].transform.localPosition;
				_viewData.CardTweenTarget[ i ].transform.rotation      = LeftObjs[ i ].transform.rotation;
				// エフェクトをここで前の場所に登録

				GameMgr.GetIns().GetEffectMgrIns().Start( EffectMgr.EffectType.CMN_ARENA_DECIDE_1,
				                                         _viewData.CardTweenTarget[ i ].transform.localPosition,
				                                         _viewData.CardTweenTarget[ i ] );
				GameMgr.GetIns().GetEffectMgrIns().Start( EffectMgr.EffectType.CMN_ARENA_DECIDE_3, LeftObjs[ i ].transform.position );
				GameMgr.GetIns().GetEffectMgrIns().Start( EffectMgr.EffectType.CMN_ARENA_DECIDE_2, RightObjs[ i ].transform.position );

			}else{
				_viewData.CardTweenTarget[ i ].transform.parent = RightObjs[ i ].transform.parent;
				_viewData.CardTweenTarget[ i ].transform.localPosition = RightObjs[ i ].transform.localPosition;
				_viewData.CardTweenTarget[ i ].transform.rotation      = RightObjs[ i ].transform.rotation;

				GameMgr.GetIns().GetEffectMgrIns().Start( EffectMgr.EffectType.CMN_ARENA_DECIDE_2, LeftObjs[ i ].transform.position );
				GameMgr.GetIns().GetEffectMgrIns().Start( EffectMgr.EffectType.CMN_ARENA_DECIDE_1,
				                                         _viewData.CardTweenTarget[ i ].transform.localPosition,
				                                         _viewData.CardTweenTarget[ i ] );
				GameMgr.GetIns().GetEffectMgrIns().Start( EffectMgr.EffectType.CMN_ARENA_DECIDE_3, RightObjs[ i ].transform.position );
			}
			
			LeftObjs[ i ].SetActive( false );
			RightObjs[ i ].SetActive( false );
		}

		GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_2PICK_SELECT );

		// 移動しながら届いたイベント
		try
		{
			// Clears the float loops so they do not run on the hidden cards.
			iTween.Stop();
		}
		catch
		{
		}
		
		// まとめてイージングをかける仕組みを使う
		Vector3 Point  = new Vector3( 100, 100, 0 );
		// Bezier control offset and end point for a left pick; a right pick mirrors x, e.g. Target
		// (340, 140) becomes (-340, 140).
		Vector3 Target = new Vector3( 340, 140, 0 );
		if( !isLeft )
		{
			Point.x  *= -1.0f;
			Target.x *= -1.0f;
		}


		for( int i = 0 ; i < 2 ; i++ )
		{
			var path = MotionUtils.GetBezierQuad( _viewData.CardTweenTarget[ i ].transform.localPosition, _viewData.CardTweenTarget[ i ].transform.localPosition + Point, Target, 10 );
			
			iTween.MoveTo( _viewData.CardTweenTarget[ i ], iTween.Hash( "path", path, 
			                                                               "time", 0.25f ,
			                                                          "islocal", true,
			                                                    "movetopath", false,
			                                                    "easetype", iTween.EaseType.linear ) );
			
			iTween.RotateTo( _viewData.CardTweenTarget[ i ], iTween.Hash( "z", -180f, 
			                                                                 "time", 0.25f, 
			                                                            "islocal", true,
			                                                            "easetype", iTween.EaseType.linear ) );
			
		}

		GameMgr.GetIns().GetEffectMgrIns().Start( EffectMgr.EffectType.CMN_ARENA_DECK_1, _viewData.DeckInfoObjs.transform.position );

	}

	/// <summary>
	/// Rebuilds the card list, fades this object out over 0.5 s, deactivates it and only then calls
	/// CardSelectEndAction.
	/// </summary>
	IEnumerator RunSceneNext()
	{
		// カードリストを更新する
		SetUiCardList();
		
		// フェード
		TweenAlpha.Begin( gameObject, 0.5f, 0 );
		yield return new WaitForSeconds( 0.5f );
		
		// その後消してから置き換える
		gameObject.SetActive( false );
		CardSelectEndAction();
	}

	// デッキ情報を更新
	public void DeckInfoCardNumUpdate(int deckNow, int deckMax, int inCardId)
	{
		// Count labels take the values passed in; the type tallies below come from the card
		// itself.
		_viewData.DeckInfoObjs.labels[ DECK_INFO_CARD_NUM ].text = deckNow.ToString();
		_viewData.DeckInfoObjs.labels[ DECK_INFO_CARD_MAX ].text = "/" + deckMax.ToString();

		// NORMAL counts as a follower, FIELD or CHANT_FIELD as an amulet, and any other type as a
		// spell.
		PlayerPrm addCardInfo = GameMgr.GetIns().GetDataMgrIns().GetAllPrm(inCardId);
		// キャラタイプ判定
		if(addCardInfo.GetCharaType() == CardBasePrm.CharaType.NORMAL)
		{
			_followerNum++;

		}else if(addCardInfo.GetCharaType() == CardBasePrm.CharaType.FIELD || addCardInfo.GetCharaType() == CardBasePrm.CharaType.CHANT_FIELD)
		{
			_amuletNum++;

		}else{
			_spellNum++;
		}
		
		_viewData.DeckInfoObjs.labels[ DECK_INFO_FOLLOWER_NUM ].text = _followerNum.ToString();
		_viewData.DeckInfoObjs.labels[ DECK_INFO_SPELL_NUM    ].text = _spellNum.ToString();
		_viewData.DeckInfoObjs.labels[ DECK_INFO_AMULET_NUM   ].text = _amuletNum.ToString();

		// Each counted card is also added to the cost curve display.
		_viewData.CostCurveClass.Add(inCardId, false);
	}

	void OnClickSelectBtn()
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
		
		// 左右どっちのカード情報を取ってくるか
		int returnCardId1 = 0, returnCardId2 = 0;

		// The button's object name selects the pair, so the names must match these cases exactly.
		switch( UIButton.current.name )
		{
			// 左
		case "SelectBtn0":
			returnCardId1 = GetCardInfo().candidateCards[ 0 ].cardId1;
			returnCardId2 = GetCardInfo().candidateCards[ 0 ].cardId2;

			StartCoroutine( RunCardOut( true ) );
			StartCoroutine( cardChoosePost( GetCardInfo().candidateCards[ 0 ].id ) );
			break;
			// 右
		case "SelectBtn1":
			returnCardId1 = GetCardInfo().candidateCards[ 1 ].cardId1;
			returnCardId2 = GetCardInfo().candidateCards[ 1 ].cardId2;

			StartCoroutine( RunCardOut( false ) );
			StartCoroutine( cardChoosePost( GetCardInfo().candidateCards[ 1 ].id ) );
			break;
		}

		// Both ids are appended before the counter updates, so both calls show the new total, e.g.
		// 10 becomes 12.
		_selectedCardList.Add( returnCardId1 );
		_selectedCardList.Add( returnCardId2 );

		DeckInfoCardNumUpdate(_selectedCardList.Count, 30, returnCardId1);
		DeckInfoCardNumUpdate(_selectedCardList.Count, 30, returnCardId2);

		// カードを決定したのでボタンを出なくさせます
		_viewData.SelectBtnObjs[ 0 ].gameObject.SetActive( false );
		// Hidden so a second pick cannot be made until the next RunCardIn.
		_viewData.SelectBtnObjs[ 1 ].gameObject.SetActive( false );

		// デッキボタンを有効化
		_viewData.DeckBtnObj.buttons[ 0 ].isEnabled = true;
		_viewData.DeckBtnObj.labels [ 0 ].color     = LabelDefine.TEXT_COLOR_BUTTON_ENABLE;
	}

	// デッキを押した際の処理
	protected void DeckViewOpen()
	{
		// Shows the card list, refreshes its contents and scrolls it back to the start.
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

		UiCardList.SetActive(true);

		SetUiCardList();

		UiCardList.ResetScroll();
	}
	
	// カードリストを設定する
	protected void SetUiCardList()
	{
		// 前回の枚数と違うならば再度リストを取ってくる
		if(_lastTimeCardNum != _selectedCardList.Count)
		{
			// 初回時以外リストを削除 ＊初回時はすでに削除してある
			if( _selectedCardList.Count != 0 )
			{
				// リストを削除する
				UiCardList.RemoveData();
			}
			// The sorted list replaces _selectedCardList, so later picks append to the sorted
			// order.
			_selectedCardList = UIManager.GetInstance().getUIBase_CardManager().SortIDList(_selectedCardList);

			// 新規登録したカードをリストに入れる
			for(int i=0; i < _selectedCardList.Count; i++)
			{
				UiCardList.addScrollItem( _selectedCardList[i] );
			}

			// Records the listed size so the next call rebuilds only after the deck has grown.
			_lastTimeCardNum = _selectedCardList.Count;
		}
	}
}
