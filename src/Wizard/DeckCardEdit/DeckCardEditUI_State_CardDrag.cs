/*
 * Runs the deck editor while a card is being dragged, as a Mecanim state that returns to the
 * deck-edit state. CreateDragCard must run first, since onMove reads m_grabCardData. It stores the
 * picked card, makes a grab clone that follows the pointer and an insert clone, and places the
 * dark masks. When the button is released, onMove finds which drop area is under the pointer. It
 * then inserts or removes through m_scene, refreshes the deck-edit views and sets CloseStateName,
 * which picks the close animation. onFinishCloseAnim destroys the clones. DragEmulate and DropDown
 * reuse the same clones for scripted moves.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

namespace Wizard.DeckCardEdit
{
	public class DeckCardEditUI_State_CardDrag : MecanimStateBase
	{
		/// <summary>
		/// Given to CloseStateName after an OUT_TO_IN drop on the deck area, whether or not the
		/// insert succeeded.
		/// </summary>
		[SerializeField]
		private string				m_closeStateName_Insert;	//自身のステート名
		/// <summary>
		/// Given to CloseStateName after an IN_TO_OUT drop on the area outside the deck.
		/// </summary>
		[SerializeField]
		private string				m_closeStateName_Remove;	//自身のステート名
		[SerializeField]
		private DeckCardEditUI		m_scene;					//親となるシーンクラス
		[SerializeField]
		private DeckCardEditUI_State_DeckEdit m_stateDeckEdit;	//掴む前の状態

		[SerializeField]
		private UISprite			m_parentClone_Grab;			//掴まれたときの状態に移動する
		[SerializeField]
		private UISprite			m_parentClone_Insert;		//挿入する時のカードの動作状態

		[SerializeField]
		private UISprite			m_darkMask_Grab;			//掴まれたときの選択枠
		[SerializeField]
		private UISprite			m_darkMask_Insert;			//挿入するときの選択枠

		[SerializeField]
		private BoxCollider		m_areaInDeck;		//左側（デッキ内）
		[SerializeField]
		private BoxCollider		m_areaOutDeck;		//右側（デッキ外）

		[SerializeField]
		private GameObject		m_insertInfo;		//押されたカードはデッキ内に移動します。
		[SerializeField]
		private GameObject		m_removeInfo;		//押されたカードはデッキ外に移動します。

		/// <summary>
		/// Set by CreateDragCard. After an insert or removal it is replaced by the card at the new
		/// index, so the close animation follows that slot. DestroyDragCard clears it.
		/// </summary>
		private CardObject		m_grabCardData;			//掴んでいるカードの情報
		/// <summary>
		/// Holds the grab clone and the insert clone, which are always destroyed together.
		/// </summary>
		private GameObject[]	m_destroyList;			//破棄するもの。
		/// <summary>
		/// Only written when a raycast hits one of the two areas. Otherwise it keeps its earlier
		/// value, starting at IN_DECK, the enum's first member.
		/// </summary>
		private eAREA			m_cursorArea;				//どの当たり判定に属しているか

		private eMODE			m_editMode = eMODE.IN_TO_OUT;		//構築の状態
		public eMODE			EditMode { get{ return m_editMode; } set{ m_editMode = value; } }

		/// <summary>
		/// Set true only by a successful insert and false by a failed one. onNotify reads it to
		/// decide whether to reveal the inserted card.
		/// </summary>
		private bool m_isFlashWhenInsert = true;

		// 初期化
		private void Start()
		{
			if( m_scene == null )
			{
				print( "シーンがセットされていません" );
			}

			// Physics.RaycastAll does not hit inactive colliders. So the drop areas can only be
			// found between onOpen and onFinishCloseAnim.
			m_areaInDeck.gameObject.SetActive( false );
			m_areaOutDeck.gameObject.SetActive( false );
			m_darkMask_Insert.gameObject.SetActive( false );
			m_darkMask_Grab.gameObject.SetActive( false );
		}

		//ステートが次に移行してもよいか外部に問われた時
		public override bool onCloseRequest( MecanimStateBase next, bool isSkip )
		{
			//自分自身のステートもしくは、親に戻った時は、終了するように促す。
			return ( (next == m_stateDeckEdit)
					|| (next == this) );
		}

		//ステートが開始した時
		public override void onOpen()
		{
			base.onOpen();
			
			m_areaInDeck.gameObject.SetActive( true );
			m_areaOutDeck.gameObject.SetActive( true );
			
			// EditMode must be set before the state opens. It decides which hint is shown here and
			// how a release is handled in onMove.
			switch( m_editMode )
			{
				case eMODE.OUT_TO_IN:
					m_insertInfo.SetActive( true );
					m_removeInfo.SetActive( false );
					break;
				
				case eMODE.IN_TO_OUT:
					m_insertInfo.SetActive( false );
					m_removeInfo.SetActive( true );
					break;
			}
			
			//サウンドの再生
			GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_DRAG_CARD );
		}

		// ステートが終了しきった時
		public override void onClose()
		{
			base.onClose();
		}

		//終了アニメーションが終わった時
		public override void onFinishCloseAnim()
		{
			base.onFinishCloseAnim();
			m_areaInDeck.gameObject.SetActive( false );
			m_areaOutDeck.gameObject.SetActive( false );

			DestroyDragCard();
		}

		//この状態の時に毎フレーム呼ばれる・終了アニメ中毎フレーム呼ばれる
		public override void onMove()
		{
			base.onMove();

			// While the left button is held the drag continues. Releasing it ends the drag in the
			// else branch.
			if( Input.GetMouseButton( 0 ) == true )
			{
				// If the right button is also held, the grab clone snaps back onto the original
				// card instead of following the pointer.
				if( Input.GetMouseButton( 1 ) == true )
				{
					m_parentClone_Grab.transform.position = m_grabCardData.CardObj.transform.position;
				}
				else
				{
					Camera cachedCamera = UIManager.GetInstance().getCamera();
					// The pointer is taken to world space, then into the camera's local space.
					// That result is used as the grab parent's local position.
					Vector3 screenPosition = cachedCamera.ScreenToWorldPoint( Input.mousePosition );
					m_parentClone_Grab.transform.localPosition = cachedCamera.transform.InverseTransformPoint( screenPosition );
				}
			}
			else
			{
				//エリア判定
				Ray ray = UIManager.GetInstance().getCamera().ScreenPointToRay( Input.mousePosition );
				// RaycastAll gives hits in no set order, so the first hit on either area decides
				// m_cursorArea.
				RaycastHit[] hits = Physics.RaycastAll( ray );
				for( int i=0; i<hits.Length; i++ )
				{
					if( hits[i].collider.gameObject == m_areaInDeck.gameObject )
					{
						m_cursorArea = eAREA.IN_DECK;
						break;
					}
					else if( hits[i].collider.gameObject == m_areaOutDeck.gameObject )
					{
						m_cursorArea = eAREA.OUT_DECK;
						break;
					}
				}

				//入力状態によって変更
				switch( m_editMode )
				{
					case eMODE.OUT_TO_IN:
						switch( m_cursorArea )
						{
							//デッキインエリア
							case eAREA.IN_DECK:
								m_parentClone_Insert.gameObject.SetActive( true );
								m_darkMask_Insert.gameObject.SetActive( false );
								m_darkMask_Grab.gameObject.SetActive( false );
								
								// This is read before InsertToDeck, because the insert changes
								// DeckList.
								bool isAlreadyInDeck = ( m_scene.DeckList.FindWithID( m_grabCardData.ids ) != null );
								// A negative index means the card was not inserted.
								int newIndexInDeck = m_scene.InsertToDeck( m_grabCardData );
								m_stateDeckEdit.RefreshDeck( false );
								m_stateDeckEdit.RefreshPage( false );

								if( newIndexInDeck >= 0 )
								{
									// From here on, the close animation and onNotify work on the
									// deck entry, not on the collection card.
									m_grabCardData = m_scene.DeckList.FindWithIndex( newIndexInDeck );
									
									UITexture[] texList = m_parentClone_Insert.GetComponentsInChildren<UITexture>();
									// The insert clone's textures are switched to an additive
									// shader loaded from Resources.
									Shader additive = Resources.Load<Shader>( "Shader/Effect/Additive" );
									for( int i=0; i<texList.Length; i++ )
									{
										texList[i].shader = additive;
									}

									//挿入できているなら
									if( m_grabCardData != null )
									{
										// newIndexInDeck is always non-negative here, so this
										// shows the entry only if it was already in the deck. A
										// newly added card stays hidden until onNotify reveals it.
										m_grabCardData.CardObj.SetActive( newIndexInDeck >= 0 && isAlreadyInDeck );
									}
									
									CloseStateName = m_closeStateName_Insert;
									m_isFlashWhenInsert = true;
	
									//サウンドの再生(挿入時に鳴る)
									GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_DECK_CARD_MOVE_IN );
								}
								else
								{
									// On failure the insert clone is hidden and no flash follows,
									// but the close state and the sound are the same as on
									// success.
									m_parentClone_Insert.gameObject.SetActive( false );
									
									CloseStateName = m_closeStateName_Insert;
									m_isFlashWhenInsert = false;
									
									//サウンドの再生(挿入時に鳴る)
									GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_DECK_CARD_MOVE_IN );
								}
								break;
								
							//デッキ外エリア
							case eAREA.OUT_DECK:
								// Dropping back on the collection area cancels the drag. The
								// insert clone starts on the original card, and the original is
								// moved to the dragged position. onUpdateCloseAnim then makes the
								// clone follow the card back.
								m_parentClone_Insert.gameObject.SetActive( true );
								m_parentClone_Insert.gameObject.transform.position = m_grabCardData.CardObj.transform.position;
								
								m_grabCardData.CardObj.transform.position = m_parentClone_Grab.transform.position;
								m_parentClone_Grab.alpha = 0.0f;
								CloseStateName = "";
								m_darkMask_Grab.gameObject.SetActive( false );
								
								//サウンドの再生(外)
								GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_DECK_CARD_MOVE_OUT );
								break;
						}
						break;
						
					case eMODE.IN_TO_OUT:
						switch( m_cursorArea )
						{
							//デッキインエリア
							case eAREA.IN_DECK:
								// Dropping back on the deck area cancels a removal, by the same
								// path as the cancel in OUT_TO_IN.
								m_parentClone_Insert.gameObject.SetActive( true );
								m_parentClone_Insert.gameObject.transform.position = m_grabCardData.CardObj.transform.position;
								
								m_grabCardData.CardObj.transform.position = m_parentClone_Grab.transform.position;
								m_parentClone_Grab.alpha = 0.0f;
								CloseStateName = "";
								m_darkMask_Grab.gameObject.SetActive( false );
								
								//サウンドの再生(内)
								GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_DECK_CARD_MOVE_OUT );
								break;
								
							//デッキ外エリア
							case eAREA.OUT_DECK:
								m_darkMask_Grab.gameObject.SetActive( false );
								// The returned index points into PagingList. Fit runs before the
								// lookup so the entry at that index can be found.
								int newIndex = m_scene.RemoveFromDeck( m_grabCardData );
								m_stateDeckEdit.Fit();
								
								if( newIndex >= 0 )
								{
									m_grabCardData = m_scene.PagingList.FindWithIndex( newIndex );
									
									// The insert mask and clone are shown only if the removed card
									// was found in the collection list.
									m_darkMask_Insert.gameObject.SetActive( true );
									m_parentClone_Insert.gameObject.SetActive( true );
								}
								else
								{
									m_darkMask_Insert.gameObject.SetActive( false );
									m_parentClone_Insert.gameObject.SetActive( false );
								}

								m_stateDeckEdit.RefreshDeck( false );
								m_stateDeckEdit.RefreshPage( true );
								
								CloseStateName = m_closeStateName_Remove;
								
								//サウンドの再生(外)
								GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_DECK_OUT );
								break;
						}
						break;
				}
				
				// Every release returns to the deck-edit state, which onCloseRequest accepts.
				m_scene.ChangeState( m_stateDeckEdit, false, true );
			}
		}
		
		//終了アニメーション中に毎フレーム呼ばれる
		public override void onUpdateCloseAnim()
		{
			base.onUpdateCloseAnim();

			// The lookups after an insert or removal can return null, so this is guarded.
			if( m_grabCardData != null && m_grabCardData.CardObj != null )
			{
				m_parentClone_Insert.transform.position = m_grabCardData.CardObj.transform.position;
				m_darkMask_Insert.transform.position = m_grabCardData.CardObj.transform.position;
			}
			
			//ダーグ中のカードが残らないように、毎フレーム移動しておく。
			m_stateDeckEdit.onMove();
		}

		public override void onNotify( int value )
		{
			base.onNotify( value );

			// value is ignored. Any notification while the flag is set reveals the grabbed card
			// and plays the flash sound.
			if( m_isFlashWhenInsert != false )
			{
				//挿入したカードを表示する
				if( m_grabCardData != null )
				{
					m_grabCardData.CardObj.SetActive( true );
				}
			
				//サウンドの再生(フラッシュ時に再生される)
				GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_DECK_IN );
			}
		}


		//指定したゲームオブジェクトのカードデータを返す
		public CardObject TryGetCard( GameObject cardObj )
		{
			CardObject result = null;

			//アニメーション中は、探さない
			if( m_scene.IsAnimationing == true )
			{
				return null;
			}

			switch( m_editMode )
			{
				// In removal mode any card found in the deck can be grabbed.
				case eMODE.IN_TO_OUT:
					//はずすとき
					return m_scene.DeckList.FindWithObject( cardObj );

				case eMODE.OUT_TO_IN:
					result = m_scene.PagingList.FindWithObject( cardObj );
					
					//ページング一覧に存在しない or 枚数が0 or デッキ内に存在しすぎ
					if( result == null )
					{
						return null;
					}
					// For example, a card with cardNum 2 that already has 3 copies counted in the
					// deck returns null.
					bool isMaintenanceCard = DeckCardEditUI.MaintenanceCardIds.Contains( result.ids );
					if( isMaintenanceCard != false			//メンテ中のカード
						|| result.cardNum <= 0				//所持数が存在しない
						|| m_scene.CountCardNumInDeck( result.ids, false ) >= 3	//デッキに三枚以上
						)
					{
						return null;
					}
					else
					{
						return result;
					}
				}

			return null;
		}

		//カードイメージを作成する
		public bool CreateDragCard( CardObject original )
		{
			// Removes the clones of any earlier drag first.
			DestroyDragCard();

			m_grabCardData = original;
			// Card info is switched off only while copying, so the clone is made without it. The
			// original gets its info back at once.
			m_grabCardData.ActiveCardInfo( false );	//カード情報をオフに
			GameObject cardClone = (GameObject)Instantiate( m_grabCardData.CardObj );		//掴んで移動するカードの生成
			cardClone.transform.localScale = Vector3.one * 0.6f;
			m_grabCardData.ActiveCardInfo( true );	//オリジナルをオン

			cardClone.name = "DragCard";
			// The scale is saved because setting transform.parent keeps the world transform and
			// changes localScale. It is put back after reparenting.
			Vector3 localScale = cardClone.transform.localScale;
			cardClone.transform.parent = m_parentClone_Grab.transform;
			cardClone.transform.localPosition = Vector3.zero;
			cardClone.transform.localScale = localScale;
			cardClone.transform.localRotation = Quaternion.identity;

			//複製したカードを掴まれている最中の見た目に
			UITexture texture = cardClone.GetComponent<UITexture>();
			// The main texture is moved out of the material onto the clone's own mainTexture, and
			// the material is cleared.
			if( texture && texture.material && texture.material.mainTexture )
			{
				Texture tex = texture.material.mainTexture;
				texture.material = null;
				texture.mainTexture = tex;
			}

			//入れる場合のカードを生成
			GameObject cardCloneClone = (GameObject)Instantiate( cardClone );		//掴んで移動するカードの生成
			cardCloneClone.transform.parent = m_parentClone_Insert.transform;
			cardCloneClone.transform.localPosition = Vector3.zero;				//位置の初期化
			cardCloneClone.transform.localScale = localScale;
			
			m_destroyList = new GameObject[] { cardClone, cardCloneClone };

			//移動前の元の位置の暗転マスクの移動
			m_darkMask_Grab.transform.position = m_grabCardData.CardObj.transform.position + ( Vector3.back * 0.01f );
			m_darkMask_Grab.transform.localScale = m_grabCardData.CardObj.transform.localScale;
			m_darkMask_Grab.width = texture.width;
			m_darkMask_Grab.height = texture.height;

			m_darkMask_Grab.gameObject.SetActive( true );
			
			//入れる箇所のマスクの移動
			m_darkMask_Insert.transform.localScale = m_grabCardData.CardObj.transform.localScale;
			m_darkMask_Insert.width = texture.width;
			m_darkMask_Insert.height = texture.height;

			Camera cachedCamera = UIManager.GetInstance().getCamera();		//ポインタを中心に移動させる
			Vector3 drag = Input.mousePosition;

			// At a 1920x1080 pointer centre, x=(1920-1920)*aspect=0 and y=0, giving viewport
			// (0,0). At the right edge x=(3840-1920)*1.78≈3413, which is about 1.78 after dividing
			// by pixelWidth. So the centre maps to 0, the sides to ±aspect and the top and bottom
			// to ±1.
			drag.x = ( drag.x * 2 - cachedCamera.pixelWidth ) * cachedCamera.aspect;
			drag.y = drag.y * 2 - cachedCamera.pixelHeight;
			m_parentClone_Grab.transform.position = cachedCamera.ScreenToViewportPoint( drag );

			return true;
		}

		//掴んでいるカードイメージを破棄する
		public void DestroyDragCard()
		{
			//掴んでいたカードを可視状態に（元が無いかもしれない）
			if( m_grabCardData != null && m_grabCardData.CardObj != null )
			{
				// The original may have been hidden after an insert, so it is shown again.
				m_grabCardData.CardObj.SetActive( true );
			}

			m_grabCardData = null;

			if( m_destroyList != null )
			{
				for( int i=0; i<m_destroyList.Length; i++ )
				{
					Destroy( m_destroyList[i] );
				}

				m_destroyList = null;
			}

			m_darkMask_Insert.gameObject.SetActive( false );
			m_darkMask_Grab.gameObject.SetActive( false );
		}


		/// <summary>
		/// Clones the card where it stands, then glides the clone to target. The clones are
		/// destroyed when it arrives.
		/// </summary>
		public void DragEmulate( CardObject original, CardObject target )
		{
			CloneToGrab( original );
			// target's transform is read every frame, so a moving target is followed.
			StartCoroutine( MoveToTarget( m_parentClone_Grab.transform, target.CardObj.transform ) );
		}

		public void DropDown( CardObject original )
		{
			CloneToGrab( original );
			// Glides the clone 0.5 units down while fading it out over 0.15 seconds.
			Vector3 target = m_parentClone_Grab.transform.position + ( Vector3.down * 0.5f );
			StartCoroutine( MoveToPoint( m_parentClone_Grab.transform, target ) );
			TweenAlpha.Begin( m_parentClone_Grab.gameObject, 0.15f, 0.0f );
		}

		private void CloneToGrab( CardObject original )
		{
			// Saved before CreateDragCard, which moves the grab parent to the pointer.
			Vector3 dragCardPosBackup = original.CardObj.transform.position;

			DestroyDragCard();
			CreateDragCard( original );
			m_parentClone_Grab.transform.position = dragCardPosBackup;
			m_parentClone_Grab.transform.localScale = Vector3.one;
			m_parentClone_Grab.alpha = 1.0f;
			
			m_darkMask_Grab.gameObject.SetActive( false );
			m_darkMask_Insert.gameObject.SetActive( false );

			m_parentClone_Insert.gameObject.SetActive( false );
		}

		private IEnumerator MoveToTarget( Transform obj, Transform target )
		{
			float dist = Vector3.Distance( target.position, obj.position );
			// Each frame closes 40% of the remaining gap. From a distance of 1.0 it goes 0.6,
			// 0.36, 0.216, 0.13, 0.078, 0.047 and stops after six frames. If it starts within
			// 0.05, the clones are destroyed at once.
			while( dist >= 0.05f )
			{
				obj.position += ( target.position - obj.position ) * 0.4f;
				yield return null;
				dist = Vector3.Distance( target.position, obj.position );
			}
			DestroyDragCard();
			yield break;
		}

		private IEnumerator MoveToPoint( Transform obj, Vector3 point )
		{
			float dist = Vector3.Distance( point, obj.position );
			while( dist >= 0.05f )
			{
				// Uses the same 40% step. The 0.5 drop of DropDown ends after five frames: 0.3,
				// 0.18, 0.108, 0.065, 0.039.
				obj.position += ( point - obj.position ) * 0.4f;
				yield return null;
				dist = Vector3.Distance( point, obj.position );
			}
			DestroyDragCard();
			yield break;
		}


		//カーソルが当たり判定のどこに
		enum eAREA
		{
			IN_DECK,		//デッキ内エリア
			OUT_DECK,		//デッキ外エリア
		}

		public enum eMODE
		{
			OUT_TO_IN,				//外→内
			IN_TO_OUT				//内→外
		}
	}
}
