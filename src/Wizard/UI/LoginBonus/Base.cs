/*
 * Builds a grid of reward cells from a reward list supplied by a subclass, then plays the reveal
 * sequence for the current login bonus reward. InitializeCommon clones one row template for every
 * maxPerLine rewards and fills each row with cloned Item cells. It marks rewards before the
 * current index as obtained, loads the background, and sets the small or enlarged starting state
 * that the animation tweens from. Execute runs ExecuteInner, which animates the screen in,
 * highlights the current reward and waits for its dialog to close. It then may point at the next
 * reward, clearing every stamp when the index wraps, and calls End. Final destroys the built rows;
 * the two lists are only appended to, so Final must run before InitializeCommon is called again.
 */
namespace Wizard.UI.LoginBonus
{
	/* ========================================================================== */
	/*　■□■　InstanceDefine　■□■　											  */
	/* -------------------------------------------------------------------------- */
	using UnityEngine;

	/* ========================================================================== */
	/*　■□■　Define　■□■　													  */
	/* -------------------------------------------------------------------------- */
	public abstract class Base : MonoBehaviour
	{
		/// <summary>
		/// A reward whose _effectId equals this gets the GET2 effect and the SYS_REWARD_GET_15
		/// sound; any other value gets GET1 and SYS_REWARD_GET_1_3.
		/// </summary>
		private const int LARGE_REWARD_EFFECT_ID = 2;

		/// <summary>
		/// TIME_0 and TIME_1 are protected so that Special.ShowPeriod moves in step with the title
		/// label. TIME_0 is the intro, shake and fade length, and TIME_1 is the settle length.
		/// </summary>
		protected const float TIME_0 = 0.3f;
		protected const float TIME_1 = 0.7f;
		/// <summary>
		/// TIME_2 is the delay between the effect and the item pop, TIME_3 the pause before the
		/// dialog, TIME_6 the wait while the list fades out on a wrap, and TIME_7 the last pause
		/// before End.
		/// </summary>
		private const float TIME_2 = 0.2f;
		private const float TIME_3 = 0.8f;
		private const float TIME_4 = 0.5f;
		private const float TIME_5 = 0.5f;
		private const float TIME_6 = 0.5f;
		private const float TIME_7 = 0.2f;
		
		
		#region Old

		[SerializeField] protected 	UITexture					_tex_background;
		[SerializeField] protected 	BoxCollider					_collider_background;
		[SerializeField] protected 	UIPanel						_item_list_root;
		[SerializeField] protected 	UIGrid						_grid_column;
		[SerializeField] protected 	UIGrid						_parts_grid_row;
		 				 protected 	LoginBonusUI 				_mainScript;
		 				 /// <summary>
		 				 /// One row grid is cloned from _parts_grid_row for every maxPerLine
		 				 /// rewards.
		 				 /// </summary>
		 				 protected 	System.Collections.Generic.List<UIGrid>	_gridRowList = new System.Collections.Generic.List<UIGrid>();
		 				 /// <summary>
		 				 /// Kept in reward-list order, so a reward index from
		 				 /// GetThisTimeRewardIndex is also an index into this list.
		 				 /// </summary>
		 				 protected 	System.Collections.Generic.List<Item>	_itemList = new System.Collections.Generic.List<Item>();
		 				 /// <summary>
		 				 /// Non-null while ExecuteInner is running; End checks it to decide whether
		 				 /// to stop the coroutines.
		 				 /// </summary>
		 				 protected 	Coroutine 					_executeCoroutine;
		 				 protected 	bool						_isEnd;
		 				 /// <summary>
		 				 /// Set while the reward dialog is open, and cleared by the dialog's close
		 				 /// callback or by End.
		 				 /// </summary>
		 				 protected 	DialogBase					_dialog;
		
		
		protected abstract string GetBackgroundName();
		protected abstract string GetTitle();
		protected abstract System.Collections.Generic.List<Wizard.Scripts.Network.Data.TaskData.Arena.Reward> GetRewardList();
		/// <summary>
		/// Rewards before this index are shown as obtained. It is used directly as an index into
		/// _itemList, so it must be below the reward count.
		/// </summary>
		protected abstract int GetThisTimeRewardIndex();
		protected abstract bool IsExistNextLap();
		protected abstract bool IsExistNextTimeReward();

		protected abstract System.Collections.IEnumerator ShowPeriod();

		public abstract void Initialize( LoginBonusUI mainScript );



		/// <summary>
		/// Returns a one-item list holding the background's asset path, built from the same name
		/// that InitializeCommon later loads.
		/// </summary>
		public System.Collections.Generic.List<string> GetLoadList()
		{
			return new System.Collections.Generic.List<string>()
			{
				Cute.Toolbox.ResourcesManager.GetAssetTypePath( GetBackgroundName(), Cute.ResourcesManager.AssetLoadPathType.Background, false )
			};
		}


		protected void InitializeCommon( LoginBonusUI mainScript )
		{
			_mainScript = mainScript;
			int maxPerLineColumn = _grid_column.maxPerLine;
			int maxPerLineRow = _parts_grid_row.maxPerLine;

			//親のActiveONにならないとInitialize（ Awake ）が呼ばれないので、
			//ここでセット
			_parts_grid_row.gameObject.SetActive( true );

			System.Collections.Generic.List<Wizard.Scripts.Network.Data.TaskData.Arena.Reward>	rewardList = GetRewardList();
			UIGrid	lastChildGrid = null;

			// i starts at maxPerLineRow, so the first reward always opens a new row. With
			// maxPerLine 4 and 10 rewards, rows open at counts 0, 4 and 8 and hold 4, 4 and 2
			// cells.
			for ( int i = maxPerLineRow, count = 0; count < rewardList.Count; count++ )
			{
				Wizard.Scripts.Network.Data.TaskData.Arena.Reward reward = rewardList[ count ];

				//行のGridを生成
				if ( i >= maxPerLineRow )
				{
					lastChildGrid = NGUITools.AddChild( _grid_column.gameObject, _parts_grid_row.gameObject ).GetComponent<UIGrid>();
					_gridRowList.Add( lastChildGrid );
					i = 0;
				}

				//アイテム生成
				Item	createItem = NGUITools.AddChild( lastChildGrid.gameObject, _mainScript._parts_item.gameObject ).GetComponent<Item>();
				createItem.name = count.ToString();
				// Only rewards before the current index start stamped. The current cell is stamped
				// later, in ExecuteInner, once its dialog is closed.
				createItem.Initialize( reward, _mainScript.GetRewardTexture( reward.item.thumbnail ), ( count < GetThisTimeRewardIndex() ) );
				_itemList.Add( createItem );

				i++;
			}

			//格納場所のGridを親から外す
			_parts_grid_row.gameObject.SetActive( false );

			//リポジション
			_grid_column.Reposition();
			for ( int i = 0; i < _gridRowList.Count; i++ )
			{
				_gridRowList[i].Reposition();
			}
			
			//Texture読み込み
			Cute.ResourcesManager resManager = Cute.Toolbox.ResourcesManager;
			_tex_background.mainTexture = resManager.LoadObject( resManager.GetAssetTypePath( GetBackgroundName(), Cute.ResourcesManager.AssetLoadPathType.Background, true ), true ) as Texture;

			// This is the starting state that ExecuteInner animates from: an invisible list at 5x
			// scale and the background at 1.2x.
			_item_list_root.alpha = 0.0f;
			_item_list_root.transform.localScale = Vector3.one * 5.0f;
			_tex_background.transform.localScale = Vector3.one * 1.2f;
			
			// Only emblem, degree and sleeve rewards are flagged as new here. A sleeve is skipped
			// when its detail id is missing from SleeveIdDic, and an empty reward list throws at
			// this index.
			Wizard.Item		item = this._itemList[ this.GetThisTimeRewardIndex() ].Reward.item;
			int				detailId = item.detail_id;
			
			switch( item.id )
			{
				case Wizard.Item.Id.Emblem:
					Data.Master.EmblemMgr.SetNew( detailId );
					break;

				case Wizard.Item.Id.Degree:
					Data.Master.DegreeMgr.SetNew( detailId );
					break;

				case Wizard.Item.Id.Sleeve:
					if( Wizard.Data.Master.SleeveIdDic.ContainsKey( detailId ) == true )
					{
						Wizard.Data.Master.SleeveIdDic[ detailId ].SetNew();
					}
					break;
			}
		}


		/// <summary>
		/// Destroying each row also removes the Item cells parented under it, and both lists are
		/// emptied for the next InitializeCommon.
		/// </summary>
		public void Final()
		{
			for ( int i = 0; i < _gridRowList.Count; i++ )
			{
				GameObject.Destroy( _gridRowList[i].gameObject );
			}

			_gridRowList.Clear();
			_itemList.Clear();
		}


		public void Execute()
		{
			_executeCoroutine = StartCoroutine( ExecuteInner() );
		}
		
		
		protected System.Collections.IEnumerator ExecuteInner()
		{
			_isEnd = false;

			//SE再生
			SoundMgr soundMgr = GameMgr.GetIns().GetSoundMgrIns();
			soundMgr.PlaySe( Se.TYPE.SYS_WINDOW_MOVE );

			// In the intro the list fades in and shrinks from 5x to 1.1x while the background goes
			// from 1.2x to 1.02x over TIME_0. After the wait, both settle to 1x over TIME_1.
			TweenAlpha.Begin( _item_list_root.gameObject, TIME_0, 1.0f );
			iTween.ScaleTo( _item_list_root.gameObject, iTween.Hash( "scale", Vector3.one * 1.1f, "time", TIME_0, "easetype", iTween.EaseType.easeOutQuad ) );
			iTween.ScaleTo( _tex_background.gameObject, iTween.Hash( "scale", Vector3.one * 1.02f, "time", TIME_0, "easetype", iTween.EaseType.easeOutQuad ) );
			
			// The title and period animations run as separate coroutines on this component, so
			// StopAllCoroutines in End also stops them.
			StartCoroutine( _mainScript.CommonParts.ShowTitleLabel( TIME_0, TIME_1 ) );
			StartCoroutine( ShowPeriod() );
			
			yield return new WaitForSeconds( TIME_0 );

			// Scales are snapped to the first tween's targets so that the settle tween always
			// starts from 1.1x and 1.02x.
			_item_list_root.transform.localScale = Vector3.one * 1.1f;
			_tex_background.transform.localScale = Vector3.one * 1.02f;
			iTween.ScaleTo( _item_list_root.gameObject, iTween.Hash( "scale", Vector3.one, "time", TIME_1, "easetype", iTween.EaseType.easeOutQuad ) );
			iTween.ScaleTo( _tex_background.gameObject, iTween.Hash( "scale", Vector3.one, "time", TIME_1, "easetype", iTween.EaseType.easeOutQuad ) );

			yield return new WaitForSeconds( TIME_1 );

			int thisTimeRewardIndex = GetThisTimeRewardIndex();
			Item thisTimeItem = _itemList[ thisTimeRewardIndex ];
			GameObject effect = PlayThisTimeRewardEffect( thisTimeItem );

			yield return new WaitForSeconds( TIME_2 );

			iTween.ScaleFrom( thisTimeItem.gameObject, iTween.Hash( "scale", Vector3.one * 0.1f, "time", 0.4f, "easetype", iTween.EaseType.easeOutBack ) );
			// Only this shake calls back OnCompleteShake, which puts both the list and the
			// background back at the origin.
			iTween.ShakePosition( _item_list_root.gameObject, iTween.Hash( "amount", Vector3.one * 0.06f, "time", TIME_0, "oncomplete", "OnCompleteShake", "oncompletetarget", this.gameObject ) );
			iTween.ShakePosition( _tex_background.gameObject, iTween.Hash( "amount", Vector3.one * 0.03f, "time", TIME_0 ) );

			yield return new WaitForSeconds( TIME_3 );

			bool isClosedDialog = false;

			//報酬GET表示
			_dialog = _mainScript.CreateRewardDialog( GetTitle(), thisTimeItem.Reward, delegate()
			{
				isClosedDialog = true;
				_dialog = null;

				effect.SetActive( false );

				//ゲット済みにする
				thisTimeItem.SetObtain( true );
			} );

			while ( isClosedDialog == false )
			{
				yield return null;
			}

			// Wraps past the end. With 7 rewards and a current index of 6, the next index is 7, so
			// it becomes 0 and isResetOnNextTime is true.
			int nextTimeRewardIndex = thisTimeRewardIndex + 1;

			if ( nextTimeRewardIndex >= _itemList.Count )
			{
				nextTimeRewardIndex = 0;
			}

			bool isResetOnNextTime = ( nextTimeRewardIndex == 0 );

			//ループ対象じゃない、または、次がループ対象かつ、まだ次に続く場合は、次回報酬の表示をする
			if ( IsExistNextTimeReward() == true 
			 &&	 ( isResetOnNextTime == false || IsExistNextLap() == true ) )
			{
				// On a wrap, the list fades out, every stamp is cleared while it is hidden, and it
				// fades back in with a pop from 0.5x to show the new lap.
				if ( isResetOnNextTime == true )
				{
					//SE再度再生
					soundMgr.PlaySe( Se.TYPE.SYS_WINDOW_MOVE );

					TweenAlpha.Begin( _item_list_root.gameObject, TIME_0, 0.0f );

					yield return new WaitForSeconds( TIME_6 );

					for ( int i = 0; i < _itemList.Count; i++ )
					{
						_itemList[i].SetObtain( false );
					}

					TweenAlpha.Begin( _item_list_root.gameObject, TIME_0, 1.0f );
					iTween.ScaleFrom( _item_list_root.gameObject, iTween.Hash( "scale", Vector3.one * 0.5f, "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo ) );
				}

				yield return new WaitForSeconds( 0.5f );

				Item nextTimeItem = _itemList[ nextTimeRewardIndex ];
				nextTimeItem.SetNext( true );
				// The current-reward effect was already hidden in the dialog callback, so the
				// variable can be reused for the next-reward marker.
				effect = PlayNextTimeRewardEffect( nextTimeItem );

				yield return new WaitForSeconds( 0.5f );

				//NextInfo表示完了を待つ
				yield return StartCoroutine( _mainScript.CommonParts.DisplayNextInfo( nextTimeItem.Reward ) );
			}
			
			yield return new WaitForSeconds( TIME_7 );

			// Cleared before End, so End skips StopAllCoroutines when this coroutine finishes on
			// its own.
			_executeCoroutine = null;
			End();
			
			yield break;
		}



		/// <summary>
		/// Called by iTween by name as the list shake's oncomplete, to remove any position offset
		/// left by the shake.
		/// </summary>
		private void OnCompleteShake()
		{
			_item_list_root.transform.localPosition = Vector3.zero;
			_tex_background.transform.localPosition = Vector3.zero;
		}


		/// <summary>
		/// Can be called in the middle of the sequence as well as at its end. It stops this
		/// component's coroutines only while ExecuteInner is still running, closes any open dialog,
		/// and hides the next-reward banner.
		/// </summary>
		public void End()
		{
			_isEnd = true;

			if ( _executeCoroutine != null )
			{
				StopAllCoroutines();
				_executeCoroutine = null;
			}

			if ( _dialog != null )
			{
				_dialog.Close();
				_dialog = null;
			}

			_mainScript.CommonParts.HideNextInfo();
		}


		public bool IsEnd()
		{
			return _isEnd;
		}


		public void SetCallbackToBgCollider( System.Action callback )
		{
			// Assigning onClick replaces any handler set earlier instead of adding another one.
			UIEventListener.Get( _collider_background.gameObject ).onClick = delegate( GameObject g )
			{
				callback();
			};
		}


		public void ActivateBgCollider()
		{
			_collider_background.enabled = true;
		}


		public void InactivateBgCollider()
		{
			_collider_background.enabled = false;
		}


		/// <summary>
		/// Places the pooled effect on the item's world position and activates it. It returns the
		/// effect so the caller can hide it once the dialog closes.
		/// </summary>
		private GameObject PlayThisTimeRewardEffect( Item item )
		{
			bool isLargeType = item.Reward._effectId == LARGE_REWARD_EFFECT_ID;
			GameObject effect = _mainScript.GetEffect( isLargeType ? LoginBonusUI.EffectType.GET2 : LoginBonusUI.EffectType.GET1 );
			effect.transform.position = item.transform.position;
			effect.SetActive( true );

			//SE再生
			SoundMgr soundMgr = GameMgr.GetIns().GetSoundMgrIns();
			soundMgr.PlaySe( isLargeType ? Se.TYPE.SYS_REWARD_GET_15 : Se.TYPE.SYS_REWARD_GET_1_3 );

			return effect;
		}


		private GameObject PlayNextTimeRewardEffect( Item item )
		{
			GameObject effect = _mainScript.GetEffect( LoginBonusUI.EffectType.ICON_3 );
			effect.transform.position = item.transform.position;
			effect.SetActive( true );

			//SE再生
			SoundMgr soundMgr = GameMgr.GetIns().GetSoundMgrIns();
			soundMgr.PlaySe( Se.TYPE.LOGIN_BONUS_STAMP_NEXT );
			
			return effect;
		}
		#endregion Old
	}
}
