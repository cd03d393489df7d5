/*
 * Shared parts of the login bonus screen: the title label, skip button, touch prompt and
 * next-reward banner. Awake fills in the fixed texts, caches the touch label's TweenAlpha and
 * hides the banner. ShowTitleLabel and DisplayNextInfo are coroutines that callers start
 * themselves. HideNextInfo cuts the banner off when a sequence ends early.
 */
namespace Wizard.UI.LoginBonus
{
	using UnityEngine;

	public class Common : MonoBehaviour
	{
		[SerializeField] private UILabel _label_title;
		[SerializeField] private GameObject _obj_skipBtn;
		[SerializeField] private UILabel _label_skipBtn;
		[SerializeField] private GameObject _obj_touchRoot;
		[SerializeField] private UILabel _label_touch;
		[SerializeField] private UIPanel _panel_nextInfoRoot;
		[SerializeField] private UISprite _sprite_nextInfo;
		[SerializeField] private UILabel _label_nextInfo;

		private const float NEXTLABEL_MOVEIN_SEC = 0.5f;
		private const iTween.EaseType NEXTLABEL_MOVEIN_EASETYPE = iTween.EaseType.easeInOutExpo;
		private const float NEXTLABEL_MOVEOUT_SEC = 0.3f;
		private const iTween.EaseType NEXTLABEL_MOVEOUT_EASETYPE = iTween.EaseType.easeInOutExpo;
		private const float NEXTLABEL_MOVEWAIT_SEC = 1.5f;
		private static readonly Vector3 NEXTLABEL_POS_FRAMEIN = new Vector3( 1500, 0, 0 );
		private static readonly Vector3 NEXTLABEL_POS_FRAMEOUT = new Vector3( -1500, 0, 0 );
		/// <summary>
		/// Cached in Awake; ActivateTouchObject changes its from and to values on every call.
		/// </summary>
		private TweenAlpha _tweenAlpha_touchLabel;

		private void Awake()
		{
			SystemText systemText = Data.SystemText;
			_label_skipBtn.text = systemText.Get( "Scenario_0003" );
			_label_touch.text = systemText.Get( "Common_0009" );
			_tweenAlpha_touchLabel = _label_touch.gameObject.GetComponent<TweenAlpha>();
			_panel_nextInfoRoot.gameObject.SetActive( false );
		}

		public void SetTitleLabel( string text )
		{
			_label_title.text = text;
			// The title stays invisible until ShowTitleLabel fades it in.
			_label_title.alpha = 0.0f;
		}

		/// <summary>
		/// The label is lifted 100 units above its current position, then falls to 10 above while
		/// fading in over time_0. It then settles back to where it started over time_1, so it must
		/// be at its resting position when this is called.
		/// </summary>
		public System.Collections.IEnumerator ShowTitleLabel( float time_0, float time_1 )
		{
			Vector3 pos = _label_title.transform.localPosition;
			_label_title.transform.localPosition = pos + Vector3.up * 100.0f;
			TweenAlpha.Begin( _label_title.gameObject, time_0, 1.0f );
			iTween.MoveTo( _label_title.gameObject, iTween.Hash( "y", ( pos.y + 10.0f ), "time", time_0, "islocal", true, "easetype", iTween.EaseType.easeOutQuad ) );

			yield return new WaitForSeconds( time_0 );

			// Snapped to the first move's target so that the second move always starts from 10
			// units above.
			_label_title.transform.localPosition = pos + Vector3.up * 10.0f;
			iTween.MoveTo( _label_title.gameObject, iTween.Hash( "y", pos.y, "time", time_1, "islocal", true, "easetype", iTween.EaseType.easeOutQuad ) );
		}

		public void SetCallbackToSkipBtn( System.Action callback )
		{
			UIEventListener.Get( _obj_skipBtn ).onClick = delegate( GameObject g )
			{
				callback();
			};
		}

		public void ActivateSkipBtn()
		{
			_obj_skipBtn.SetActive( true );
		}

		public void InactivateSkipBtn()
		{
			_obj_skipBtn.SetActive( false );
		}

		/// <summary>
		/// Restarts the touch label's fade from the start of its current direction. The pair is
		/// first ordered low to high: for example, from 1 and to 0 become 0 and 1. A Forward tween
		/// then gets 0 to 1, and any other direction gets 1 to 0.
		/// </summary>
		public void ActivateTouchObject()
		{
			_obj_touchRoot.SetActive( true );
			float from = this._tweenAlpha_touchLabel.from;
			float to = this._tweenAlpha_touchLabel.to;

			if ( from > to )
			{
				float old = from;
				from = to;
				to = old;
			}

			bool isFoward = ( _tweenAlpha_touchLabel.direction == AnimationOrTween.Direction.Forward );
			this._tweenAlpha_touchLabel.from = ( isFoward ? from : to );
			this._tweenAlpha_touchLabel.to = ( isFoward ? to : from );
			this._tweenAlpha_touchLabel.ResetToBeginning();
			this._tweenAlpha_touchLabel.PlayForward();
		}

		public void InactivateTouchObject()
		{
			_obj_touchRoot.SetActive( false );
		}

		/// <summary>
		/// The banner slides from x 1500 to 0 over 0.5 s while fading in, and its box grows from
		/// 0.01 height to full. After 0.1 s it plays a sound, holds for 2 s, then slides to x -1500
		/// and shrinks over 0.3 s before it is deactivated, about 2.4 s in all.
		/// </summary>
		public System.Collections.IEnumerator DisplayNextInfo( Wizard.Scripts.Network.Data.TaskData.Arena.Reward nextReward )
		{
			//アクティブにする
			_panel_nextInfoRoot.gameObject.SetActive( true );

			//テキストセット
			_label_nextInfo.text = Data.SystemText.Get( "LoginBonus_0002", nextReward.item.name, nextReward.num.ToString() );

			//移動セット
			_panel_nextInfoRoot.transform.localPosition = NEXTLABEL_POS_FRAMEIN;
			_panel_nextInfoRoot.alpha = 0.0f;
			TweenAlpha.Begin( _panel_nextInfoRoot.gameObject, NEXTLABEL_MOVEIN_SEC, 1.0f );

			// Stops any move still running from an earlier call so that it cannot fight the new
			// one.
			iTween.Stop( _panel_nextInfoRoot.gameObject );
			iTween.MoveTo( _panel_nextInfoRoot.gameObject, iTween.Hash( "islocal", true, "x", 0.0f, "time", NEXTLABEL_MOVEIN_SEC, "easetype", NEXTLABEL_MOVEIN_EASETYPE ) );
			
			//boxを少し伸ばす
			_sprite_nextInfo.transform.localScale = new Vector3( 1.0f, 0.01f, 1.0f );
			iTween.Stop( _sprite_nextInfo.gameObject );
			iTween.ScaleTo( _sprite_nextInfo.gameObject, iTween.Hash( "y", 1.0f, "time", 0.5f, "easetype", iTween.EaseType.easeInOutExpo ) );

			yield return new WaitForSeconds( 0.1f );

			//SE再生
			SoundMgr soundMgr = GameMgr.GetIns().GetSoundMgrIns();
			soundMgr.PlaySe( Se.TYPE.SYS_MAP_CUTIN_TEXT );

			//少し表示してから消す
			yield return new WaitForSeconds( 2.0f );

			//移動セット
			TweenAlpha.Begin( _panel_nextInfoRoot.gameObject, NEXTLABEL_MOVEOUT_SEC, 0.0f );

			iTween.Stop( _panel_nextInfoRoot.gameObject );
			iTween.MoveTo( _panel_nextInfoRoot.gameObject, iTween.Hash( "islocal", true, "x", NEXTLABEL_POS_FRAMEOUT.x, "time", NEXTLABEL_MOVEOUT_SEC, "easetype", NEXTLABEL_MOVEOUT_EASETYPE ) );

			//boxをちじめる
			_sprite_nextInfo.transform.localScale = Vector3.one;
			iTween.Stop( _sprite_nextInfo.gameObject );
			iTween.ScaleTo( _sprite_nextInfo.gameObject, iTween.Hash( "y", 0.01f, "time", NEXTLABEL_MOVEOUT_SEC, "easetype", NEXTLABEL_MOVEOUT_EASETYPE ) );

			//SE再生
			soundMgr.PlaySe( Se.TYPE.SYS_MAP_CUTIN_TEXT );

			yield return new WaitForSeconds( NEXTLABEL_MOVEOUT_SEC );

			_panel_nextInfoRoot.gameObject.SetActive( false );
		}

		/// <summary>
		/// Hides the banner and stops its move tween, for when the sequence ends before
		/// DisplayNextInfo finishes.
		/// </summary>
		public void HideNextInfo()
		{
			_panel_nextInfoRoot.gameObject.SetActive( false );
			iTween.Stop( _panel_nextInfoRoot.gameObject );
		}
	}
}
